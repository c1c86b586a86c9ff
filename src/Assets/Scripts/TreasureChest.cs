/*
 * Tags an object with one of four treasure types and a level number.
 */
using UnityEngine;

public class TreasureChest : MonoBehaviour
{
    public enum Type
    {
        Bomb,
        Stripe,
        ColorSwap,
        MagicBall

    }
    public Type treasureType;
    public int levelNo;
}
