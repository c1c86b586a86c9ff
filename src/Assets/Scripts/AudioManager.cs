/*
 * Plays every sound effect and both music tracks for the game through one persistent component
 * whose static methods any script can call without holding a reference. On the first instance's
 * Start, LoadAudioSources finds named scene objects by name, caches their AudioSource components
 * in static fields, and loads clip tables from Resources. The play methods then pick or set a clip
 * on one of those cached sources and start it. The music methods fade tracks with LeanTween.
 * Muting works in two ways that must be kept in step: the mute flag on each source, and the
 * "MuteSFXSetting"/"MuteMusicSetting" PlayerPrefs keys that many play methods read before playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    //==============
    //==============
    //==============
    //Audio Sources
    public AudioSource audio_resuse1;


    //================
    //================
    //================
    //Audio Clips
    private static AudioClip[] matchExplosionSound = new AudioClip[9];
    /// <summary>
    /// Clip tables are static and filled only by LoadAudioSources, so they stay loaded across scene
    /// loads. Each size matches the number of entries the loader writes, and the indices the play
    /// methods use depend on that load order.
    /// </summary>
    private static AudioClip[] elementsFallingDownSound = new AudioClip[8];  
    private static AudioClip[] colorSwapExplosionSound = new AudioClip[3];
    private static AudioClip[] magicBallExplosionSound = new AudioClip[3];
    private static AudioClip[] voClips = new AudioClip[6];
    private static AudioClip[] bossLaughClips = new AudioClip[3];
    private static AudioClip[] zipsackAnimClips = new AudioClip[12];
    private static AudioClip[] bossAnimClips = new AudioClip[5];

    private static int sadIndex = 0;

    /// <summary>
    /// Both flags start true and are changed only by changeSFXStatus, ToggleAllSFX,
    /// ChangeMusicStatus and ToggleAllMusic. Nothing in this class reads the saved PlayerPrefs
    /// values back into them.
    /// </summary>
    public static bool sfxIsOn = true;
    public static bool musicIsOn = true;

    public AudioClip clip_reclaimGift;
    public AudioClip clip_bossall;
    public AudioClip clip_bossconcrete;
    public AudioClip clip_bosshole;
    public AudioClip clip_bosslock;
    public AudioClip clip_bossstitch;

    public AudioClip clip_bosslaugh1;
    public AudioClip clip_bosslaugh2;
    public AudioClip clip_bosslaugh3;

    public AudioClip clip_sad1;
    public AudioClip clip_sad2;
    public AudioClip clip_sad3;

    public AudioClip clip_sad4;
    public AudioClip clip_sad5;
    public AudioClip clip_sad6;
    /// <summary>
    /// The cached sources below are set once, in LoadAudioSources. Every static play method calls a
    /// member on its source before any null check. A call made before the first manager's Start has
    /// run therefore throws a NullReferenceException instead of doing nothing.
    /// </summary>
    private static AudioSource menuBg;
    private static AudioSource inGameBg;
    private static AudioSource matchExplosion;
    private static AudioSource elementsFallingDown;
    private static AudioSource vo;
    private static AudioSource bossLaugh;


    private static AudioSource bossAnimationSound;
    private static AudioSource zipsackAnimationSound;
    private static AudioSource cloudSwoosh;
    private static AudioSource cannotShootSound;


    private static AudioSource bombForm;
    private static AudioSource bombExplosion;
    private static AudioSource stripeForm; 
    private static AudioSource stripeExplosion;
    private static AudioSource colorSwapForm;
    private static AudioSource colorSwapExplosion;
    private static AudioSource magicButtonForm;
    private static AudioSource magicButtonExplosion;
    private static AudioSource columnLock;
    private static AudioSource columnUnlock;
    private static AudioSource zoomIn;
    private static AudioSource zoomOut;
    private static AudioSource rotation;
    private static AudioSource shoot;
    private static AudioSource pickBooster;
    private static AudioSource swapBooster;
    private static AudioSource changeButtonBooster;
    private static AudioSource shufflerBooster;
    private static AudioSource uiClick1;
    private static AudioSource uiClick2;
    private static AudioSource uiClick3;
    private static AudioSource uiSweep;
    private static AudioSource objectiveUp;
    private static AudioSource objectiveDown;
    private static AudioSource transition;
    private static AudioSource settingsButtonUp;
    private static AudioSource settingsButtonDown;
    private static AudioSource victory;
    private static AudioSource defeat;
	private static AudioSource changePop;
	private static AudioSource logoTring;
	private static AudioSource bedRemoved;
	private static AudioSource bedCollected;
    private static AudioSource freeGift;
    private static AudioClip[] voSound;
    /// <summary>
    /// This is the single surviving manager. It is set by the first Start that runs and is used
    /// afterwards to reject duplicates.
    /// </summary>
    private static AudioManager instance;

    // Use this for initialization
    public void Start()
    {
        //Disable cache 
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // A manager placed in a later scene finds instance already set and destroys its own
        // GameObject before loading anything. The static references therefore keep pointing at the
        // first scene's audio objects.
        if (instance) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        // Passing the component keeps its whole GameObject hierarchy alive across scene loads,
        // which keeps the cached AudioSources valid.
        DontDestroyOnLoad(instance);

        //Load Audio Sources
        LoadAudioSources();
    }

    /// <summary>
    /// Loads the audio sources.
    /// </summary>
    void LoadAudioSources()
    {
        // GameObject.Find only sees active objects and returns null when no object has the name.
        // The GetComponent call on that null then throws, and every assignment after it is
        // skipped. All named objects must therefore exist and be active when this runs.
        menuBg = GameObject.Find("MenuBG").GetComponent<AudioSource>();
        inGameBg = GameObject.Find("InGameBG").GetComponent<AudioSource>();
        matchExplosion = GameObject.Find("MatchExp").GetComponent<AudioSource>();
        elementsFallingDown = GameObject.Find("EFD").GetComponent<AudioSource>();
        vo = GameObject.Find("VO").GetComponent<AudioSource>();
        bossLaugh = GameObject.Find("BossLaugh").GetComponent<AudioSource>();

        //Loading explosion sounds here
        for (int i = 0; i < 9; i++)
        {
            // The path is built from a one-based number behind a fixed "0". For example, i = 0
            // gives "explosion_01" and i = 8 gives "explosion_09". Resources.Load returns null for
            // a missing path, and that null would only surface when PlayMatchExplosion plays it.
            matchExplosionSound[i] = Resources.Load<AudioClip>("Sounds/SFX/MatchExplosion/explosion_0" + (i + 1));
        }

        //Loading elements falling sound here
        for (int i = 0; i < 8; i++)
        {
            // Loads clips "elements_falling_down_01" through "_08" from the MatchExplosion folder.
            // This matches the Random.Range(0, 8) pick in PlayElementsFallingDown.
            elementsFallingDownSound[i] = Resources.Load<AudioClip>("Sounds/SFX/MatchExplosion/elements_falling_down_0" + (i + 1));            
        }

        // The index order small, mid, mega is the soundNo that PlayCSExplosion expects (0, 1 or
        // 2). The magic-ball table below uses the same order.
        colorSwapExplosionSound[0] = Resources.Load<AudioClip>("Sounds/SFX/Explosion/CSExplosionSmall");
        colorSwapExplosionSound[1] = Resources.Load<AudioClip>("Sounds/SFX/Explosion/CSExplosionMid");
        colorSwapExplosionSound[2] = Resources.Load<AudioClip>("Sounds/SFX/Explosion/CSExplosionMega");

        magicBallExplosionSound[0] = Resources.Load<AudioClip>("Sounds/SFX/Explosion/MBSmall");
        magicBallExplosionSound[1] = Resources.Load<AudioClip>("Sounds/SFX/Explosion/MBMid");
        magicBallExplosionSound[2] = Resources.Load<AudioClip>("Sounds/SFX/Explosion/MBMega");

        //Load VO sounds here
        voClips[0] = Resources.Load<AudioClip>("Sounds/VOs/Nice");
        // The voice clips fill slots in a fixed order, and PlayVOSound's effectNo indexes straight
        // into this order.
        voClips[1] = Resources.Load<AudioClip>("Sounds/VOs/WooHoo");
        voClips[2] = Resources.Load<AudioClip>("Sounds/VOs/Awesome");
        voClips[3] = Resources.Load<AudioClip>("Sounds/VOs/Fantastic");
        voClips[4] = Resources.Load<AudioClip>("Sounds/VOs/Phenomenal");

        //Load Boss Laugh Sounds here
        bossLaughClips[0] = Resources.Load<AudioClip>("Sounds/evil_boss_laughter_01");
        bossLaughClips[1] = Resources.Load<AudioClip>("Sounds/evil_boss_laughter_02");
        bossLaughClips[2] = Resources.Load<AudioClip>("Sounds/evil_boss_laughter_03");




        // The effect sources below are mostly single-clip sources that are started as they are.
        // Their clips are set on the scene objects, not here.
        bombForm = GameObject.Find("BombForm").GetComponent<AudioSource>();
        bombExplosion = GameObject.Find("BombExplosion").GetComponent<AudioSource>();
        bedRemoved = GameObject.Find("BEDRemoved").GetComponent<AudioSource>();
        bedCollected = GameObject.Find("BEDCollected").GetComponent<AudioSource>();
        stripeForm = GameObject.Find("StripeForm").GetComponent<AudioSource>();
        stripeExplosion = GameObject.Find("StripeExplosion").GetComponent<AudioSource>();
        colorSwapForm = GameObject.Find("CSForm").GetComponent<AudioSource>();
        colorSwapExplosion = GameObject.Find("CSExplosion").GetComponent<AudioSource>();
        magicButtonForm = GameObject.Find("MBForm").GetComponent<AudioSource>();
        magicButtonExplosion = GameObject.Find("MBExplosion").GetComponent<AudioSource>();
        columnLock = GameObject.Find("ColumnLock").GetComponent<AudioSource>();
        columnUnlock = GameObject.Find("ColumnUnlock").GetComponent<AudioSource>();
        zoomIn = GameObject.Find("ZoomIn").GetComponent<AudioSource>();
        zoomOut = GameObject.Find("ZoomOut").GetComponent<AudioSource>();
        rotation = GameObject.Find("Rotate").GetComponent<AudioSource>();
        shoot = GameObject.Find("Shoot").GetComponent<AudioSource>();
        uiClick1 = GameObject.Find("UIClick1").GetComponent<AudioSource>();
        uiClick2 = GameObject.Find("UIClick2").GetComponent<AudioSource>();
        uiClick3 = GameObject.Find("UIClick3").GetComponent<AudioSource>();
        uiSweep = GameObject.Find("UISweep").GetComponent<AudioSource>();
        pickBooster = GameObject.Find("Pick").GetComponent<AudioSource>();
        swapBooster = GameObject.Find("Swap").GetComponent<AudioSource>();
        changeButtonBooster = GameObject.Find("Change").GetComponent<AudioSource>();
        shufflerBooster = GameObject.Find("Shuffler").GetComponent<AudioSource>();
        objectiveUp = GameObject.Find("ObjectiveUp").GetComponent<AudioSource>();
        objectiveDown = GameObject.Find("ObjectiveDown").GetComponent<AudioSource>();
        settingsButtonUp = GameObject.Find("SettingsUp").GetComponent<AudioSource>();
        settingsButtonDown = GameObject.Find("SettingsDown").GetComponent<AudioSource>();
        transition = GameObject.Find("Transition").GetComponent<AudioSource>();
        victory = GameObject.Find("Victory").GetComponent<AudioSource>();
        defeat = GameObject.Find("Defeat").GetComponent<AudioSource>();
        changePop = GameObject.Find("ChangePop").GetComponent<AudioSource>();
        logoTring = GameObject.Find("LogoTring").GetComponent<AudioSource>();
		zipsackAnimationSound = GameObject.Find("ZipsackAnimSound").GetComponent<AudioSource>();
        cloudSwoosh = GameObject.Find("CloudSwoosh").GetComponent<AudioSource>();
        freeGift = GameObject.Find("freeGift").GetComponent<AudioSource>();
        cannotShootSound = GameObject.Find("cannotShootSound").GetComponent<AudioSource>();

        // Slot order matters to the callers: slots 0–2 are the random pool for PlayZippyHappy, and
        // slot 5 is the clip for PlayZippySleep.
        zipsackAnimClips[0] = Resources.Load<AudioClip>("Sounds/AnimationSounds/zip_cheer");
        zipsackAnimClips[1] = Resources.Load<AudioClip>("Sounds/AnimationSounds/zip_dance");
        zipsackAnimClips[2] = Resources.Load<AudioClip>("Sounds/AnimationSounds/zip_dance2");
        zipsackAnimClips[3] = Resources.Load<AudioClip>("Sounds/AnimationSounds/zip_cry");
        zipsackAnimClips[4] = Resources.Load<AudioClip>("Sounds/AnimationSounds/zip_cry2");
        zipsackAnimClips[5] = Resources.Load<AudioClip>("Sounds/AnimationSounds/zip_sleep");
        zipsackAnimClips[6] = Resources.Load<AudioClip>("Sounds/AnimationSounds/sad_zipsack_01");
        zipsackAnimClips[7] = Resources.Load<AudioClip>("Sounds/AnimationSounds/sad_zipsack_02");
        zipsackAnimClips[8] = Resources.Load<AudioClip>("Sounds/AnimationSounds/sad_zipsack_03");
        zipsackAnimClips[9] = Resources.Load<AudioClip>("Sounds/AnimationSounds/sad_zipsack_04");
        zipsackAnimClips[10] = Resources.Load<AudioClip>("Sounds/AnimationSounds/sad_zipsack_05");
        zipsackAnimClips[11] = Resources.Load<AudioClip>("Sounds/AnimationSounds/sad_zipsack_06");


        // Slot 0 is used only by PlayEvilBlockHeadMagic. Slots 1–4 form the random pool for
        // PlayEvilBlockHeadHappy.
        bossAnimationSound = GameObject.Find("BossAnimationSound").GetComponent<AudioSource>();
        bossAnimClips[0] = Resources.Load<AudioClip>("Sounds/AnimationSounds/boss_casts");
        bossAnimClips[1] = Resources.Load<AudioClip>("Sounds/AnimationSounds/boss_entry");
        bossAnimClips[2] = Resources.Load<AudioClip>("Sounds/AnimationSounds/boss_laugh");
        bossAnimClips[3] = Resources.Load<AudioClip>("Sounds/AnimationSounds/boss_laugh1");
        bossAnimClips[4] = Resources.Load<AudioClip>("Sounds/AnimationSounds/boss_laugh2");




    }



    /// <summary>
    /// Plays the menu BG music.
    /// </summary>
    public static void PlayMenuBGMusic()
    {
        // This does nothing if the menu source was never found.
        if (menuBg)
        {
            // Starts a 0.6 s fade-out of the in-game track, then starts the menu track at once, so
            // the two overlap briefly.
            StopInGameBGMusic();
            menuBg.Play();
        }
    }

    public static void PauseMenuBGMusic()
    {
        if (menuBg.GetComponent<AudioSource>())
        {
            menuBg.Pause();
        }
    }

    public static void StopMenuBGMusic()
    {
        if (menuBg.GetComponent<AudioSource>())
        {
            // Tweens a value from 1 to 0 over 0.6 s and writes each step into the volume. The fade
            // runs on LeanTween's update, so this method returns before the music has stopped.
            LeanTween.value(menuBg.gameObject, 1, 0, 0.6f).setOnUpdate((float newVal) =>
            {
                menuBg.volume = newVal;

            }).setOnComplete(() =>
            {
                menuBg.Stop();
                // Restores full volume after stopping. Without this, the next Play would start
                // silent, because the fade leaves volume at 0.
                menuBg.volume = 1;
            });

        }
    }

    /// <summary>
    /// Plays the in game BG music.
    /// </summary>
    public static void PlayInGameBGMusic()
    {
        if (menuBg.GetComponent<AudioSource>())
        {
			StopMenuBGMusic ();
            // Cancels any tween still running on the in-game music object. This includes a pending
            // fade from StopInGameBGMusic, whose completion would otherwise stop the track just
            // started, and the pitch rise from PlayVictory.
            LeanTween.cancel(inGameBg.gameObject);
            // Resets volume and pitch because a cancelled fade or victory tween can leave them
            // part way. For example, pitch can be left near 1.6 after PlayVictory.
            inGameBg.volume = 1;
            inGameBg.pitch = 1;
            inGameBg.Play();
        }
    }

    /// <summary>
    /// Pauses the in game BGM.
    /// </summary>
    public static void PauseInGameBGMusic()
    {
        if (menuBg.GetComponent<AudioSource>())
        {
            inGameBg.Pause();
        }
    }

    public static void StopInGameBGMusic()
    {
        // Runs the same 0.6 s fade-then-stop as StopMenuBGMusic. The callers are PlayMenuBGMusic
        // and PlayDefeat.
        LeanTween.value(inGameBg.gameObject, 1, 0, 0.6f).setOnUpdate((float newVal) =>
        {
            inGameBg.volume = newVal;

        }).setOnComplete(() =>
        {
            inGameBg.Stop();
            inGameBg.volume = 1;
        });


    }

    /// <summary>
    /// Plays the match explosion.
    /// </summary>
    public static void PlayMatchExplosion(int soundNo)
    {
        if (matchExplosion.GetComponent<AudioSource>())
        {
            // Clamps the index into the 9-slot table. For example, 12 becomes 8 and -3 becomes 0,
            // so a long match chain reuses the last clip instead of throwing.
            if (soundNo < 0) {
                soundNo = 0;
            } else if (soundNo > 8) {
                soundNo = 8;
            }
            matchExplosion.clip = matchExplosionSound[soundNo];
            matchExplosion.Play();
        }
    }

    /// <summary>
    /// Plays the elements falling down.
    /// </summary>
    public static void PlayElementsFallingDown()
    {
        if (matchExplosion.GetComponent<AudioSource>())
        {
            // The integer Random.Range excludes its upper bound, so this picks indices 0–7, which
            // covers all eight loaded clips.
            int index = Random.Range(0, 8);
            elementsFallingDown.clip = elementsFallingDownSound[index];
            elementsFallingDown.Play();
        }
    }

    /// <summary>
    /// Plays the bomb form.
    /// </summary>
    public static void PlayBombForm()
    {
        if (bombForm.GetComponent<AudioSource>())
        {
            bombForm.Play();
        }
    }

    /// <summary>
    /// Stops any current clip first, so the clip swap and volume change take effect on a fresh play
    /// instead of altering a sound already running.
    /// </summary>
    public static void PlayZippyHappy() {
        if (zipsackAnimationSound.GetComponent<AudioSource>()) {
            zipsackAnimationSound.Stop();
            // The clips sharing this source each set their own volume before playing, because the
            // source's volume persists between calls.
            zipsackAnimationSound.volume = 0.3f;
            // Random.Range(0, 3) picks slot 0, 1 or 2 of the zipsack table.
            zipsackAnimationSound.clip = zipsackAnimClips[Random.Range(0, 3)];
            zipsackAnimationSound.Play();
        }
    }

    public static void PlayZippySad() {
    }

    /// <summary>
    /// Uses the same stop, set volume, set clip, play sequence as PlayZippyHappy, with the fixed
    /// slot 5 at a louder 0.8.
    /// </summary>
    public static void PlayZippySleep() {
        if (zipsackAnimationSound.GetComponent<AudioSource>())
        {
            zipsackAnimationSound.Stop();
            zipsackAnimationSound.volume = 0.8f;
            zipsackAnimationSound.clip = zipsackAnimClips[5];
            zipsackAnimationSound.Play();
        }
    }

    /// <summary>
    /// Leaves the shared source at 0.6 after stopping. Any later play through this class sets its
    /// own volume anyway.
    /// </summary>
    public static void StopZippySound()
    {
        if (zipsackAnimationSound.GetComponent<AudioSource>())
        {
            zipsackAnimationSound.Stop();
            zipsackAnimationSound.volume = 0.6f;
        }
    }

    public static void PlayEvilBlockHeadHappy() {
        if (bossAnimationSound.GetComponent<AudioSource>()) 
        {
            bossAnimationSound.Stop();
            bossAnimationSound.volume = 0.6f;
            // The upper bound is exclusive, so this picks slots 1–4 and never slot 0, which is
            // kept for PlayEvilBlockHeadMagic.
            bossAnimationSound.clip = bossAnimClips[Random.Range(1, 5)];
            bossAnimationSound.Play();
        }
    }

    public static void PlayEvilBlockHeadMagic()
    {
        if (bossAnimationSound.GetComponent<AudioSource>()) 
        {
            bossAnimationSound.Stop();
            bossAnimationSound.volume = 0.6f;
            bossAnimationSound.clip = bossAnimClips[0];
            bossAnimationSound.Play();
        }
    }

    public static void playCannotShootSound() {
        if (cannotShootSound.GetComponent<AudioSource>()) 
        {
			// The saved preference reads 0 when the key has never been written, so this sound
			// plays by default. It also plays when SFX are switched on.
			if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {
				cannotShootSound.Stop ();
				cannotShootSound.volume = 0.6f;
				cannotShootSound.Play ();
			}
        }
    }

    /// <summary>
    /// The guard checks the zipsack source, while the sound played is cloudSwoosh.
    /// </summary>
    public static void PlayCloudSwoosh() {
        if (zipsackAnimationSound.GetComponent<AudioSource>()) 
        {
            cloudSwoosh.Play();   
        }
    }

    /// <summary>
    /// Plays the bomb explosion.
    /// </summary>
    public static void PlayBombExplosion()
    {
        if (bombExplosion.GetComponent<AudioSource>())
        {
            bombExplosion.Play();
        }
    }

    /// <summary>
    /// Plays the BED removed.
    /// </summary>
    public static void PlayBEDRemoved()
    {
        if (bedRemoved.GetComponent<AudioSource>())
        {
            // Stops a clip that is still running first, so each call starts the clip again from
            // its beginning.
            if (bedRemoved.isPlaying) {
                bedRemoved.Stop();
            }
            bedRemoved.Play();
        }
    }

    /// <summary>
    /// Plays the BED collected.
    /// </summary>
    public static void PlayBEDCollected()
    {
        if (bedCollected.GetComponent<AudioSource>())
        {
            if (bedCollected.isPlaying)
            {
                bedCollected.Stop();
            }
            Debug.Log("Playing BED Collected!");
            bedCollected.Play();
        }
    }

    public static void PlayGiftSFX()
    {
        // Besides the guard, this source is silenced only by the saved preference, because the
        // mute loops in changeSFXStatus and ToggleAllSFX do not touch it.
        if (freeGift.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0) {
            freeGift.Play();
        }
    }

    /// <summary>
    /// Plays the stripe form.
    /// </summary>
    public static void PlayStripeForm()
    {
        if (stripeForm.GetComponent<AudioSource>())
        {
            stripeForm.Play();
        }
    }

    /// <summary>
    /// Plays the stripe explosion.
    /// </summary>
    public static void PlayStripeExplosion()
    {
        if (stripeExplosion.GetComponent<AudioSource>())
        {
            stripeExplosion.Play();
        }
    }

    /// <summary>
    /// Plays the CS form.
    /// </summary>
    public static void PlayCSForm()
    {
        if (colorSwapForm.GetComponent<AudioSource>())
        {
            colorSwapForm.Play();
        }
    }

    /// <summary>
    /// Plays the CS explosion.
    /// </summary>
    public static void PlayCSExplosion(int soundNo)
    {
        if (colorSwapExplosion.GetComponent<AudioSource>())
        {
            // The index is not clamped here. soundNo must be 0, 1 or 2, or the array lookup throws
            // IndexOutOfRangeException.
            colorSwapExplosion.clip = colorSwapExplosionSound[soundNo];
            colorSwapExplosion.Play();
        }
    }

    /// <summary>
    /// Plays the MB form.
    /// </summary>
    public static void PlayMBForm()
    {
        if (magicButtonForm.GetComponent<AudioSource>())
        {
            magicButtonForm.Play();
        }
    }

    /// <summary>
    /// Plays the MB explosion.
    /// </summary>
    public static void PlayMBExplosion(int soundNo)
    {
        if (magicButtonExplosion.GetComponent<AudioSource>())
        {
            // Like PlayCSExplosion, this expects soundNo 0–2 with no clamping.
            magicButtonExplosion.clip = magicBallExplosionSound[soundNo];
            magicButtonExplosion.Play();
        }
    }

    /// <summary>
    /// Plays the column lock.
    /// </summary>
    public static void PlayColumnLock()
    {
        if (columnLock.GetComponent<AudioSource>())
        {
            columnLock.Play();
        }
    }

    /// <summary>
    /// Plays the column unlock.
    /// </summary>
    public static void PlayColumnUnlock()
    {
        if (columnUnlock.GetComponent<AudioSource>())
        {
            columnUnlock.Play();
        }
    }

    public static void PlayZoomIn()
    {
        if (zoomIn.GetComponent<AudioSource>())
        {
            zoomIn.Play();
        }
    }

    public static void PlayZoomOut()
    {
        if (zoomOut.GetComponent<AudioSource>())
        {
            zoomOut.Play();
        }
    }

    /// <summary>
    /// Plays the victory.
    /// </summary>
    public static void PlayVictory()
    {
        if (victory.GetComponent<AudioSource>())
        {
            // Raises the in-game music pitch from 1 to 1.6 over one second while the victory sound
            // plays. Nothing here resets the pitch; PlayInGameBGMusic does that on the next start.
            LeanTween.value(inGameBg.gameObject, 1, 1.6f, 1).setOnUpdate((float newVal) =>
            {
                inGameBg.pitch = newVal;
                
            });
            victory.Play();
        }
    }

    /// <summary>
    /// Plays the defeat.
    /// </summary>
    public static void PlayDefeat()
    {
        if (defeat.GetComponent<AudioSource>())
        {
            // Fades the in-game track out over 0.6 s while the defeat sound starts at full volume.
            StopInGameBGMusic();
            defeat.Play();
        }
    }

    public static void PlayStarAchievement()
    {
        // Reuses the bomb explosion source, so its guard and mute state apply here.
        PlayBombExplosion();
    }

    public static void PlayRotation()
    {
		// This is one of the methods that also honour the saved SFX preference. A 0, or a key that
		// was never written, lets the sound play.
		if (rotation.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            rotation.Play();
        }
    }

    public static void PlayChangeButton()
    {
        // This shares its source with PlayChangeBooster, which adds the preference check; this
        // call relies only on the source's mute flag.
        if (changeButtonBooster.GetComponent<AudioSource>())
        {
            changeButtonBooster.Play();
        }
    }

    public static void PlayChangePop()
    {
        if (changePop.GetComponent<AudioSource>())
        {
            changePop.Play();
        }
    }

    public static void PlayShoot()
    {
        if (shoot.GetComponent<AudioSource>())
        {
            shoot.Play();
        }
    }

    /// <summary>
    /// The UI click, sweep, booster, objective, settings and transition methods below all require
    /// the saved SFX preference to be 0, in addition to the source's own mute flag.
    /// </summary>
    public static void PlayUIClick1()
    {
		if (uiClick1.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            uiClick1.Play();
        }
    }

	public static void PlayUIClick2()
	{
		if (uiClick2.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
		{
			uiClick2.Play();
		}
	}

	public static void PlayUIClick3()
	{
		if (uiClick3.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            uiClick3.Play();
        }
    }

    public static void PlayUISweep()
    {
		if (uiSweep.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            uiSweep.Play();
        }
    }

    public static void PlayPickBooster()
    {
		if (pickBooster.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            pickBooster.Play();
        }
    }

    public static void PlaySwapBooster()
    {
		if (swapBooster.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            swapBooster.Play();
        }
    }

    public static void PlayChangeBooster()
    {
		if (changeButtonBooster.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            changeButtonBooster.Play();
        }
    }

    public static void PlayShufflerBooster()
    {
		if (shufflerBooster.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            shufflerBooster.Play();
        }
    }

    public static void PlayObjectiveUp()
    {
		if (objectiveUp.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            objectiveUp.Play();
        }
    }

    public static void PlayObjectiveDown()
    {
		if (objectiveDown.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            objectiveDown.Play();
        }
    }

    public static void PlaySettingsUp()
    {
		if (settingsButtonUp.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            settingsButtonUp.Play();
        }
    }

    public static void PlaySettingsDown()
    {
		if (settingsButtonDown.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            settingsButtonDown.Play();
        }
    }

    public static void PlayTransition()
    {
        if (transition.GetComponent<AudioSource>() && PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            transition.Play();
        }
    }

    public static void PlayVOSound(int effectNo)
    {
        if (vo.GetComponent<AudioSource>())
        {
            // GetComponentsInChildren includes VO's own source, so index 1 is a second source
            // below it. The VO hierarchy must hold at least two sources, and effectNo must index a
            // loaded slot of voClips.
            vo.GetComponentsInChildren<AudioSource>()[1].clip = voClips[effectNo];
            // Starts VO's own source together with the child source that carries the chosen voice
            // clip.
            vo.Play();
            vo.GetComponentsInChildren<AudioSource>()[1].Play();
        }
    }

    public static void PlayBossLaugh()
    {
        if (bossLaugh.GetComponent<AudioSource>())
        {
            bossLaugh.Stop();
            // Stops the current laugh first, then picks one of three clips at random
            // (Random.Range(0, 3) gives 0–2).
            bossLaugh.clip = bossLaughClips[Random.Range(0, 3)];
            bossLaugh.Play();
        }
    }

    public static void PlayLogoTring() {
        if (logoTring.GetComponent<AudioSource>()) {
            // Stopping before Play restarts the chime from the start on repeated calls.
            logoTring.Stop();
            logoTring.Play();
        }
    }




    /// <summary>
    /// Mute/unmute the SFX.
    /// </summary>
    public static void changeSFXStatus(bool status)
    {
        // Saves the inverse as an integer, so 0 means sound on and 1 means muted. That is the
        // convention every "== 0" check in this class reads.
        sfxIsOn = status;


        if (status){
            PlayerPrefs.SetInt("MuteSFXSetting", 0);
        } else {
            PlayerPrefs.SetInt("MuteSFXSetting", 1);
        }


        // Status is flipped so the same variable can be written straight into each source's mute
        // flag: true now means muted.
        status = !status;


        matchExplosion.mute = status;
        elementsFallingDown.mute = status;
        vo.mute = status;
        // Mutes both the VO source and its second source, because PlayVOSound plays them together.
        vo.GetComponentsInChildren<AudioSource>()[1].mute = status;

        // Music sources are left to ChangeMusicStatus. freeGift and uiSweep are not in this list,
        // so only their PlayerPrefs check silences them.
        cannotShootSound.mute = status;
        bossAnimationSound.mute = status;
        zipsackAnimationSound.mute = status;
        bombForm.mute = status;
        bombExplosion.mute = status;
        bedRemoved.mute = status;
        bedCollected.mute = status;
        stripeForm.mute = status;
        stripeExplosion.mute = status;
        colorSwapForm.mute = status;
        colorSwapExplosion.mute = status;
        magicButtonForm.mute = status;
        magicButtonExplosion.mute = status;
        columnLock.mute = status;
        columnUnlock.mute = status;
        zoomIn.mute = status;
        zoomOut.mute = status;
        rotation.mute = status;
        shoot.mute = status;
        pickBooster.mute = status;
        swapBooster.mute = status;
        changeButtonBooster.mute = status;
        shufflerBooster.mute = status;
        uiClick1.mute = status;
        uiClick2.mute = status;
        uiClick3.mute = status;
        objectiveUp.mute = status;
        objectiveDown.mute = status;
        settingsButtonUp.mute = status;
        settingsButtonDown.mute = status;
        victory.mute = status;
        defeat.mute = status;
        changePop.mute = status;
        logoTring.mute = status;
        cloudSwoosh.mute = status;
    }

	public static void ToggleAllSFX() {
		// Flips the in-memory flag and writes the inverse into each source's mute flag. The list
		// of sources is the same as in changeSFXStatus.
		sfxIsOn = !sfxIsOn;
		matchExplosion.mute = !sfxIsOn;
		elementsFallingDown.mute = !sfxIsOn;
		vo.mute = !sfxIsOn;
		vo.GetComponentsInChildren<AudioSource>()[1].mute = !sfxIsOn;

        cannotShootSound.mute = !sfxIsOn;
        bossAnimationSound.mute = !sfxIsOn;
        zipsackAnimationSound.mute = !sfxIsOn;
		bombForm.mute = !sfxIsOn;
		bombExplosion.mute = !sfxIsOn;
		bedRemoved.mute = !sfxIsOn;
		bedCollected.mute = !sfxIsOn;
		stripeForm.mute = !sfxIsOn;
		stripeExplosion.mute = !sfxIsOn;
		colorSwapForm.mute = !sfxIsOn;
		colorSwapExplosion.mute = !sfxIsOn;
		magicButtonForm.mute = !sfxIsOn;
		magicButtonExplosion.mute = !sfxIsOn;
		columnLock.mute = !sfxIsOn;
		columnUnlock.mute = !sfxIsOn;
		zoomIn.mute = !sfxIsOn;
		zoomOut.mute = !sfxIsOn;
		rotation.mute = !sfxIsOn;
		shoot.mute = !sfxIsOn;
		pickBooster.mute = !sfxIsOn;
		swapBooster.mute = !sfxIsOn;
		changeButtonBooster.mute = !sfxIsOn;
		shufflerBooster.mute = !sfxIsOn;
		uiClick1.mute = !sfxIsOn;
		uiClick2.mute = !sfxIsOn;
		uiClick3.mute = !sfxIsOn;
		objectiveUp.mute = !sfxIsOn;
		objectiveDown.mute = !sfxIsOn;
		settingsButtonUp.mute = !sfxIsOn;
		settingsButtonDown.mute = !sfxIsOn;
		victory.mute = !sfxIsOn;
		defeat.mute = !sfxIsOn;
		changePop.mute = !sfxIsOn;
		logoTring.mute = !sfxIsOn;
        cloudSwoosh.mute = !sfxIsOn;

		// Flips the saved preference from its own stored value, not from sfxIsOn. For example, if
		// the flag is true but the key reads 1, both end up inverted and still disagree, so they
		// match afterwards only if they matched before.
		if (PlayerPrefs.GetInt("MuteSFXSetting") == 0) {
			PlayerPrefs.SetInt ("MuteSFXSetting", 1);
		} else {
			PlayerPrefs.SetInt ("MuteSFXSetting", 0);
		}
	}

    /// <summary>
    /// Mute/unmute the music.
    /// </summary>
    public static void ChangeMusicStatus(bool status)
    {
        // Follows the same scheme as changeSFXStatus: 0 is saved for on and 1 for off, then status
        // is flipped to serve as the mute value for both music sources.
        musicIsOn = status;
        if (status)
        {
            PlayerPrefs.SetInt("MuteMusicSetting", 0);
        }
        else
        {
            PlayerPrefs.SetInt("MuteMusicSetting", 1);
        }

        // Muting keeps the tracks playing silently, so unmuting resumes them at their current
        // position instead of restarting.
        status = !status;
        menuBg.mute = status;
        inGameBg.mute = status;
    }

    public static void ToggleAllMusic() {
        // As in ToggleAllSFX, the flag and the saved key are each flipped from their own current
        // value.
        musicIsOn = !musicIsOn;
        menuBg.mute = !musicIsOn;
        inGameBg.mute = !musicIsOn;
        if (PlayerPrefs.GetInt("MuteMusicSetting") == 0)
        {
            PlayerPrefs.SetInt("MuteMusicSetting", 1);
        }
        else
        {
            PlayerPrefs.SetInt("MuteMusicSetting", 0);
        }
    }


    //======================Temporal
    //===4.0 Boss' sound effect==========
    public void playReclaimGiftSound(){

        // These instance methods need a reference to the manager object, not just the class. They
        // all play through the single audio_resuse1 source, so starting one replaces the clip and
        // cuts off any sound still playing there. Each plays only while the saved SFX preference
        // is 0.
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {

            audio_resuse1.clip = clip_reclaimGift;
            audio_resuse1.Play ();
        }

    }


    public void playPeakingBossConcreteSound(){
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {

            audio_resuse1.clip = clip_bossconcrete;
            audio_resuse1.Play ();

        }

    }

    public void playInAppSound(){
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {
        }
    }

    public void playHeatSound(){
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {
        }
    }

    public void playSillyBossStitchSound(){
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {

            audio_resuse1.clip = clip_bossstitch;
            audio_resuse1.Play ();

        }
    }

    public void playWoodyBossLockSound(){
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {

            audio_resuse1.clip = clip_bosslock;
            audio_resuse1.Play ();

        }
    }

    public void playKingBossSpinSound(){
        if (PlayerPrefs.GetInt ("MuteSFXSetting") == 0) {

            audio_resuse1.clip = clip_bossstitch;
            audio_resuse1.Play ();

        }
    }









}
