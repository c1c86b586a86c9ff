using UnityEngine;

// The base tile under a grid cell (wheel pattern or flat cell): it glows in a cube's colour to show a hint
// or a tutorial move, and goes back to its own colour when stopped.
public class wheelBaseScript : MonoBehaviour
{
    public bool isHint;

    // The glow of each cube colour, Color1 to Color8.
    static readonly Color[] glowColors = {
        new Color(1f, 0.5f, 0.5f, 1), new Color(1f, 1f, 0f, 1), new Color(0.44f, 1f, 1f, 1), new Color(1f, 0.44f, 0.91f, 1),
        new Color(0.2f, 0.54f, 1f, 1), new Color(1f, 0.9f, 0f, 1), new Color(1f, 0.47f, 0f, 1), new Color(0.1f, 1f, 0f, 1)
    };

    SpriteRenderer tile;
    Color tileColor;

    void Awake()
    {
        tile = GetComponentInChildren<SpriteRenderer>();
        // The rest colour is read once, so stopping always restores the colour the tile had at
        // Awake.
        tileColor = tile.color;
    }

    public void animateColor(Cube.Type cubeType, bool loop = true, float delay = 0, float speed = 1)
    {
        int colour = GameManager.checkCubeType(cubeType);
        // Unknown cube types, or an index outside the eight colours, glow white.
        Color glow = colour >= 0 && colour < glowColors.Length ? glowColors[colour] : Color.white;
        LeanTween.cancel(tile.gameObject);
        LeanTween.value(tile.gameObject, tileColor, glow, speed).setDelay(delay).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((Color c) =>
        {
            tile.color = c;
        }).setOnComplete(() =>
        {
            LeanTween.value(tile.gameObject, glow, tileColor, speed).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((Color c) =>
            {
                tile.color = c;
            }).setOnComplete(() =>
            {
                if (loop)
                {
                    // Later cycles restart with no delay, so delay applies only before the first
                    // glow.
                    animateColor(cubeType, loop, 0, speed);
                }
            });
        });
    }

    public void stopAnimation(float delay)
    {
        // Tied to the tile, so an animateColor call before the delay ends cancels this pending
        // stop.
        LeanTween.delayedCall(tile.gameObject, delay, () =>
        {
            LeanTween.cancel(tile.gameObject);
            tile.color = tileColor;
        });
    }
}
