/*
 * Keeps pools of pre-made particle and UI effect objects, parked inactive under one persistent
 * manager object, and plays them on the puzzle board, the HUD and the menus. An object counts as
 * free while its parent is the manager's transform. Each Play method scans its pool row for the
 * first free object, reparents it to a column, cube, wheel, canvas or the scene root, plays it,
 * and hands it back through a LeanTween delayed call. Start must set the singleton first; then an
 * Init method sizes the pools and the matching Load method fills them, and only after that may any
 * Play method run. The colour-swap and magic-ball explosions also rewrite GameManager.cubes and
 * trigger match checking, and the score, collect and BED effects update LevelData counters and the
 * objectives display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as a singleton. The first instance survives scene loads, and every pooled effect is created
/// as its child, so the pools survive scene loads as well.
/// </summary>
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Rows are indexed by the effect-kind constants below and columns by slot number.
    /// InitMenuEffects makes the array one column wide and InitGameEffects makes it
    /// max(TOTAL_CUBE_SPACES, 70) wide. Slots beyond a kind's count stay null.
    /// </summary>
    private static GameObject[,] effectPools;
    /// <summary>
    /// Off-screen spawn point, -10000 on every axis, used by every pooled Instantiate call.
    /// PlayStripeExplosion also sends its two trails here at the end of their sweep.
    /// </summary>
    private static Vector3 instantiatePoint;
    /// <summary>
    /// Number of pooled instances per kind. The Load loops create exactly this many and the Play
    /// loops scan only this many slots, so a kind left at 0 never plays.
    /// </summary>
    private static int[] MAX_EFFECT_POOL_INDEX;

    /// <summary>
    /// Row indices into effectPools and MAX_EFFECT_POOL_INDEX; each must stay below NO_OF_EFFECTS.
    /// </summary>
    private const int MATCH_EXPLOSION = 0;
    private const int BOMB_FORMATION = 1;
    private const int BOMB_EXPLOSION = 2;
    private const int STRIPE_FORMATION = 3;
    private const int STRIPE_EXPLOSION = 4;
    private const int COLOR_SWAP_FORMATION = 5;
    private const int COLOR_SWAP_EXPLOSION = 6;
    private const int MAGIC_BALL_FORMATION = 7;
    private const int MAGIC_BALL_EXPLOSION = 8;
    private const int PACKETS_BREAKING = 9;
    private const int NET_OPENING = 10;
    private const int CONCRETE_BREAKING = 11;
    private const int NEXT_BUTTON = 12;
    private const int STAR_STRIP = 13;
    private const int JAMMING_TIME = 14;
    private const int VICTORY_SCREEN_BG = 15;
    private const int STAR_ACHIEVEMENT = 16;
    private const int LEVEL_COMPLETE = 17;
    private const int LEVEL_UNLOCK = 18;
    private const int SCORE_EFFECT = 19;
    private const int COLLECT_EFFECT = 20;
    private const int BED_EFFECT = 21;
    private const int ROCKET_BOOM = 22;
    private const int MOVES_LEFT_TRAIL = 23;

    /// <summary>
    /// Row count for both arrays, one more than the highest kind constant (23).
    /// </summary>
    private static int NO_OF_EFFECTS = 24;

    private static EffectManager instance;
    private static GameManager gameManager;
    /// <summary>
    /// Set only at the end of LoadGameEffects and cleared by UnloadGameEffects, so a second unload
    /// in a row does nothing.
    /// </summary>
    public static bool gameEffectsLoaded;
    private static GameObject starEffectOnMap;

    /// <summary>
    /// Every new instance first unloads unreferenced assets and forces a garbage collection. It
    /// then keeps only the first instance: a later copy destroys its own GameObject and returns
    /// before touching instance.
    /// </summary>
    public void Start()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();

        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        // DontDestroyOnLoad on a component preserves its whole GameObject, and with it every
        // effect parented underneath.
        DontDestroyOnLoad(instance);
    }

    /// <summary>
    /// Sets up the menu layout: a fresh zeroed count array with one slot each for level complete,
    /// level unlock and rocket boom, and a one-column pool array. It replaces both arrays, so
    /// objects from an earlier load are no longer reachable through them. Call it before
    /// LoadMenuEffects.
    /// </summary>
    public static void InitMenuEffects()
    {
        instantiatePoint = new Vector3(-10000, -10000, -10000);
        MAX_EFFECT_POOL_INDEX = new int[NO_OF_EFFECTS];

        MAX_EFFECT_POOL_INDEX[LEVEL_COMPLETE] = 1;
        MAX_EFFECT_POOL_INDEX[LEVEL_UNLOCK] = 1;
        MAX_EFFECT_POOL_INDEX[ROCKET_BOOM] = 1;

        effectPools = new GameObject[NO_OF_EFFECTS, 1];
    }

    /// <summary>
    /// Fills the three menu rows. Each copy is placed off-screen, parented under the manager (which
    /// marks it free) and deactivated. Needs InitMenuEffects to have sized the arrays and Start to
    /// have set instance.
    /// </summary>
    public static void LoadMenuEffects()
    {
        GameObject effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/LevelComplete");

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[LEVEL_COMPLETE]; i++)
        {
            effectPools[LEVEL_COMPLETE, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
            effectPools[LEVEL_COMPLETE, i].transform.parent = instance.gameObject.transform;
            effectPools[LEVEL_COMPLETE, i].SetActive(false);
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/LevelUnlock");

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[LEVEL_UNLOCK]; i++)
        {
            effectPools[LEVEL_UNLOCK, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
            effectPools[LEVEL_UNLOCK, i].transform.parent = instance.gameObject.transform;
            effectPools[LEVEL_UNLOCK, i].SetActive(false);
        }

        GameObject rocketEffect = Resources.Load<GameObject>("Prefabs/Effects/Others/RocketBoom");

        // If the RocketBoom prefab is missing, its slot stays null; PlayRocketBoom reloads the row
        // on demand when it meets a null slot.
        if (rocketEffect)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[ROCKET_BOOM]; i++)
            {
                effectPools[ROCKET_BOOM, i] = Instantiate(rocketEffect, instantiatePoint, Quaternion.identity);
                effectPools[ROCKET_BOOM, i].transform.parent = instance.gameObject.transform;
                effectPools[ROCKET_BOOM, i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Plays the unlock burst near a map position, shifted by (2.3, 2.7): a position of (1, 1, 0)
    /// puts the effect at (3.3, 3.7, 0). The object keeps the manager as its parent while it plays.
    /// After 2 s the callback moves it back to the manager's local origin, and it stays active.
    /// </summary>
    public static void PlayLevelUnlock(Vector3 position)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[LEVEL_UNLOCK]; i++)
        {
            // Slots not parented to the manager are in use elsewhere and are skipped; the first
            // free slot wins.
            if (effectPools[LEVEL_UNLOCK, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[LEVEL_UNLOCK, i];
            break;
        }

        // With no free instance, or a count of 0, the effect is silently dropped.
        if (particleEffect == null)
            return;

        position.x += 2.3f;
        position.y += 2.7f;

        particleEffect.transform.position = position;

        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
        particleEffect.transform.parent = instance.gameObject.transform;
        particleEffect.transform.localPosition = Vector3.zero;
        });
    }

    public void PlayLevelComplete()
    {
    }

    /// <summary>
    /// Returns at once unless unload is true. Otherwise it destroys the live level-complete and
    /// level-unlock instances, leaving the rocket slot alone, and Unity's bool conversion skips any
    /// already destroyed. It then frees unreferenced assets and collects garbage. The slots keep
    /// their destroyed references, so LoadMenuEffects must run again before those effects can play.
    /// </summary>
    public static void UnloadMenuEffects(bool unload = false)
    {
        if (!unload)
            return;

        for (int i = 0; i < MAX_EFFECT_POOL_INDEX[LEVEL_COMPLETE]; i++)
        {
            if (effectPools[LEVEL_COMPLETE, i])
                Destroy(effectPools[LEVEL_COMPLETE, i]);
        }

        for (int i = 0; i < MAX_EFFECT_POOL_INDEX[LEVEL_UNLOCK]; i++)
        {
            if (effectPools[LEVEL_UNLOCK, i])
                Destroy(effectPools[LEVEL_UNLOCK, i]);
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Sizes every game pool from the current LevelData, so it must run after the level data is set
    /// and before LoadGameEffects. Board effects scale with GRID_SPACES: with 40 spaces there are
    /// 50 match explosions, floor(40 × 0.75) = 30 each of bomb and stripe formation and explosion,
    /// and 40 each of colour-swap and magic-ball explosions. Every count has to fit within the
    /// column width set at the end, or the Load loops index past it.
    /// </summary>
    public static void InitGameEffects()
    {
        instantiatePoint = new Vector3(-10000, -10000, -10000);
        // A new array starts at zero. The conditional kinds rely on this: the packet, cage and
        // concrete pools stay empty unless the level uses them, and the collect sum below starts
        // from 0.
        MAX_EFFECT_POOL_INDEX = new int[NO_OF_EFFECTS];

        MAX_EFFECT_POOL_INDEX[MATCH_EXPLOSION] = (LevelData.GRID_SPACES + 10);
        MAX_EFFECT_POOL_INDEX[BOMB_FORMATION] = Mathf.FloorToInt(LevelData.GRID_SPACES * 0.75f);
        MAX_EFFECT_POOL_INDEX[BOMB_EXPLOSION] = Mathf.FloorToInt(LevelData.GRID_SPACES * 0.75f);
        MAX_EFFECT_POOL_INDEX[STRIPE_FORMATION] = Mathf.FloorToInt(LevelData.GRID_SPACES * 0.75f);
        MAX_EFFECT_POOL_INDEX[STRIPE_EXPLOSION] = Mathf.FloorToInt(LevelData.GRID_SPACES * 0.75f);
        MAX_EFFECT_POOL_INDEX[COLOR_SWAP_FORMATION] = 1;
        MAX_EFFECT_POOL_INDEX[COLOR_SWAP_EXPLOSION] = LevelData.GRID_SPACES;
        MAX_EFFECT_POOL_INDEX[MAGIC_BALL_FORMATION] = 1;
        MAX_EFFECT_POOL_INDEX[MAGIC_BALL_EXPLOSION] = LevelData.GRID_SPACES;
        // targetMode 1, 2 and 3 each enable one target pool: packets here, BED and collect further
        // down.
        if (LevelData.targetMode == 1)
        {
            MAX_EFFECT_POOL_INDEX[PACKETS_BREAKING] = LevelData.GRID_SPACES;
        }

        if (LevelData.containsCage)
        {
            MAX_EFFECT_POOL_INDEX[NET_OPENING] = LevelData.GRID_SPACES;
        }

        if (LevelData.containsConcrete)
        {
            MAX_EFFECT_POOL_INDEX[CONCRETE_BREAKING] = LevelData.GRID_SPACES;
        }

        MAX_EFFECT_POOL_INDEX[NEXT_BUTTON] = 1;
        MAX_EFFECT_POOL_INDEX[STAR_STRIP] = 3;
        // One jamming-time effect per target move.
        MAX_EFFECT_POOL_INDEX[JAMMING_TIME] = LevelData.targetMoves;
        MAX_EFFECT_POOL_INDEX[VICTORY_SCREEN_BG] = 70;
        MAX_EFFECT_POOL_INDEX[STAR_ACHIEVEMENT] = 10;
        // One score popup per cube space. This always fits, because the width set below is at
        // least TOTAL_CUBE_SPACES.
        MAX_EFFECT_POOL_INDEX[SCORE_EFFECT] = LevelData.TOTAL_CUBE_SPACES;
        
        if(LevelData.targetMode == 2)
        {
            // One flying BED icon per remaining BED target across the three kinds; targets of 4, 2
            // and 3 give 9.
            MAX_EFFECT_POOL_INDEX[BED_EFFECT] = LevelData.targetElementsBED[0] + LevelData.targetElementsBED[1] + LevelData.targetElementsBED[2];
        }

        if (LevelData.targetMode == 3)
        {
            // Sums column 1 of targetCollectX over the level's collectors and caps the total at
            // 70: counts of 30, 25 and 20 give 75, stored as 70.
            for (var i = 0; i < LevelData.uniqueCollectorNo; i++)
            {
                MAX_EFFECT_POOL_INDEX[COLLECT_EFFECT] += LevelData.targetCollectX[i, 1];
            }

            if(MAX_EFFECT_POOL_INDEX[COLLECT_EFFECT] > 70)
            {
                MAX_EFFECT_POOL_INDEX[COLLECT_EFFECT] = 70;
            }
        }

        MAX_EFFECT_POOL_INDEX[ROCKET_BOOM] = 1;

        // Time levels allow one trail per whole second left, at most 25: 18.7 s gives 18 and 40 s
        // gives 25. Move levels allow one trail per target move.
        if (LevelData.isTimeLevel)
        {
            if (LevelData.currentTime > 25)
            {
                MAX_EFFECT_POOL_INDEX[MOVES_LEFT_TRAIL] = 25;
            }
            else
            {
                MAX_EFFECT_POOL_INDEX[MOVES_LEFT_TRAIL] = Mathf.FloorToInt(LevelData.currentTime);
            }
        }
        else
        {
            MAX_EFFECT_POOL_INDEX[MOVES_LEFT_TRAIL] = LevelData.targetMoves;
        }

        // Column width is TOTAL_CUBE_SPACES or 70, whichever is larger; 96 spaces give 96 columns
        // and 48 give 70.
        effectPools = new GameObject[NO_OF_EFFECTS, (LevelData.TOTAL_CUBE_SPACES > 70) ? LevelData.TOTAL_CUBE_SPACES : 70];
    }

    /// <summary>
    /// Fills every game pool from its prefab in Resources, creating exactly the counts chosen by
    /// InitGameEffects. A missing prefab leaves its row null, and a kind with count 0 loads its
    /// prefab but creates nothing. The GameManager is looked up by object name whenever the cached
    /// static is null, which Unity's == also reports after the cached object is destroyed.
    /// gameEffectsLoaded is set only after every row is filled.
    /// </summary>
    public static void LoadGameEffects()
    {
        if(gameManager == null)
        {
            gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        }

        GameObject effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Match/MatchExplosion");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MATCH_EXPLOSION]; i++)
            {
                effectPools[MATCH_EXPLOSION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[MATCH_EXPLOSION, i].transform.parent = instance.gameObject.transform;
                effectPools[MATCH_EXPLOSION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Bomb/BombFormation");
        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[BOMB_FORMATION]; i++)
            {
                effectPools[BOMB_FORMATION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[BOMB_FORMATION, i].transform.parent = instance.gameObject.transform;
                effectPools[BOMB_FORMATION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Bomb/BombExplosion");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[BOMB_EXPLOSION]; i++)
            {
                effectPools[BOMB_EXPLOSION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[BOMB_EXPLOSION, i].transform.parent = instance.gameObject.transform;
                effectPools[BOMB_EXPLOSION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Stripes/StripeFormation");
        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STRIPE_FORMATION]; i++)
            {
                effectPools[STRIPE_FORMATION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[STRIPE_FORMATION, i].transform.parent = instance.gameObject.transform;
                effectPools[STRIPE_FORMATION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Stripes/StripeExplosion");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STRIPE_EXPLOSION]; i++)
            {
                effectPools[STRIPE_EXPLOSION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[STRIPE_EXPLOSION, i].transform.parent = instance.gameObject.transform;
                effectPools[STRIPE_EXPLOSION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/ColorSwap/ColorSwapFormation");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLOR_SWAP_FORMATION]; i++)
            {
                effectPools[COLOR_SWAP_FORMATION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[COLOR_SWAP_FORMATION, i].transform.parent = instance.gameObject.transform;
                effectPools[COLOR_SWAP_FORMATION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/ColorSwap/ColorSwapExplosion");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLOR_SWAP_EXPLOSION]; i++)
            {
                effectPools[COLOR_SWAP_EXPLOSION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[COLOR_SWAP_EXPLOSION, i].transform.parent = instance.gameObject.transform;
                effectPools[COLOR_SWAP_EXPLOSION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/MagicBall/MagicBallFormation");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MAGIC_BALL_FORMATION]; i++)
            {
                effectPools[MAGIC_BALL_FORMATION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[MAGIC_BALL_FORMATION, i].transform.parent = instance.gameObject.transform;
                effectPools[MAGIC_BALL_FORMATION, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/MagicBall/MagicBallExplosion");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MAGIC_BALL_EXPLOSION]; i++)
            {
                effectPools[MAGIC_BALL_EXPLOSION, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[MAGIC_BALL_EXPLOSION, i].transform.parent = instance.gameObject.transform;
                effectPools[MAGIC_BALL_EXPLOSION, i].SetActive(false);
            }
        }

        // PACKETS_BREAKING slots hold the FreezeBlast prefab and are played by PlayFreezeBlast.
        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Freeze/FreezeBlast");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[PACKETS_BREAKING]; i++)
            {
                effectPools[PACKETS_BREAKING, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[PACKETS_BREAKING, i].transform.parent = instance.gameObject.transform;
                effectPools[PACKETS_BREAKING, i].SetActive(false);
            }
        }

        // NET_OPENING slots hold the CageHit prefab and are played by PlayCageHit.
        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Cage/CageHit");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[NET_OPENING]; i++)
            {
                effectPools[NET_OPENING, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[NET_OPENING, i].transform.parent = instance.gameObject.transform;
                effectPools[NET_OPENING, i].SetActive(false);
            }
        }

        // CONCRETE_BREAKING slots hold the ConcreteHit prefab and are played by PlayConcreteHit.
        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Concrete/ConcreteHit");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[CONCRETE_BREAKING]; i++)
            {
                effectPools[CONCRETE_BREAKING, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[CONCRETE_BREAKING, i].transform.parent = instance.gameObject.transform;
                effectPools[CONCRETE_BREAKING, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/NextButton");

        if(effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[NEXT_BUTTON]; i++)
            {
                effectPools[NEXT_BUTTON, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[NEXT_BUTTON, i].transform.parent = instance.gameObject.transform;
                effectPools[NEXT_BUTTON, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/StarStrip");

        if(effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STAR_STRIP]; i++)
            {
                effectPools[STAR_STRIP, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[STAR_STRIP, i].transform.parent = instance.gameObject.transform;
                effectPools[STAR_STRIP, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/JammingTime");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[JAMMING_TIME]; i++)
            {
                effectPools[JAMMING_TIME, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[JAMMING_TIME, i].transform.parent = instance.gameObject.transform;
                effectPools[JAMMING_TIME, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/VictoryScreenBG");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[VICTORY_SCREEN_BG]; i++)
            {
                effectPools[VICTORY_SCREEN_BG, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[VICTORY_SCREEN_BG, i].transform.parent = instance.gameObject.transform;
                effectPools[VICTORY_SCREEN_BG, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/StarAchievement");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STAR_ACHIEVEMENT]; i++)
            {
                effectPools[STAR_ACHIEVEMENT, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[STAR_ACHIEVEMENT, i].transform.parent = instance.gameObject.transform;
                effectPools[STAR_ACHIEVEMENT, i].SetActive(false);
            }
        }

        // Score popups are UI text, so they are parented through RectTransform.SetParent; the
        // collect and BED rows below do the same.
        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/ScoreText");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[SCORE_EFFECT]; i++)
            {
                effectPools[SCORE_EFFECT, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[SCORE_EFFECT, i].GetComponent<RectTransform>().SetParent(instance.gameObject.transform);
                effectPools[SCORE_EFFECT, i].SetActive(false);
                // Font size follows the board. In gameMode 0, 3, 4 and 5 rows give 70, 60 and 50,
                // and any other row count keeps the prefab's size. gameMode 1 always uses 50.
                if (LevelData.gameMode == 0)
                {
                    if (LevelData.noOfCubeRows == 3)
                    {
                        effectPools[SCORE_EFFECT, i].GetComponent<Text>().fontSize = 70;
                    }
                    else if (LevelData.noOfCubeRows == 4)
                    {
                        effectPools[SCORE_EFFECT, i].GetComponent<Text>().fontSize = 60;
                    }
                    else if (LevelData.noOfCubeRows == 5)
                    {
                        effectPools[SCORE_EFFECT, i].GetComponent<Text>().fontSize = 50;
                    }
                }

                else if (LevelData.gameMode == 1)
                {                            
                    effectPools[SCORE_EFFECT, i].GetComponent<Text>().fontSize = 50;
                }
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/CollectEffect");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLLECT_EFFECT]; i++)
            {
                effectPools[COLLECT_EFFECT, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[COLLECT_EFFECT, i].GetComponent<RectTransform>().SetParent(instance.gameObject.transform);
                effectPools[COLLECT_EFFECT, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/BEDEffect");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[BED_EFFECT]; i++)
            {
                effectPools[BED_EFFECT, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[BED_EFFECT, i].GetComponent<RectTransform>().SetParent(instance.gameObject.transform);
                effectPools[BED_EFFECT, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/RocketBoom");

        if(effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[ROCKET_BOOM]; i++)
            {
                effectPools[ROCKET_BOOM, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[ROCKET_BOOM, i].transform.parent = instance.gameObject.transform;
                effectPools[ROCKET_BOOM, i].SetActive(false);
            }
        }

        effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/MovesLeftTrail");

        if (effectPrefab)
        {
            for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MOVES_LEFT_TRAIL]; i++)
            {
                effectPools[MOVES_LEFT_TRAIL, i] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                effectPools[MOVES_LEFT_TRAIL, i].transform.parent = instance.gameObject.transform;
                effectPools[MOVES_LEFT_TRAIL, i].SetActive(false);
            }
        }

        // Set last, after every row is filled, so UnloadGameEffects only acts on a completed load.
        gameEffectsLoaded = true;
    }

    /// <summary>
    /// Destroys every non-null slot in every row across the full column width, not just each kind's
    /// count. The flag is cleared first, so a repeat call returns early. When TOTAL_CUBE_SPACES is
    /// 0, the loops are skipped and only the flag changes. Slots keep their destroyed references
    /// until the next InitGameEffects replaces the array.
    /// </summary>
    public static void UnloadGameEffects()
    {
        if (!gameEffectsLoaded)
            return;

        gameEffectsLoaded = false;

        if (NO_OF_EFFECTS > 0 && LevelData.TOTAL_CUBE_SPACES > 0)
        {
            for (var i = 0; i < NO_OF_EFFECTS; i++)
            {
                for (var j = 0; j < effectPools.GetLength(1); j++)
                {
                    if (effectPools[i, j])
                        Destroy(effectPools[i, j]);
                }
            }
        }
    }

    //wheelShaking

    public static void stopWheelAnim(GameObject wheelObj)
    {        

        // Does nothing if the wheel's Animator is already off. Otherwise it turns the Animator off
        // and snaps the wheel back to zero local rotation, so the wheel is not left at a
        // mid-animation angle.
        if (!wheelObj.transform.GetComponent<Animator>().enabled)
        {
            return;
        }
        wheelObj.GetComponent<Animator>().enabled = false;
        wheelObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Plays one wheel animation state unless the Animator is already running, so an active shake
    /// is not restarted. anim 0 means random: Random.Range(0, 10) yields 0–9, where 6–9 select
    /// state 0 and 0–5 select state 1, so simpleMatch2 comes up six times in ten. Values 1–4 name a
    /// state directly; any other value leaves the name empty.
    /// </summary>
    public static void playWheelAnim(GameObject wheelObj,int anim)
    {
        if (wheelObj.transform.GetComponent<Animator>().enabled)
        {
            return;
        }
        if (anim == 0)
        {
            anim = UnityEngine.Random.Range(0, 10);
            if (anim > 5)
            {
                anim = 0;
            }
            else
            {
                anim = 1;
            }
        }

        float animTime = 0.5f;
        string animName = string.Empty;
        switch (anim)
        {
            case 0:
                animName = "simpleMatch";
                break;
            case 1:
                animName = "simpleMatch2";
                break;
            case 2:
                animName = "powerUp";
                break;
            case 3:
                animName = "powerUp2";
                break;
            case 4:
                animName = "InGame_NEWWheel_Anim_ActivePowerUp";
                break;
        }

        wheelObj.transform.GetComponent<Animator>().enabled = true;
        wheelObj.GetComponent<Animator>().Play(animName);
        // Every state except 4 has its Animator switched off 0.5 s after starting, which also lets
        // the next playWheelAnim call through. State 4 keeps running until stopWheelAnim turns it
        // off.
        if (anim != 4)
        {
            LeanTween.delayedCall(animTime, () =>
            {
                wheelObj.GetComponent<Animator>().enabled = false;
            });
        }
    }

    /// <summary>
    /// Plays the match burst for cell (x, y), tinted by cubeType, parented to column x and lifted
    /// to the cell's height. gameMode 0 uses defaultPosition + y × incrPosition +
    /// getIncrementPos(y), gameMode 1 uses defaultPositionY + y × incrPositionY, and any other mode
    /// leaves the height at 0. During jamming time it also shakes the wheel with a randomly chosen
    /// animation.
    /// </summary>
    public static void PlayMatchExplosion(int x, int y, int cubeType)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MATCH_EXPLOSION]; i++)
        {
            if (effectPools[MATCH_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[MATCH_EXPLOSION, i];
            break;
        }

        if (particleEffect == null)
            return;

        float yPos = 0;
        if (LevelData.gameMode == 0)
        {
            yPos = GameManager.defaultPosition + y * GameManager.incrPosition + GameManager.getIncrementPos(y);

        }

        if (LevelData.gameMode == 1)
        {
            yPos = GameManager.defaultPositionY + y * GameManager.incrPositionY;
        }

        if(JammingTime.getInstance().itsJammingTime)
        {
            wheelShake(0);
        }
        // Reparenting away from the manager is what marks the slot busy until the callback below
        // returns it.
        particleEffect.transform.parent = GameManager.columns[x].transform;
        particleEffect.transform.localPosition = new Vector3(0, yPos, 0);

        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().startColor = GetEffectColor(cubeType);

        // GetComponentsInChildren also returns the root's own ParticleSystem, so every system in
        // the effect ends up with the tint.
        foreach (var effect in particleEffect.GetComponentsInChildren<ParticleSystem>())
        {
            effect.startColor = GetEffectColor(cubeType);
        }

        particleEffect.GetComponent<ParticleSystem>().Play();

        // The delay equals the system's configured duration, so the slot is handed back as soon as
        // one cycle ends.
        LeanTween.delayedCall(particleEffect.GetComponent<ParticleSystem>().duration, () =>
        {
            // Unity's overloaded == reports destroyed objects as null. This guard therefore skips
            // the hand-back when the effect or the manager was destroyed during the delay, for
            // example by UnloadGameEffects.
            if (instance.gameObject != null && particleEffect != null && particleEffect.transform.parent != null)
            {
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.SetActive(false);
                particleEffect.transform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// Plays the bomb formation on the cube at (x, y). It is parented to the cube itself at local
    /// zero, so it follows the cube, and is returned after a fixed 2 s.
    /// </summary>
    public static void PlayBombFormation(int x, int y, int cubeType)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[BOMB_FORMATION]; i++)
        {
            if (effectPools[BOMB_FORMATION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[BOMB_FORMATION, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.transform.parent = GameManager.cubes[x, y].transform;
        particleEffect.transform.localPosition = Vector3.zero;

        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().startColor = GetEffectColor(cubeType);

        foreach (var effect in particleEffect.GetComponentsInChildren<ParticleSystem>())
        {
            effect.startColor = GetEffectColor(cubeType);
        }

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            particleEffect.transform.parent = instance.gameObject.transform;
            particleEffect.SetActive(false);
            particleEffect.transform.localPosition = Vector3.zero;
        });
    }

    /// <summary>
    /// Plays the full-screen rocket boom at the world origin, or at (0, 10, 0) in gameMode 1. A
    /// null slot triggers a reload of the whole row and one recursive call that does the playing.
    /// After that call, this outer call stops at the break with nothing chosen and returns, so the
    /// effect plays only once. Only the world position is set; the parent stays the manager
    /// throughout.
    /// </summary>
    public static void PlayRocketBoom()
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[ROCKET_BOOM]; i++)
        {
            if (effectPools[ROCKET_BOOM, i] == null)
            {
                GameObject effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Others/RocketBoom");

                if (effectPrefab)
                {
                    for (var j = 0; j < MAX_EFFECT_POOL_INDEX[ROCKET_BOOM]; j++)
                    {
                        effectPools[ROCKET_BOOM, j] = Instantiate(effectPrefab, instantiatePoint, Quaternion.identity);
                        effectPools[ROCKET_BOOM, j].transform.parent = instance.gameObject.transform;
                        effectPools[ROCKET_BOOM, j].SetActive(false);
                    }
                }

                PlayRocketBoom();
                break;
            }

            if (effectPools[ROCKET_BOOM, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[ROCKET_BOOM, i];
            break;
        }

        if (particleEffect == null)
            return;

        if(LevelData.gameMode == 0)
        {
            particleEffect.transform.position = Vector3.zero;
        }
        else if(LevelData.gameMode == 1)
        {
            particleEffect.transform.position = new Vector3(0, 10, 0);
        }
        else
        {
            particleEffect.transform.position = Vector3.zero;
        }
        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (instance.gameObject != null && particleEffect != null && particleEffect.transform.parent != null)
            {
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.SetActive(false);
                particleEffect.transform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// Flies a trail from fromPosition to toPosition across the HUD canvas, unless the jamming
    /// sequence has already blasted its rockets. The path is a four-point LeanTween Bezier whose
    /// two control points are random absolute positions within ±20 of the origin, the second
    /// mirrored through it: cp1 (7, -12, 0) gives cp2 (-7, 12, 0). The flight takes 0.4 s and the
    /// slot is returned at 0.7 s.
    /// </summary>
    public static void PlayMovesLeftTrail(Vector3 fromPosition, Vector3 toPosition)
    {
        if (JammingTime.getInstance().rocketsBlasted)
            return;

        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MOVES_LEFT_TRAIL]; i++)
        {
            if (effectPools[MOVES_LEFT_TRAIL, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[MOVES_LEFT_TRAIL, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.SetActive(true);
        particleEffect.transform.parent = gameManager.CanvasHUDS.transform;
        particleEffect.transform.position = fromPosition;

        particleEffect.GetComponent<ParticleSystem>().Play();

        Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), 0);
        Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, 0);

        Vector3[] path = new Vector3[] { fromPosition, cp1, cp2, toPosition };

        LeanTween.move(particleEffect, path, 0.4f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.delayedCall(0.7f, () =>
        {
            particleEffect.SetActive(false);
            particleEffect.transform.parent = instance.gameObject.transform;
            particleEffect.transform.localPosition = Vector3.zero;
        });
    }

    /// <summary>
    /// Same trail as the two-argument overload, but slower (0.7 s) and with a report back. When the
    /// flight ends, GameManager.jammingTime.OnCompleteAssignedTrail receives the target cell, move
    /// number, cube type and special type. The slot is returned only at 2 s.
    /// </summary>
    public static void PlayMovesLeftTrail(Vector3 fromPosition, Vector3 toPosition, int x, int y, int cubeType, int moveNo, int specialTypeHit)
    {
        if (JammingTime.getInstance().rocketsBlasted)
            return;

        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MOVES_LEFT_TRAIL]; i++)
        {
            if (effectPools[MOVES_LEFT_TRAIL, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[MOVES_LEFT_TRAIL, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.SetActive(true);
        particleEffect.transform.parent = gameManager.CanvasHUDS.transform;
        particleEffect.transform.position = fromPosition;
        // Shows the fourth ParticleSystem in the hierarchy, counting inactive ones and the root's
        // own system as index 0, for the duration of the flight. The prefab therefore needs at
        // least four systems.
        particleEffect.GetComponentsInChildren<ParticleSystem>(true)[3].gameObject.SetActive(true);
        particleEffect.GetComponent<ParticleSystem>().Play();

        Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), 0);
        Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, 0);

        Vector3[] path = new Vector3[] { fromPosition, cp1, cp2, toPosition };

        if (particleEffect != null)
        {
            LeanTween.move(particleEffect, path, 0.7f).setEase(LeanTweenType.easeInOutQuad);
        }

        // Fires as the 0.7 s move ends: it reports the arrival and hides the extra system again.
        LeanTween.delayedCall(0.7f, () =>
        {
            gameManager.jammingTime.OnCompleteAssignedTrail(x, y, moveNo, cubeType, specialTypeHit);
            particleEffect.GetComponentsInChildren<ParticleSystem>(true)[3].gameObject.SetActive(false);
        });

        LeanTween.delayedCall(2f, () =>
        {
            particleEffect.SetActive(false);
            particleEffect.transform.parent = instance.gameObject.transform;
            particleEffect.transform.localPosition = Vector3.zero;
        });
    }

    /// <summary>
    /// Plays the packet-breaking burst at a world position. It is parented to the wheel's
    /// grandparent, so it moves with that ancestor but not with the wheel or the wheel's direct
    /// parent, and is returned after 2 s.
    /// </summary>
    public static void PlayFreezeBlast(Vector3 atPosition)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[PACKETS_BREAKING]; i++)
        {
            if (effectPools[PACKETS_BREAKING, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[PACKETS_BREAKING, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.SetActive(true);

        particleEffect.transform.parent = GameManager.theGameWheel.transform.parent.parent;
        particleEffect.transform.position = atPosition;

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect != null)
            {
                particleEffect.SetActive(false);
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.transform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// Same as PlayFreezeBlast, but drawn from the concrete pool.
    /// </summary>
    public static void PlayConcreteHit(Vector3 atPosition)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[CONCRETE_BREAKING]; i++)
        {
            if (effectPools[CONCRETE_BREAKING, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[CONCRETE_BREAKING, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.SetActive(true);

        particleEffect.transform.parent = GameManager.theGameWheel.transform.parent.parent;
        particleEffect.transform.position = atPosition;

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect != null)
            {
                particleEffect.SetActive(false);
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.transform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// Like PlayFreezeBlast, but parented to the wheel itself, so for its 2 s the burst follows the
    /// wheel's own movement.
    /// </summary>
    public static void PlayCageHit(Vector3 atPosition)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[NET_OPENING]; i++)
        {
            if (effectPools[NET_OPENING, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[NET_OPENING, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.SetActive(true);

        particleEffect.transform.parent = GameManager.theGameWheel.transform;
        particleEffect.transform.position = atPosition;

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect != null)
            {
                particleEffect.SetActive(false);
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.transform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// Shakes the wheel with animation anim, where 0 means random as in playWheelAnim. In gameMode
    /// 0 the animated object is the parent of getWheelObj(); in gameMode 1 it is the wheel object
    /// itself; other modes do nothing. stopWheelShake below picks the same target.
    /// </summary>
    public static void wheelShake(int anim)
    {
        if (LevelData.gameMode == 0)
        {
            playWheelAnim(GameManager.getInstance().getWheelObj().transform.parent.gameObject, anim);
        }
        else if (LevelData.gameMode == 1)
        {
            playWheelAnim(GameManager.getInstance().getWheelObj(), anim);
        }
    }

    public static void stopWheelShake()
    {
        if (LevelData.gameMode == 0)
        {
            stopWheelAnim(GameManager.getInstance().getWheelObj().transform.parent.gameObject);
        }
        else if (LevelData.gameMode == 1)
        {
            stopWheelAnim(GameManager.getInstance().getWheelObj());
        }
    }

    /// <summary>
    /// Plays the bomb blast at cell (x, y), with the same column parenting and height formula as
    /// PlayMatchExplosion. After 2 s it returns the slot and calls checkForMatches, so the board's
    /// resolution continues only after the blast.
    /// </summary>
    public static void PlayBombExplosion(int x, int y, int cubeType)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[BOMB_EXPLOSION]; i++)
        {
            if (effectPools[BOMB_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[BOMB_EXPLOSION, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.transform.parent = GameManager.columns[x].transform;
        particleEffect.SetActive(true);
        float yPos = 0;
        if (LevelData.gameMode == 0)
        {
            yPos = GameManager.defaultPosition + y * GameManager.incrPosition + GameManager.getIncrementPos(y);
        }
        if (LevelData.gameMode == 1)
        {
            yPos = GameManager.defaultPositionY + y * GameManager.incrPositionY;
        }
        particleEffect.transform.localPosition = new Vector3(0, yPos, 0);

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect != null && instance.gameObject != null)
            {
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.SetActive(false);
                particleEffect.transform.localPosition = Vector3.zero;
                gameManager.checkForMatches();
            }
        });
    }

    /// <summary>
    /// Same flow as PlayBombFormation, using the stripe-formation pool: parented to the cube at (x,
    /// y), tinted by cubeType, and returned after 2 s.
    /// </summary>
    public static void PlayStripeFormation(int x, int y, int cubeType)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STRIPE_FORMATION]; i++)
        {
            if (effectPools[STRIPE_FORMATION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[STRIPE_FORMATION, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.transform.parent = GameManager.cubes[x, y].transform;
        particleEffect.transform.localPosition = Vector3.zero;

        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().startColor = GetEffectColor(cubeType);

        foreach (var effect in particleEffect.GetComponentsInChildren<ParticleSystem>())
        {
            effect.startColor = GetEffectColor(cubeType);
        }

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect != null && instance.gameObject.transform != null)
            {
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.SetActive(false);
                particleEffect.transform.localPosition = Vector3.zero;
            }
        });
    }

    /// <summary>
    /// Sends two trails from cell (x, y) around row y in opposite directions. Both must be distinct
    /// free instances from the pool; if fewer than two are free, nothing plays.
    /// </summary>
    public static void PlayStripeExplosion(int x, int y, int cubeType)
    {
        GameObject particleEffectCW = null;
        GameObject particleEffectCCW = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STRIPE_EXPLOSION]; i++)
        {
            if (effectPools[STRIPE_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffectCW = effectPools[STRIPE_EXPLOSION, i];
            break;
        }

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STRIPE_EXPLOSION]; i++)
        {
            // The second search skips the instance already chosen for the clockwise trail.
            if (effectPools[STRIPE_EXPLOSION, i].transform.parent != instance.gameObject.transform || particleEffectCW == effectPools[STRIPE_EXPLOSION, i])
                continue;

            particleEffectCCW = effectPools[STRIPE_EXPLOSION, i];
            break;
        }

        if (particleEffectCW == null || particleEffectCCW == null)
            return;

        // Both trails share column x as parent during the sweep, while the tweens below move them
        // in world space to the cube positions.
        particleEffectCW.transform.parent = GameManager.columns[x].transform;
        particleEffectCCW.transform.parent = GameManager.columns[x].transform;

        float yPos = 0;
        if (LevelData.gameMode == 0)
        {
            yPos = GameManager.defaultPosition + y * GameManager.incrPosition + GameManager.getIncrementPos(y);
        }
        if (LevelData.gameMode == 1)
        {
            yPos = GameManager.defaultPositionY + y * GameManager.incrPositionY;
        }
        particleEffectCW.transform.localPosition = new Vector3(0, yPos, 0);

        particleEffectCCW.transform.localPosition = new Vector3(0, yPos, 0);

        particleEffectCW.GetComponent<ParticleSystem>().startColor = GetEffectColor(cubeType);
        foreach (var effect in particleEffectCW.GetComponentsInChildren<ParticleSystem>())
        {
            effect.startColor = GetEffectColor(cubeType);
        }
        particleEffectCCW.GetComponent<ParticleSystem>().startColor = GetEffectColor(cubeType);
        foreach (var effect in particleEffectCCW.GetComponentsInChildren<ParticleSystem>())
        {
            effect.startColor = GetEffectColor(cubeType);
        }

        particleEffectCW.SetActive(true);
        particleEffectCCW.SetActive(true);

        particleEffectCW.GetComponent<ParticleSystem>().Play();
        particleEffectCCW.GetComponent<ParticleSystem>().Play();

        // Builds one waypoint per partition. The clockwise path visits columns x, x+1, … and wraps
        // past the last column; the counter-clockwise path visits x, x−1, … and wraps below 0.
        // With 8 partitions and x = 6, clockwise goes 6, 7, 0, 1, … and counter-clockwise goes 6,
        // 5, 4, …. A missing cube gives the world origin as its waypoint.
        Vector3[] pathArrayCW = new Vector3[LevelData.noOfPartitions];
        Vector3[] pathArrayCCW = new Vector3[LevelData.noOfPartitions];

        for (var i = 0; i < LevelData.noOfPartitions; i++)
        {
            int newX = x + i;
            if (newX > LevelData.noOfPartitions - 1)
            {
                newX = newX - LevelData.noOfPartitions;
            }
            if (GameManager.cubes[newX, y] != null)
            {
                pathArrayCW[i] = GameManager.cubes[newX, y].transform.position;
            }
            else
            {
                pathArrayCW[i] = new Vector3(0, 0, 0);
            }

            newX = x - i;
            if (newX < 0)
            {
                newX = LevelData.noOfPartitions + newX;
            }

            if (GameManager.cubes[newX, y] != null)
            {
                pathArrayCCW[i] = GameManager.cubes[newX, y].transform.position;
            }
            else
            {
                pathArrayCCW[i] = new Vector3(0, 0, 0);
            }
        }

        // Only the first noOfPartitions / 2 + 2 waypoints (integer division) are used, each a 0.06
        // s hop chained by delay. With 8 partitions there are 6 hops, starting at 0, 0.06, … 0.30
        // s. The index stays inside the array only when noOfPartitions is at least 3.
        for (var i = 0; i < pathArrayCW.Length / 2 + 2; i++)
        {
            LeanTween.move(particleEffectCW, pathArrayCW[i], 0.06f).setDelay(0.06f * (i));
        }

        for (var i = 0; i < pathArrayCCW.Length / 2 + 2; i++)
        {
            LeanTween.move(particleEffectCCW, pathArrayCCW[i], 0.06f).setDelay(0.06f * (i));
        }

        // Both trails are then sent off-screen with a delay of 0.06 × (length / 2 + 1), which is
        // 0.30 s for 8 partitions.
        LeanTween.move(particleEffectCW, instantiatePoint, .06f).setDelay(0.06f * (pathArrayCCW.Length / 2 + 1));
        LeanTween.move(particleEffectCCW, instantiatePoint, .06f).setDelay(0.06f * (pathArrayCCW.Length / 2 + 1));

        // The return runs after 0.04 × noOfPartitions / 2 seconds (0.16 s for 8 partitions). It
        // stops, hides and reparents both trails, and checkForMatches follows 1.1 s later.
        LeanTween.delayedCall(0.04f * LevelData.noOfPartitions / 2f, () =>
        {
            particleEffectCW.transform.parent = instance.gameObject.transform;
            particleEffectCW.transform.localPosition = Vector3.zero;
            particleEffectCW.GetComponent<ParticleSystem>().Stop();
            particleEffectCCW.transform.parent = instance.gameObject.transform;
            particleEffectCCW.transform.localPosition = Vector3.zero;
            particleEffectCCW.GetComponent<ParticleSystem>().Stop();
            particleEffectCW.SetActive(false);
            particleEffectCCW.SetActive(false);

            LeanTween.delayedCall(1.1f, () =>
            {
                gameManager.checkForMatches();
            });
        });
    }

    /// <summary>
    /// Plays the colour-swap formation on the shooter at local zero. The slot is returned after 2 s
    /// unless the effect was destroyed in the meantime.
    /// </summary>
    public static void PlayCSFormation()
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLOR_SWAP_FORMATION]; i++)
        {
            if (effectPools[COLOR_SWAP_FORMATION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[COLOR_SWAP_FORMATION, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.transform.parent = GameManager.shooter.transform;
        particleEffect.transform.localPosition = Vector3.zero;

        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect == null)
                return;

            particleEffect.transform.parent = instance.gameObject.transform;
            particleEffect.transform.localPosition = Vector3.zero;
            particleEffect.SetActive(false);
        });
    }

    /// <summary>
    /// Sends one particle from cell (x, y) to every cell whose normalised type (checkCubeType)
    /// equals colorSwapRecieverType, and turns each of those cubes into the shooter's colour. The
    /// steps are: set GameManager's blasting flags, count targets, pick a sound tier, take one free
    /// particle per target, fly them, rebuild each target cube on arrival, and call checkForMatches
    /// once every flight is done. Every cubes[i, j] in the scanned area must be non-null.
    /// </summary>
    public static void PlayCSExplosion(int x, int y, int colorSwapRecieverType, int colorSwapShooterType)
    {
        GameManager.blasting = true;
        GameManager.blastingInViewZone = false;

        int colorSwapParticleCount = 0;
        int nextColorSwapParticle = 0;

        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {

            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {

                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == colorSwapRecieverType)
                {

                    colorSwapParticleCount++;
                }
            }
        }

        // Sound tier by target count, played 0.1 s later: up to 5 targets is tier 0, 6–10 is tier
        // 1, and more is tier 2.
        if (colorSwapParticleCount <= 5)
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayCSExplosion(0);
            });
        }
        else if (colorSwapParticleCount <= 10)
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayCSExplosion(1);
            });
        }
        else
        {
            LeanTween.delayedCall(0.1f, () =>
            {
               AudioManager.PlayCSExplosion(2);
            });
        }

        GameObject[] colorSwapParticles = new GameObject[colorSwapParticleCount];

        // Takes the first free instances in slot order until there is one per target. If the pool
        // has fewer free, the remaining entries stay null. The loop below then returns early,
        // after the blasting flags and the sound have already been set up.
        int iter = 0;
        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLOR_SWAP_EXPLOSION]; i++)
        {
            if (effectPools[COLOR_SWAP_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            colorSwapParticles[iter++] = effectPools[COLOR_SWAP_EXPLOSION, i];
            if (iter >= colorSwapParticleCount)
                break;
        }

        for (int i = 0; i < colorSwapParticleCount; i++)
        {
            if (colorSwapParticles[i] == null)
                return;

            colorSwapParticles[i].SetActive(false);
            // All particles start at the source cube, placed by its local position under column x.
            colorSwapParticles[i].transform.parent = GameManager.columns[x].transform;
            colorSwapParticles[i].transform.localPosition = GameManager.cubes[x, y].transform.localPosition;
        }

        int[] iIndex = new int[colorSwapParticleCount];
        int[] jIndex = new int[colorSwapParticleCount];
        int iCounter = 0;
        int jCounter = 0;


        // Scans in the same order as the count loop, so nextColorSwapParticle runs exactly from 0
        // to count−1 and iIndex/jIndex record the targets in that order.
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == colorSwapRecieverType)
                {
                    colorSwapParticles[nextColorSwapParticle].SetActive(true);
                    iIndex[iCounter++] = i;
                    jIndex[jCounter++] = j;
                    Vector3 start = GameManager.cubes[x, y].transform.position;
                    Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), 0);
                    Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, 0);

                    // In gameMode 1 the control points lie above the origin (y from 10 to 20) and
                    // mirror only in x, giving an arched path. Otherwise they are mirrored through
                    // the origin.
                    if (LevelData.gameMode == 1)
                    {
                        cp1 = new Vector3(UnityEngine.Random.Range(-15f, 15f), UnityEngine.Random.Range(10f, 20f), 0);
                        cp2 = new Vector3(-cp1.x, cp1.y, 0);
                    }


                    Vector3 end = GameManager.cubes[i, j].transform.position;

                    LTBezierPath path = new LTBezierPath(new Vector3[] { start, cp1, cp2, end});

                    // Copied so that the hide callback uses this particle's index rather than the
                    // counter's later value.
                    int particleNo = nextColorSwapParticle;

                    colorSwapParticles[nextColorSwapParticle].SetActive(true);
                    colorSwapParticles[nextColorSwapParticle].GetComponent<ParticleSystem>().Play();
                    // Both terms of the delay read the same n before the post-increment lands, so
                    // the delay equals 0.1 × n; the third particle (n = 2) leaves at 0.2 s. Every
                    // flight lasts 1 s, so arrivals come in launch order.
                    LeanTween.move(colorSwapParticles[nextColorSwapParticle].gameObject, path.pts, 1.0f).setOrientToPath(true).setEase(LeanTweenType.easeInQuad).setDelay(0.3f * nextColorSwapParticle - 0.2f * nextColorSwapParticle++).setOnComplete(() =>
                    {
                           // This callback does not capture i and j. It reads the shared
                           // iCounter/jCounter, which the method resets to 0 after the loop.
                           // Because arrivals come in launch order, the k-th arrival handles
                           // iIndex[k]/jIndex[k] and then advances both counters.
                           bool isCaged = GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().isCaged;
                            int cageLevel = 0;
                            if (isCaged)
                            {
                                cageLevel = GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel;
                            }
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].SetActive(false);
                            // The old cube is hidden and detached, and its replacement keeps the
                            // old special kind. Any _H cube becomes colorSwapShooterType + 8, any
                            // _B cube becomes colorSwapShooterType + 16, and anything else becomes
                            // plain colorSwapShooterType; shooter type 2 turns an _H cube into
                            // type 10.
                            Cube.Type oldType = GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType;
                            bool isSpecial = false;
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.parent = null;
                            if (oldType == Cube.Type.Color1_H || oldType == Cube.Type.Color2_H || oldType == Cube.Type.Color3_H || oldType == Cube.Type.Color4_H || oldType == Cube.Type.Color5_H || oldType == Cube.Type.Color6_H || oldType == Cube.Type.Color7_H || oldType == Cube.Type.Color8_H)
                            {
                                if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] != null)
                                {
                                    GameManager.nullifyCube(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]]);
                                }
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] = GameManager.makeNewCube(colorSwapShooterType + 8);
                                isSpecial = true;
                            }
                            if (oldType == Cube.Type.Color1_B || oldType == Cube.Type.Color2_B || oldType == Cube.Type.Color3_B || oldType == Cube.Type.Color4_B || oldType == Cube.Type.Color5_B || oldType == Cube.Type.Color6_B || oldType == Cube.Type.Color7_B || oldType == Cube.Type.Color8_B)
                            {
                                if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] != null)
                                {
                                    GameManager.nullifyCube(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]]);
                                }
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] = GameManager.makeNewCube(colorSwapShooterType + 16);
                                isSpecial = true;
                            }
                            if (!isSpecial)
                            {
                                if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] != null)
                                {
                                    GameManager.nullifyCube(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]]);
                                }
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] = GameManager.makeNewCube(colorSwapShooterType);
                            }
                            // The replacement gets the cell coordinates, is parented to its column
                            // and is placed like a freshly spawned cube. If the old cube had a
                            // cage, the cage is recreated at the same level.
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().x = iIndex[iCounter];
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().y = jIndex[jCounter];
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.position = Vector3.zero;
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.rotation = Quaternion.identity;
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.parent = GameManager.columns[iIndex[iCounter]].transform;

                            if (isCaged)
                            {
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().setActiveCaged(isCaged);
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = cageLevel;
                            }
                            // Height and scale for row newJ. In gameMode 0 both grow with the row
                            // index (scale = defaultScale + newJ × incrementScale); gameMode 1
                            // uses a flat scale and a linear height.
                            int newJ = jIndex[jCounter];
        float scale = 0;
        float yPos = 0;
        if (LevelData.gameMode == 0)
        {
                yPos = GameManager.defaultPosition + newJ * GameManager.incrPosition + GameManager.getIncrementPos(newJ);
                scale = GameManager.defaultScale + newJ * GameManager.incrementScale;
        }
        if (LevelData.gameMode == 1)
        {
            scale = GameManager.defaultScale;
            yPos = GameManager.defaultPositionY + newJ * GameManager.incrPositionY;
        }
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.localPosition = new Vector3(0, yPos, 0);
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.localRotation = Quaternion.identity;
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.localScale = new Vector3(scale, scale, scale);
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].SetActive(true);
                            // Each converted cube is worth 50 points, added through the score
                            // popup.
                            PlayScoreEffect(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.position, colorSwapShooterType, 50 + string.Empty);
                            iCounter++;
                            jCounter++;
                            LeanTween.delayedCall(0.3f, () =>
                            {
                                colorSwapParticles[particleNo].SetActive(false);
                            });
                    });
                }
            }
        }

        // The reset must come after all flights are scheduled and before any arrival, so that the
        // callbacks start reading from the first recorded target.
        iCounter = 0;
        jCounter = 0;

        gameManager.waitForDestruction = 0;
        // Fires 1.3 + 0.1 × count seconds later, after the last flight has landed. With 6 targets
        // it fires at 1.9 s, while the last particle leaves at 0.5 s and lands at 1.5 s. It runs
        // checkForMatches and returns every particle to the pool.
        LeanTween.delayedCall(1.3f + 0.3f * colorSwapParticleCount - 0.2f * colorSwapParticleCount, () =>
        {
            gameManager.checkForMatches();
            foreach (var particle in colorSwapParticles)
            {
                // Every entry is non-null here, since the method returned earlier if the pool ran
                // short.
                particle.transform.parent = instance.gameObject.transform;
                particle.transform.localPosition = Vector3.zero;
                particle.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Variant of PlayCSExplosion. Outside gameMode 1 its control points spread over ±30 instead of
    /// ±20, and its arrival callback returns without changes when the target slot is null. The
    /// counting, sound tiers, particle selection, shared-counter pairing, replacement rules,
    /// 50-point score and final check are the same.
    /// </summary>
    public static void PlayCSExplosionEndAnim(int x, int y, int colorSwapRecieverType, int colorSwapShooterType)
    {
        GameManager.blasting = true;
        GameManager.blastingInViewZone = false;

        int colorSwapParticleCount = 0;
        int nextColorSwapParticle = 0;

        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {

            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {

                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == colorSwapRecieverType)
                {

                    colorSwapParticleCount++;
                }
            }
        }

        if (colorSwapParticleCount <= 5)
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayCSExplosion(0);
            });
        }
        else if (colorSwapParticleCount <= 10)
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayCSExplosion(1);
            });
        }
        else
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayCSExplosion(2);
            });
        }

         GameObject[] colorSwapParticles = new GameObject[colorSwapParticleCount];

        int iter = 0;
        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLOR_SWAP_EXPLOSION]; i++)
        {
            if (effectPools[COLOR_SWAP_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            colorSwapParticles[iter++] = effectPools[COLOR_SWAP_EXPLOSION, i];
            if (iter >= colorSwapParticleCount)
                break;
        }

        for (int i = 0; i < colorSwapParticleCount; i++)
        {
            if (colorSwapParticles[i] == null)
                return;

            colorSwapParticles[i].SetActive(false);
            colorSwapParticles[i].transform.parent = GameManager.columns[x].transform;
            colorSwapParticles[i].transform.localPosition = GameManager.cubes[x, y].transform.localPosition;
        }

        int[] iIndex = new int[colorSwapParticleCount];
        int[] jIndex = new int[colorSwapParticleCount];
        int iCounter = 0;
        int jCounter = 0;


        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == colorSwapRecieverType)
                {
                    colorSwapParticles[nextColorSwapParticle].SetActive(true);
                    iIndex[iCounter++] = i;
                    jIndex[jCounter++] = j;
                    Vector3 start = GameManager.cubes[x, y].transform.position;
                    Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-30f, 30f), 0);
                    Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, 0);

                    if (LevelData.gameMode == 1)
                    {
                        cp1 = new Vector3(UnityEngine.Random.Range(-15f, 15f), UnityEngine.Random.Range(10f, 20f), 0);
                        cp2 = new Vector3(-cp1.x, cp1.y, 0);
                    }

                    Vector3 end = GameManager.cubes[i, j].transform.position;

                    LTBezierPath path = new LTBezierPath(new Vector3[] { start, cp1, cp2, end });

                    int particleNo = nextColorSwapParticle;

                    colorSwapParticles[nextColorSwapParticle].SetActive(true);
                    colorSwapParticles[nextColorSwapParticle].GetComponent<ParticleSystem>().Play();
                    LeanTween.move(colorSwapParticles[nextColorSwapParticle].gameObject, path.pts, 1.0f).setOrientToPath(true).setEase(LeanTweenType.easeInQuad).setDelay(0.3f * nextColorSwapParticle - 0.2f * nextColorSwapParticle++).setOnComplete(() =>
                    {
                        if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] == null)
                            return;

                        bool isCaged = GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().isCaged;
                        int cageLevel = 0;
                        if (isCaged)
                        {
                            cageLevel = GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel;
                        }
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].SetActive(false);
                        Cube.Type oldType = GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType;
                        bool isSpecial = false;
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.parent = null;
                        if (oldType == Cube.Type.Color1_H || oldType == Cube.Type.Color2_H || oldType == Cube.Type.Color3_H || oldType == Cube.Type.Color4_H || oldType == Cube.Type.Color5_H || oldType == Cube.Type.Color6_H || oldType == Cube.Type.Color7_H || oldType == Cube.Type.Color8_H)
                        {
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] != null)
                            {
                                GameManager.nullifyCube(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]]);
                            }
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] = GameManager.makeNewCube(colorSwapShooterType + 8);
                            isSpecial = true;
                        }
                        if (oldType == Cube.Type.Color1_B || oldType == Cube.Type.Color2_B || oldType == Cube.Type.Color3_B || oldType == Cube.Type.Color4_B || oldType == Cube.Type.Color5_B || oldType == Cube.Type.Color6_B || oldType == Cube.Type.Color7_B || oldType == Cube.Type.Color8_B)
                        {
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] != null)
                            {
                                GameManager.nullifyCube(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]]);
                            }
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] = GameManager.makeNewCube(colorSwapShooterType + 16);
                            isSpecial = true;
                        }
                        if (!isSpecial)
                        {
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] != null)
                            {
                                GameManager.nullifyCube(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]]);
                            }
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]] = GameManager.makeNewCube(colorSwapShooterType);
                        }

                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().x = iIndex[iCounter];
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().y = jIndex[jCounter];
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.position = Vector3.zero;
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.rotation = Quaternion.identity;
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.parent = GameManager.columns[iIndex[iCounter]].transform;

                        if (isCaged)
                        {
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().setActiveCaged(isCaged);
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = cageLevel;
                        }
                        int newJ = jIndex[jCounter];
        float scale = 0;
        float yPos = 0;
        if (LevelData.gameMode == 0)
        {
                yPos = GameManager.defaultPosition + newJ * GameManager.incrPosition + GameManager.getIncrementPos(newJ);
                scale = GameManager.defaultScale + newJ * GameManager.incrementScale;
                
        }
        if (LevelData.gameMode == 1)
        {
            scale = GameManager.defaultScale;
            yPos = GameManager.defaultPositionY + newJ * GameManager.incrPositionY;
        }
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.localPosition = new Vector3(0, yPos, 0);
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.localRotation = Quaternion.identity;
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.localScale = new Vector3(scale, scale, scale);
                        GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].SetActive(true);
                        PlayScoreEffect(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.position, colorSwapShooterType, 50 + string.Empty);
                        iCounter++;
                        jCounter++;
                        LeanTween.delayedCall(0.3f, () =>
                        {
                            colorSwapParticles[particleNo].SetActive(false);
                        });
                    });
                }
            }
        }

        iCounter = 0;
        jCounter = 0;
       
        gameManager.waitForDestruction = 0;
        LeanTween.delayedCall(1.3f + 0.3f * colorSwapParticleCount - 0.2f * colorSwapParticleCount, () =>
        {
            gameManager.checkForMatches();
            foreach (var particle in colorSwapParticles)
            {
                particle.transform.parent = instance.gameObject.transform;
                particle.transform.localPosition = Vector3.zero;
                particle.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Plays the magic-ball formation on the shooter at local zero and returns it after 2 s.
    /// </summary>
    public static void PlayMBFormation()
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MAGIC_BALL_FORMATION]; i++)
        {
            if (effectPools[MAGIC_BALL_FORMATION, i].transform.parent != instance.gameObject.transform)
                continue;

            particleEffect = effectPools[MAGIC_BALL_FORMATION, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.transform.parent = GameManager.shooter.transform;
        particleEffect.transform.localPosition = Vector3.zero;

        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            particleEffect.transform.parent = instance.gameObject.transform;
            particleEffect.transform.localPosition = Vector3.zero;

            particleEffect.SetActive(false);
        });
    }

    /// <summary>
    /// Flies objToMove from startPos to endPos along a Bezier over 2.2 s with easeInQuint, facing
    /// along the path. The control points use integers from −20 to 19 on x and y, since
    /// Random.Range(int, int) excludes the maximum, at z −10 and −5.
    /// </summary>
    public static void bezirFunc1(Vector3 startPos, Vector3 endPos, GameObject objToMove)
    {
        Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), -10);
        Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, -5);

        LTBezierPath path = new LTBezierPath(new Vector3[] { startPos, cp1, cp2, endPos});

        LeanTween.move(objToMove, path.pts, 2.2f).setOrientToPath(true).setEase(LeanTweenType.easeInQuint).setOnComplete(() =>
        {

        });
    }

    /// <summary>
    /// Same as bezirFunc1, with control points from −30 to 29.
    /// </summary>
    public static void bezirFunc2(Vector3 startPos, Vector3 endPos, GameObject objToMove)
    {
        Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(-30, 30), -10);
        Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, -5);

        LTBezierPath path = new LTBezierPath(new Vector3[] { startPos, cp1, cp2, endPos });

        LeanTween.move(objToMove, path.pts, 2.2f).setOrientToPath(true).setEase(LeanTweenType.easeInQuint).setOnComplete(() =>
        {

        });
    }

    /// <summary>
    /// Sends a particle from cell (x, y) to every cell whose normalised type equals cubeTpye, and
    /// destroys or damages each target when its particle lands. All flights start together and last
    /// 2.2 s. At 2.3 s the marked cubes are hidden and removed, the board shifts, and matching is
    /// rechecked 1.1 s after that. Particles are returned after 5 s. Every cubes[i, j] in the
    /// scanned area must be non-null.
    /// </summary>
    public static void PlayMBExplosion(int x, int y, int cubeTpye)
    {
        GameManager.blasting = true;
        GameManager.blastingInViewZone = false;

        int magicCubeParticleCount = 0;
        int nextMagicCubeParticle = 0;

        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {

                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == cubeTpye)
                {
                    magicCubeParticleCount++;
                }
            }
        }

        // Same sound tiers as PlayCSExplosion: up to 5 targets, 6–10, or more.
        if (magicCubeParticleCount <= 5)
        {
            LeanTween.delayedCall(0.1f, () =>
           {
               AudioManager.PlayMBExplosion(0);
           });
        }
        else if (magicCubeParticleCount <= 10)
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayMBExplosion(1);
            });
        }
        else
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayMBExplosion(2);
            });
        }

        GameObject[] magicCubeParticles = new GameObject[magicCubeParticleCount];

        // Same early-return rule as the colour swap when the pool has fewer free particles than
        // targets.
        int iter = 0;
        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MAGIC_BALL_EXPLOSION]; i++)
        {
            if (effectPools[MAGIC_BALL_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            magicCubeParticles[iter++] = effectPools[MAGIC_BALL_EXPLOSION, i];
            if (iter >= magicCubeParticleCount)
                break;
        }

        for (int i = 0; i < magicCubeParticleCount; i++)
        {
            if (magicCubeParticles[i] == null)
                return;

            magicCubeParticles[i].SetActive(false);
            // Particles start at the source cube's world position without being reparented, so
            // they stay under the manager while they fly.
            magicCubeParticles[i].transform.position = GameManager.cubes[x, y].transform.position;
        }

        int[] iIndex = new int[magicCubeParticleCount];
        int[] jIndex = new int[magicCubeParticleCount];
        int iCounter = 0;
        int jCounter = 0;


        bool foundSpecial = false;

        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == cubeTpye)
                {
                    magicCubeParticles[nextMagicCubeParticle].SetActive(true);
                    iIndex[iCounter++] = i;
                    jIndex[jCounter++] = j;
                    Vector3 start = GameManager.cubes[x, y].transform.position;
                    Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), -10);
                    Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, -5);
                    Vector3 end = GameManager.cubes[i, j].transform.position;

                    LTBezierPath path = new LTBezierPath(new Vector3[] { start, cp1, cp2, end });

                    // The post-increment gives each target its own particle. The arrival callback
                    // finds its target through the shared counters, which are reset to 0 after the
                    // loop.
                    LeanTween.move(magicCubeParticles[nextMagicCubeParticle++].gameObject, path.pts, 2.2f).setOrientToPath(true).setEase(LeanTweenType.easeInQuint).setOnComplete(() =>
                    {
                        // A caged target is not destroyed but loses one cage level: level 2 drops
                        // to 1 and keeps its cage, while level 1 loses the cage and drops to 0. An
                        // uncaged _H target clears its row through destroyRow, an uncaged _B
                        // target detonates through destroyBomb, and any other target is only
                        // marked toBeDestroyed for the sweep at 2.3 s. Each uncaged target also
                        // gets a match burst and 100 points.
                        if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().isCaged)
                        {
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                            {
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().setActiveCaged(false);
                            }

                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        else
                        {
                            bool isSpecial = false;
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color1_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color2_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color3_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color4_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color5_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color6_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color7_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                gameManager.destroyRow(iIndex[iCounter], jIndex[jCounter]);
                                isSpecial = true;
                                foundSpecial = true;
                            }
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                gameManager.destroyBomb(iIndex[iCounter], jIndex[jCounter]);
                                isSpecial = true;
                                foundSpecial = true;
                            }
                            if (!isSpecial)
                            {
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().toBeDestroyed = true;
                            }

                            PlayMatchExplosion(iIndex[iCounter], jIndex[jCounter], cubeTpye);
                            PlayScoreEffect(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.position, cubeTpye, 100 + string.Empty);
                        }
                        // The counters advance on every arrival, caged or not, so the next
                        // callback reads the next recorded target.
                        iCounter++;
                        jCounter++;
                    });
                }
            }
        }

        iCounter = 0;
        jCounter = 0;

        // Runs just after the 2.2 s flights end. It hides every cube marked toBeDestroyed and lets
        // GameManager destroy them and shift the board, then rechecks matches 1.1 s later.
        LeanTween.delayedCall(2.3f, () =>
        {
                gameManager.waitForDestruction = 0;
                for (int i = 0; i < LevelData.noOfPartitions; i++)
                {
                    for (int j = 0; j < LevelData.noOfCubeRows; j++)
                    {
                        if (GameManager.cubes[i, j].GetComponent<Cube>().toBeDestroyed)
                        {
                            GameManager.cubes[i, j].SetActive(false);
                        }
                    }
                }
                gameManager.destroyCubes();
                gameManager.doTheShifting();
                LeanTween.delayedCall(1.1f, () =>
                {
                    gameManager.checkForMatches();
                });
        });

        // The particles were never reparented, so this only moves them back to the manager's
        // origin and hides them.
        LeanTween.delayedCall(5f, () =>
        {
            foreach (var particle in magicCubeParticles)
            {
                particle.transform.parent = instance.gameObject.transform;
                particle.transform.localPosition = Vector3.zero;
                particle.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Variant of PlayMBExplosion with control points from −30 to 29 instead of −20 to 19. The
    /// per-target handling, the 2.3 s sweep and the 5 s clean-up are the same.
    /// </summary>
    public static void PlayMBExplosionEndAnim(int x, int y, int cubeTpye)
    {
        GameManager.blasting = true;
        GameManager.blastingInViewZone = false;

        int magicCubeParticleCount = 0;
        int nextMagicCubeParticle = 0;

        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {

                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == cubeTpye)
                {
                    magicCubeParticleCount++;
                }
            }
        }

        if (magicCubeParticleCount <= 5)
        {
            LeanTween.delayedCall(0.1f, () =>
           {
               AudioManager.PlayMBExplosion(0);
           });
        }
        else if (magicCubeParticleCount <= 10)
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayMBExplosion(1);
            });
        }
        else
        {
            LeanTween.delayedCall(0.1f, () =>
            {
                AudioManager.PlayMBExplosion(2);
            });
        }

        GameObject[] magicCubeParticles = new GameObject[magicCubeParticleCount];

        int iter = 0;
        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[MAGIC_BALL_EXPLOSION]; i++)
        {
            if (effectPools[MAGIC_BALL_EXPLOSION, i].transform.parent != instance.gameObject.transform)
                continue;

            magicCubeParticles[iter++] = effectPools[MAGIC_BALL_EXPLOSION, i];
            if (iter >= magicCubeParticleCount)
                break;
        }

        for (int i = 0; i < magicCubeParticleCount; i++)
        {
            if (magicCubeParticles[i] == null)
                return;

            magicCubeParticles[i].SetActive(false);
            magicCubeParticles[i].transform.position = GameManager.cubes[x, y].transform.position;
        }

        int[] iIndex = new int[magicCubeParticleCount];
        int[] jIndex = new int[magicCubeParticleCount];
        int iCounter = 0;
        int jCounter = 0;

        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                if (GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType) == cubeTpye)
                {
                    magicCubeParticles[nextMagicCubeParticle].SetActive(true);
                    iIndex[iCounter++] = i;
                    jIndex[jCounter++] = j;
                    Vector3 start = GameManager.cubes[x, y].transform.position;
                    Vector3 cp1 = new Vector3(UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(-30, 30), -10);
                    Vector3 cp2 = new Vector3(-cp1.x, -cp1.y, -5);
                    Vector3 end = GameManager.cubes[i, j].transform.position;

                    LTBezierPath path = new LTBezierPath(new Vector3[] { start, cp1, cp2, end });

                    LeanTween.move(magicCubeParticles[nextMagicCubeParticle++].gameObject, path.pts, 2.2f).setOrientToPath(true).setEase(LeanTweenType.easeInQuint).setOnComplete(() =>
                    {
                        if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().isCaged)
                        {
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                            {
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().setActiveCaged(false);
                            }

                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                            GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        else
                        {
                            bool isSpecial = false;
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color1_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color2_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color3_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color4_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color5_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color6_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color7_H || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                            {
                                gameManager.destroyRow(iIndex[iCounter], jIndex[jCounter]);
                                isSpecial = true;
                            }
                            if (GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                gameManager.destroyBomb(iIndex[iCounter], jIndex[jCounter]);
                                isSpecial = true;
                            }
                            if (!isSpecial)
                            {
                                GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].GetComponent<Cube>().toBeDestroyed = true;
                            }

                            PlayMatchExplosion(iIndex[iCounter], jIndex[jCounter], cubeTpye);
                            PlayScoreEffect(GameManager.cubes[iIndex[iCounter], jIndex[jCounter]].transform.position, cubeTpye, 100 + string.Empty);
                        }
                        iCounter++;
                        jCounter++;
                    });
                }
            }
        }

        iCounter = 0;
        jCounter = 0;

        LeanTween.delayedCall(2.3f, () =>
        {
            gameManager.waitForDestruction = 0;

            for (int i = 0; i < LevelData.noOfPartitions; i++)
            {
                for (int j = 0; j < LevelData.noOfCubeRows; j++)
                {
                    if (GameManager.cubes[i, j].GetComponent<Cube>().toBeDestroyed)
                    {
                        GameManager.cubes[i, j].SetActive(false);
                    }
                }
            }

            gameManager.destroyCubes();
            gameManager.doTheShifting();
            LeanTween.delayedCall(1.1f, () =>
            {
            gameManager.checkForMatches();
            });
        });

        LeanTween.delayedCall(5f, () =>
        {
            foreach (var particle in magicCubeParticles)
            {
                particle.transform.parent = instance.gameObject.transform;
                particle.transform.localPosition = Vector3.zero;
                particle.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Shows a floating score popup and adds its value to LevelData.currentScore. score must parse
    /// as a whole number, such as the "50" and "100" passed above, or Convert.ToInt32 throws. When
    /// no popup is free, the method returns before scoring, so those points are not added.
    /// </summary>
    public static void PlayScoreEffect(Vector3 position, int cubeType, string score)
    {
        GameObject scoreEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[SCORE_EFFECT]; i++)
        {
            if (effectPools[SCORE_EFFECT, i].transform.parent != instance.gameObject.transform)
                continue;

            scoreEffect = effectPools[SCORE_EFFECT, i];
            break;
        }

        if (scoreEffect == null)
            return;

        // The popup starts one unit above the given world position.
        position.y++;

        scoreEffect.GetComponent<RectTransform>().SetParent(HUDS.HUDCanvas.transform);
        scoreEffect.transform.position = position;
        scoreEffect.transform.localScale = new Vector3(1, 1, 1);
        scoreEffect.GetComponent<Text>().color = GetEffectColor(cubeType);
        scoreEffect.GetComponent<Text>().text = score;
        scoreEffect.SetActive(true);
        // The score is added immediately when the popup appears, not when it finishes.
        LevelData.currentScore += Convert.ToInt32(score);

        HUDS.UpdateScoreDisplay();

        // Scale is set to 1 and then to 0, so the tween below grows the popup from nothing over
        // 0.3 s.
        scoreEffect.transform.localScale = Vector3.zero;

        LeanTween.scale(scoreEffect, new Vector3(1, 1, 1), 0.3f).setEase(LeanTweenType.easeInOutQuad);

        // The popup rises two units over 1 s while fading out over the same span, both after a 0.2
        // s delay.
        LeanTween.moveY(scoreEffect, position.y + 2, 1f).setDelay(0.2f);

        LeanTween.textAlpha(scoreEffect.GetComponent<RectTransform>(), 0, 1f).setDelay(0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            LeanTween.textAlpha(scoreEffect.GetComponent<RectTransform>(), 1, 0.01f);
            scoreEffect.GetComponent<RectTransform>().SetParent(instance.gameObject.transform);
            scoreEffect.transform.localPosition = Vector3.zero;
            scoreEffect.SetActive(false);
        });
    }

    public static void playStarOnLevelMap(Vector3 pos)
    {
    }

    /// <summary>
    /// Moves obj to the named layer and, when withChild is set, every descendant too.
    /// GetComponentsInChildren&lt;Transform&gt;(true) includes inactive children and obj's own
    /// transform.
    /// </summary>
    static void setLayer(string layerName, bool withChild, GameObject obj)
    {

        obj.gameObject.layer = LayerMask.NameToLayer(layerName);
        if (withChild)
        {
            foreach (Transform trans in obj.transform.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }

    }

    /// <summary>
    /// Zooms the camera out and fires every victory background effect, each at a random spot near
    /// the screen edges. Slot i starts after i times a delay drawn from 0.1–0.2 s, so slot 10 with
    /// a draw of 0.15 starts at 1.5 s. It uses all slots of the row without checking parents and
    /// never reparents them, so every slot must have been loaded.
    /// </summary>
    public static void PlayVictoryScreenBG()
    {
        GameManager.zoomCamera(false);

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[VICTORY_SCREEN_BG]; i++)
        {
            GameObject particleEffect = effectPools[VICTORY_SCREEN_BG, i];

            particleEffect.SetActive(true);

            float delayBetweenEffects = UnityEngine.Random.Range(0.1f, 0.2f);

            LeanTween.delayedCall(delayBetweenEffects * i, () =>
            {
                float posX, posY;
                // Random.Range(0, 3) picks one of three regions, so the central area stays empty.
                // Region 0 is the left strip (10–20% of width, 10–90% of height). Region 1 is the
                // middle (30–70% of width), in either the 10–20% or the 80–90% band of height.
                // Region 2 is the right strip (80–90% of width).
                int region = UnityEngine.Random.Range(0, 3);
                if (region == 0)
                {
                    posX = UnityEngine.Random.Range(Screen.width * 0.1f, Screen.width * 0.2f);
                    posY = UnityEngine.Random.Range(Screen.height * 0.1f, Screen.height * 0.9f);
                }
                else if (region == 1)
                {
                    posX = UnityEngine.Random.Range(Screen.width * 0.3f, Screen.width * 0.7f);

                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        posY = UnityEngine.Random.Range(Screen.height * 0.1f, Screen.height * 0.2f);
                    }
                    else
                    {
                        posY = UnityEngine.Random.Range(Screen.height * 0.8f, Screen.height * 0.9f);
                    }
                }
                else
                {
                    posX = UnityEngine.Random.Range(Screen.width * 0.8f, Screen.width * 0.9f);
                    posY = UnityEngine.Random.Range(Screen.height * 0.1f, Screen.height * 0.9f);
                }

                // The screen point is converted at a fixed depth of −110 and then flattened onto z
                // = 0.
                Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(posX, posY, -110));
                position.z = 0;
                if (particleEffect != null)
                {
                    particleEffect.transform.position = position;
                    particleEffect.GetComponent<ParticleSystem>().Play();
                    // Hidden after one cycle of its system's duration, while still parented to the
                    // manager.
                    LeanTween.delayedCall(particleEffect.GetComponent<ParticleSystem>().duration, () =>
                    {
                        if (particleEffect != null)
                            particleEffect.SetActive(false);
                    });
                }
            });
        }
    }

    /// <summary>
    /// Plays a star burst at a world position, detached to the scene root while it plays, and
    /// returns it after 2 s.
    /// </summary>
    public static void PlayStarAchievement(Vector3 position)
    {
        GameObject particleEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[STAR_ACHIEVEMENT]; i++)
        {
            // Skips null slots, slots with no parent and slots parented elsewhere, so only a slot
            // under the manager is chosen. Detaching to the root below marks the slot busy,
            // because a null parent fails this test.
            if (effectPools[STAR_ACHIEVEMENT, i] != null && effectPools[STAR_ACHIEVEMENT, i].transform.parent != null && effectPools[STAR_ACHIEVEMENT, i].transform.parent != instance.gameObject.transform || effectPools[STAR_ACHIEVEMENT, i] == null || effectPools[STAR_ACHIEVEMENT, i].transform.parent == null)
                continue;

            particleEffect = effectPools[STAR_ACHIEVEMENT, i];
            break;
        }

        if (particleEffect == null)
            return;

        particleEffect.transform.parent = null;
        particleEffect.transform.position = position;
        particleEffect.SetActive(true);

        particleEffect.GetComponent<ParticleSystem>().Play();

        LeanTween.delayedCall(2f, () =>
        {
            if (particleEffect != null)
            {
                particleEffect.transform.parent = instance.gameObject.transform;
                particleEffect.transform.localPosition = Vector3.zero;
                particleEffect.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Flies a BED icon from position to its objective and counts that objective down. cubeType
    /// must be BED1, BED2 or BED3, mapped to 0–2. Any other type keeps bedNo at −1, and the
    /// objective lookups below then index out of range.
    /// </summary>
    public static void PlayBEDEffect(Vector3 position, Cube.Type cubeType)
    {
        GameObject BEDEffect = null;
        int bedNo = -1;
        if (cubeType == Cube.Type.BED1)
        {
            bedNo = 0;
        }
        else if(cubeType == Cube.Type.BED2)
        {
            bedNo = 1;
        }
        else if(cubeType == Cube.Type.BED3)
        {
            bedNo = 2;
        }

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[BED_EFFECT]; i++)
        {
            if (effectPools[BED_EFFECT, i].transform.parent == instance.gameObject.transform)
            {
                BEDEffect = effectPools[BED_EFFECT, i];
                BEDEffect.SetActive(true);
                break;
            }
        }
        

        if (BEDEffect == null)
            return;

        // BED and collect icons are HUD images, so they move on CanvasHUDS and are reparented
        // through RectTransform.SetParent.
        BEDEffect.GetComponent<RectTransform>().SetParent(gameManager.CanvasHUDS.transform);
        BEDEffect.transform.position = position;
        // A temporary cube of the matching colour is made only to borrow its sprite; it is passed
        // to nullifyCube when the flight ends.
        GameObject newCube = GameManager.makeNewCube(GameManager.getCubeColor(cubeType));
        newCube.SetActive(true);
        BEDEffect.GetComponent<Image>().sprite = newCube.GetComponentInChildren<SpriteRenderer>().sprite;
        BEDEffect.transform.localScale = new Vector3(1, 1, 1);
        BEDEffect.GetComponent<RectTransform>().sizeDelta = new Vector2(50,50);
        BEDEffect.SetActive(true);

        Vector3 destination = gameManager.objectivesDisplay.BEDObjective[bedNo].transform.position;
        // Both control points sit at the world origin, which pulls the 1 s flight toward it.
        LTBezierPath ltPath = new LTBezierPath(new Vector3[] { position, new Vector3(0, 0, 0), new Vector3(0, 0, 0), destination});
        LeanTween.move(BEDEffect, ltPath.pts, 1f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            BEDEffect.SetActive(false);
            AudioManager.PlayBEDCollected();
            // The target counts down only while it is above 0, pulsing the objective and updating
            // its text. Once the count reads 0, the text is swapped for the tick.
            if (LevelData.targetElementsBED[bedNo] > 0)
            {
                LevelData.targetElementsBED[bedNo]--;
                MenuManager.scaleElementUp(gameManager.objectivesDisplay.BEDObjective[bedNo].gameObject, gameManager.objectivesDisplay.BEDObjective[bedNo].transform.localScale, 1.2f, 1f, 0f);
                gameManager.objectivesDisplay.BEDObjectiveText[bedNo].GetComponent<Text>().text = LevelData.targetElementsBED[bedNo] + string.Empty;
            }
            GameManager.nullifyCube(newCube);
            if (LevelData.targetElementsBED[bedNo] == 0)
            {
                gameManager.objectivesDisplay.BEDObjectiveText[bedNo].gameObject.SetActive(false);
                gameManager.objectivesDisplay.BEDObjectiveTick[bedNo].gameObject.SetActive(true);
            }
        });
            // Runs alongside the flight: the icon grows to 3× over 0.3 s, then shrinks back over
            // 0.7 s, finishing as the move ends.
            LeanTween.scale(BEDEffect, new Vector3(3, 3, 3), 0.3f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                LeanTween.scale(BEDEffect, new Vector3(1, 1, 1), 0.7f).setEase(LeanTweenType.easeInOutQuad);
            });

        // Returns the icon to the pool at 2 s, after the 1 s flight has already hidden it.
        LeanTween.delayedCall(2f, () =>
        {
            if (BEDEffect != null)
            {
                BEDEffect.GetComponent<RectTransform>().SetParent(instance.gameObject.transform);
                BEDEffect.transform.localPosition = Vector3.zero;
                BEDEffect.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Flies a collect icon from position to objective collectNo and counts that objective down.
    /// Row collectNo of targetCollectX holds the item id in column 0, which chooses the sprite, and
    /// the remaining count in column 1.
    /// </summary>
    public static void PlayCollectEffect(Vector3 position, int collectNo)
    {
        GameObject collectEffect = null;

        for (var i = 0; i < MAX_EFFECT_POOL_INDEX[COLLECT_EFFECT]; i++)
        {
            if (effectPools[COLLECT_EFFECT, i].transform.parent == instance.gameObject.transform)
            {
                collectEffect = effectPools[COLLECT_EFFECT, i];
                collectEffect.SetActive(true);
                break;
            }
        }

        if (collectEffect == null)
            return;

        collectEffect.GetComponent<RectTransform>().SetParent(gameManager.CanvasHUDS.transform);
        collectEffect.transform.position = position;
        collectEffect.GetComponent<Image>().sprite = GameManager.getButtonSprite(LevelData.targetCollectX[collectNo, 0]);
        collectEffect.transform.localScale = new Vector3(1, 1, 1);
        collectEffect.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        collectEffect.SetActive(true);

        // The 0.5 s flight targets the first Image found under the objective. On arrival the count
        // drops if it is above 0; once it reads 0, the text is replaced by a tick and a sound
        // plays.
        LeanTween.move(collectEffect, gameManager.objectivesDisplay.CollectObjective[collectNo].GetComponentInChildren<Image>().transform.position, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            collectEffect.SetActive(false);
            if (LevelData.targetCollectX[collectNo, 1] > 0)
            {
                LevelData.targetCollectX[collectNo, 1]--;
                MenuManager.scaleElementUp(gameManager.objectivesDisplay.CollectObjective[collectNo].gameObject, gameManager.objectivesDisplay.CollectObjective[collectNo].transform.localScale, 1.2f, 1f, 0f);
                gameManager.objectivesDisplay.CollectObjectiveText[collectNo].GetComponent<Text>().text = LevelData.targetCollectX[collectNo, 1] + string.Empty;
            }
            if (LevelData.targetCollectX[collectNo, 1] == 0)
            {
                gameManager.objectivesDisplay.CollectObjectiveText[collectNo].gameObject.SetActive(false);
                gameManager.objectivesDisplay.CollectObjectiveTick[collectNo].gameObject.SetActive(true);
                AudioManager.PlayCSForm();
            }
        });

        LeanTween.delayedCall(2f, () =>
        {
            if (collectEffect != null)
            {
                collectEffect.GetComponent<RectTransform>().SetParent(instance.gameObject.transform);
                collectEffect.transform.localPosition = Vector3.zero;
                collectEffect.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Maps a cube colour index from 0 to 7 to the tint used for particles and score text; any
    /// other value falls back to pure red.
    /// </summary>
    static Color GetEffectColor(int cubeType)
    {
        switch (cubeType)
        {
            case 0: return new Color(1f, 0.5f, 0.5f, 1);
            case 1: return new Color(1f, 1f, 0f, 1);
            case 2: return new Color(0.44f, 1f, 1f, 1);
            case 3: return new Color(1f, 0.44f, 0.91f, 1);
            case 4: return new Color(0.2f, 0.54f, 1f, 1);
            case 5: return new Color(1f, 0.9f, 0f, 1);
            case 6: return new Color(1f, 0.47f, 0f, 1);
            case 7: return new Color(0.1f, 1f, 0f, 1);
        }

        return new Color(1f, 0f, 0f, 1);
    }
    /// <summary>
    /// Plays a one-off bomb explosion under ParentOBJ, created fresh rather than taken from the
    /// pool. It is stopped, given one particle right away, and then played together with its
    /// children. It is not stored in effectPools, so neither unload method destroys it.
    /// </summary>
    public static void playPEBoosterUnlock(GameObject ParentOBJ)
    {
        GameObject effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/Bomb/BombExplosion");
        GameObject effectObject = Instantiate(effectPrefab, Vector3.zero, Quaternion.identity);
        effectObject.transform.SetParent(ParentOBJ.transform, true);
        
        // SetParent kept the world spawn at the origin, so the local position is zeroed to put the
        // effect exactly on the parent.
        effectObject.transform.localPosition = Vector3.zero;
        
        ParticleSystem effect = effectObject.GetComponent<ParticleSystem>();
        effect.Stop();
        effect.Emit(1);
        effect.Play(true);
    }
}
