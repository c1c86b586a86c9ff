/*
 * Plays a timed intro sequence of image frames, camera moves, sound effects, narration and
 * subtitles. Start waits 0.1 s and then calls playStoryAnim, which schedules every step at once as
 * LeanTween delayed calls at cumulative offsets. Three audio sources share the work: sFxAudioSrc
 * plays effects, voAudioSource plays narration, and the AudioSource on this GameObject is lowered
 * and raised by the BGFade methods around narration. The sequence ends about 43 s in, or earlier
 * through skipStory. Both exits set the PlayedStory preference and then load MenuScene or show the
 * cloud sync text, depending on DataSaver.dataRestored.
 */
using UnityEngine;

public class StoryBoard : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject holdSkip;
    public Canvas storyCanvas;
    /// <summary>
    /// frames needs at least 35 entries because indices 0 to 34 are used, and subtitles needs at
    /// least 9 because indices 0 to 8 are used. A shorter array throws inside the first delayed
    /// callback that reaches past its end.
    /// </summary>
    public RectTransform[] frames;
    public RectTransform[] subtitles;
    public AudioSource sFxAudioSrc;
    public AudioSource voAudioSource;
    float holdTime;
    Vector3 holdPos;

    // Use this for initialization
    void Start()
    {
        holdPos = new Vector3(399f, 215f, 60f);
        holdSkip.transform.position = new Vector3(0, 0, 0);
        // Setting localPosition after position leaves holdSkip at its parent's origin.
        holdSkip.transform.localPosition = new Vector3(0, 0, 0);

        // The image's fill starts empty.
        holdSkip.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
        // Touches also raise mouse input events.
        UnityEngine.Input.simulateMouseWithTouches = true;

        StartScript.FTUE_LOG(Plugin.STORY_START);

        // The sequence starts 0.1 s after Start rather than inside it.
        LeanTween.delayedCall(0.1f, () =>
        {
            playStoryAnim();
        });
    }

    /// <summary>
    /// LeanTween.cancelAll(false) drops every pending tween and delayed call, including the
    /// unplayed story steps and any BGFade tween, so nothing scheduled by playStoryAnim runs after
    /// a skip. The effects and narration sources are then stopped and muted.
    /// </summary>
    public void skipStory()
    {
        holdTime = 0;
        LeanTween.cancelAll(false);
        sFxAudioSrc.Stop();
        sFxAudioSrc.volume = 0;
        voAudioSource.Stop();
        voAudioSource.volume = 0;

        PlayerPrefs.SetInt("PlayedStory", 1);

        // Keeps the effects source's GameObject alive across the coming scene load.
        DontDestroyOnLoad(sFxAudioSrc);

        // When dataRestored is false, no scene is loaded here; the loading object stays visible
        // with its cloud sync text instead.
        if (DataSaver.dataRestored)
        {
            StartScript.getInstance().loadingObj.gameObject.SetActive(true);
            StartScript.FTUE_LOG(Plugin.STORY_SKIP);

            StartScript.loadLevel("MenuScene", null);
        }
        else
        {
            StartScript.getInstance().loadingObj.gameObject.SetActive(true);
            StartScript.getInstance().loadingObj.showCloudSyncText();

        }
    }

    /// <summary>
    /// Each block adds its gap to delayTime before scheduling, so the offsets are cumulative:
    /// narration 1 starts at 1 s, frames[1] at 4 s, frames[2] at 5 s, frames[3] at 8 s, and so on
    /// up to the final callback at 43 s. Changing one gap shifts every later step. The two calls
    /// scheduled at delayTime plus an extra amount leave delayTime unchanged.
    /// </summary>
    void playStoryAnim()
    {
        // The loading overlay is hidden and the story game state is set before any frame appears.
        StartScript.getInstance().loadingObj.disableLoading(null);
        StartScript.getInstance().setGameState(StartScript.gameStates.storyState);

        float delayTime = 0;

        // Make all frames transparent
        foreach (RectTransform frame in frames)
        {
            // A 0.01 s tween to alpha 0 hides every frame almost at once, so each one can later
            // fade in from fully transparent.
            LeanTween.alpha(frame, 0, 0.01f);
        }

        mainCamera.transform.position = new Vector3(304, -117, 10);

        LeanTween.alpha(frames[0], 1, 0.3f);
        // The camera starts at z 10 and drifts to z 0 over 15 s. The 8 s step cancels this move
        // before it finishes.
        LeanTween.move(mainCamera, new Vector3(304, -117, 0), 15).setEase(LeanTweenType.easeInOutQuad);

        sFxAudioSrc.volume = 0.7f;
        sFxAudioSrc.clip = Resources.Load("Sounds/Story/sewingon") as AudioClip;
        sFxAudioSrc.Play();

        delayTime += 1;
        LeanTween.delayedCall(delayTime, () =>
        {
            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/1") as AudioClip;
            LeanTween.textAlpha(subtitles[0], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            voAudioSource.Play();
        });

        delayTime += 3f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[1], 1, 0.3f);
        });

        delayTime += 1;
        LeanTween.delayedCall(delayTime, () =>
        {
            sFxAudioSrc.volume = 0.7f;
            sFxAudioSrc.clip = Resources.Load("Sounds/Story/sewingstop") as AudioClip;
            sFxAudioSrc.Play();
            sFxAudioSrc.loop = false;

            // From here on, each step fades frames[n] in over 0.3 s and deactivates frames[n-2].
            // The frame shown last stays underneath while the new one fades in, and older frames
            // are removed.
            LeanTween.alpha(frames[2], 1, 0.3f);
            frames[0].gameObject.SetActive(false);
        });

        delayTime += 3f;
        LeanTween.delayedCall(delayTime, () =>
        {
            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/2") as AudioClip;

            LeanTween.textAlpha(subtitles[0], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.textAlpha(subtitles[1], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            voAudioSource.Play();

            // Camera tweens are cancelled before each new move so that two move tweens never drive
            // the camera at the same time.
            LeanTween.cancel(mainCamera);
            LeanTween.move(mainCamera, new Vector3(353f, -38.8f, 10), 2).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.alpha(frames[3], 1, 0.3f);
            frames[1].gameObject.SetActive(false);
        });

        delayTime += 1.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[4], 1, 0.3f);
            frames[2].gameObject.SetActive(false);
        });

        delayTime += 0.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            sFxAudioSrc.volume = 1f;
            sFxAudioSrc.clip = Resources.Load("Sounds/Story/drawerclose") as AudioClip;
            sFxAudioSrc.volume = 0.75f;
            sFxAudioSrc.Play();

            LeanTween.alpha(frames[5], 1, 0.3f);
            frames[3].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            // The AudioSource on this GameObject starts playing here, at 10.75 s; the BGFade
            // methods later tween its volume.
            GetComponent<AudioSource>().Play();
            LeanTween.cancel(mainCamera);
            LeanTween.move(mainCamera, new Vector3(506, -39.12f, 10), 1.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.alpha(frames[6], 1, 0.3f);
            frames[4].gameObject.SetActive(false);

            LeanTween.textAlpha(subtitles[1], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.textAlpha(subtitles[2], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        });

        // The effect plays at 12.25 s (10.75 + 1.5) without advancing delayTime, so the next step
        // still falls at 12.75 s.
        LeanTween.delayedCall(delayTime + 1.5f, () =>
        {
            sFxAudioSrc.clip = Resources.Load("Sounds/Story/naughty") as AudioClip;
            sFxAudioSrc.volume = 1f;
            sFxAudioSrc.Play();
        });

        delayTime += 2;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[7], 1, 0.3f);
            frames[5].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[8], 1, 0.3f);
            frames[6].gameObject.SetActive(false);

            LeanTween.textAlpha(subtitles[2], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[9], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/lightsoff") as AudioClip;
            sFxAudioSrc.volume = 1;
            sFxAudioSrc.Play();

            frames[7].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[10], 1, 0.3f);
            frames[8].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[11], 1, 0.3f);
            frames[9].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[12], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/doorcloses") as AudioClip;
            sFxAudioSrc.volume = 1;
            sFxAudioSrc.Play();

            frames[10].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.cancel(mainCamera);
            LeanTween.move(mainCamera, new Vector3(578, -140, 57.8f), 1).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.alpha(frames[13], 1, 0.3f);
            frames[11].gameObject.SetActive(false);
            LeanTween.textAlpha(subtitles[3], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/3") as AudioClip;
            voAudioSource.Play();

            // Lowers the volume of this GameObject's source while narration 3 plays at 17.25 s; it
            // is raised again at the 20.5 s step.
            BGFadeToLowVolume();
        });

        delayTime += 1;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[14], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/sleeping") as AudioClip;
            sFxAudioSrc.volume = 0.5f;
            sFxAudioSrc.Play();

            frames[12].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[15], 1, 0.3f);
            frames[13].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[16], 1, 0.3f);
            frames[14].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[17], 1, 0.3f);
            frames[15].gameObject.SetActive(false);
            BGFadeToHighVolume();
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[18], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/lightsoff") as AudioClip;
            sFxAudioSrc.volume = 1;
            sFxAudioSrc.Play();

            LeanTween.textAlpha(subtitles[3], 0, 0.2f).setEase(LeanTweenType.easeInOutQuad);
            frames[16].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[19], 1, 0.3f);
            frames[17].gameObject.SetActive(false);
        });


        delayTime += 1.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[20], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/nanaexpress") as AudioClip;
            sFxAudioSrc.volume = 0.75f;
            sFxAudioSrc.Play();

            frames[18].gameObject.SetActive(false);
        });

        // This step lands at 25 s and lowers the volume again for narration 5, until the 30 s step
        // raises it.
        delayTime = delayTime + 1.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            BGFadeToLowVolume();

            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/5") as AudioClip;
            voAudioSource.Play();
            LeanTween.textAlpha(subtitles[4], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

            LeanTween.alpha(frames[21], 1, 0.3f);
            frames[19].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[22], 1, 0.3f);
            frames[20].gameObject.SetActive(false);
        });

        delayTime += 1.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/6") as AudioClip;
            voAudioSource.Play();

            LeanTween.textAlpha(subtitles[4], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.textAlpha(subtitles[5], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.alpha(frames[23], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/dooropensuspense") as AudioClip;
            sFxAudioSrc.volume = 0.55f;
            sFxAudioSrc.Play();

            frames[21].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[24], 1, 0.3f);
            frames[22].gameObject.SetActive(false);
        });

        delayTime += 1.25f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[25], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/walktodoor") as AudioClip;
            sFxAudioSrc.volume = 0.55f;
            sFxAudioSrc.Play();

            frames[23].gameObject.SetActive(false);
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            // Cuts the walking effect short before the camera moves.
            sFxAudioSrc.Stop();

            LeanTween.cancel(mainCamera);
            LeanTween.move(mainCamera, new Vector3(639, -237, -2.6f), 1).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.alpha(frames[26], 1, 0.3f);
            BGFadeToHighVolume();
            frames[24].gameObject.SetActive(false);
        });

        // Runs at 31 s (30 + 1), between the 30 s and 32 s steps, without moving delayTime.
        LeanTween.delayedCall(delayTime + 1, () =>
        {
            LeanTween.textAlpha(subtitles[5], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);

            sFxAudioSrc.volume = 0.55f;
            sFxAudioSrc.clip = Resources.Load("Sounds/Story/wowexpress") as AudioClip;
            sFxAudioSrc.Play();
        });

        delayTime += 2;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[27], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/excited") as AudioClip;
            sFxAudioSrc.volume = 0.55f;
            sFxAudioSrc.Play();

            frames[25].gameObject.SetActive(false);
        });

        delayTime += 1;
        LeanTween.delayedCall(delayTime, () =>
        {
            BGFadeToLowVolume();
            LeanTween.textAlpha(subtitles[6], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/8") as AudioClip;
            voAudioSource.Play();
        });

        delayTime += 0.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[28], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/treasure") as AudioClip;
            sFxAudioSrc.volume = 0.4f;
            sFxAudioSrc.Play();

            frames[26].gameObject.SetActive(false);
        });

        delayTime += 1.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[29], 1, 0.3f);
            frames[27].gameObject.SetActive(false);

            BGFadeToHighVolume();
        });

        delayTime += 2;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.textAlpha(subtitles[6], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);

            LeanTween.alpha(frames[30], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/flyaway") as AudioClip;
            sFxAudioSrc.volume = 0.6f;
            sFxAudioSrc.Play();

            frames[28].gameObject.SetActive(false);
        });

        delayTime = delayTime + 1.75f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.alpha(frames[31], 1, 0.3f);

            sFxAudioSrc.clip = Resources.Load("Sounds/Story/weeeee") as AudioClip;
            sFxAudioSrc.volume = 0.5f;
            sFxAudioSrc.Play();

            LeanTween.textAlpha(subtitles[7], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/10") as AudioClip;
            voAudioSource.Play();

            frames[29].gameObject.SetActive(false);
        });

        delayTime += 1.5f;
        LeanTween.delayedCall(delayTime, () =>
        {
            // In the closing shot, frames[32] fades in over 0.5 s while frames[33] and frames[34]
            // slide over 2 s to local positions with an easeOutBack overshoot.
            LeanTween.alpha(frames[32], 1, 0.5f);
            LeanTween.alpha(frames[33], 1, 0.3f);
            LeanTween.alpha(frames[34], 1, 0.3f);
            // With an aspectRatio below 1.5, such as 1.33, frames[33] goes to (-40, 75) and is
            // scaled to 0.8. A ratio of 1.78 takes the else branch: (-70, 83) at its existing
            // scale.
            if (StartScript.aspectRatio < 1.5f)
            {
                LeanTween.moveLocal(frames[33].gameObject, new Vector3(-40, 75, 0), 2).setEase(LeanTweenType.easeOutBack);
                frames[33].localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            else
            {
                LeanTween.moveLocal(frames[33].gameObject, new Vector3(-70, 83, 0), 2).setEase(LeanTweenType.easeOutBack);
            }
            LeanTween.moveLocal(frames[34].gameObject, new Vector3(63, -17, 0), 2).setEase(LeanTweenType.easeOutBack);
            frames[30].gameObject.SetActive(false);
        });

        delayTime = delayTime + 0.25f;
        LeanTween.delayedCall(delayTime, () =>
        {
            LeanTween.textAlpha(subtitles[7], 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.textAlpha(subtitles[8], 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

            voAudioSource.clip = Resources.Load("Sounds/Story/VoiceOvers/11") as AudioClip;
            voAudioSource.Play();
        });

        delayTime += 2.25f;
        // At 43 s the story is complete: the achievement and both preferences are recorded, then
        // the same exit as skipStory runs. No tweens are cancelled on this path.
        LeanTween.delayedCall(delayTime, () =>
        {
            StartScript.unlockAchievement(StartScript.getInstance().I_LOVE_STORIES);
            PlayerPrefs.SetInt("Achievement12", 1);
            PlayerPrefs.SetInt("PlayedStory", 1);

            DontDestroyOnLoad(sFxAudioSrc);

            if (DataSaver.dataRestored)
            {
                StartScript.getInstance().loadingObj.gameObject.SetActive(true);
                StartScript.FTUE_LOG(Plugin.STORY_OVER);

                StartScript.loadLevel("MenuScene", null);
            }
            else
            {
                StartScript.getInstance().loadingObj.gameObject.SetActive(true);
                StartScript.getInstance().loadingObj.showCloudSyncText();

            }
        });
    }

    /// <summary>
    /// Tweens this GameObject's AudioSource volume from 0.75 down to 0.25 over 0.2 s, always
    /// starting from 0.75 whatever the current volume is. The tween belongs to this gameObject, so
    /// skipStory's cancelAll stops it too.
    /// </summary>
    public void BGFadeToLowVolume()
    {
        LeanTween.value(gameObject, 0.75f, 0.25f, 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float newVal) =>
        {
            GetComponent<AudioSource>().volume = newVal;
        });
    }

    /// <summary>
    /// Mirrors BGFadeToLowVolume: the volume goes from 0.25 back up to 0.75 over 0.2 s.
    /// </summary>
    public void BGFadeToHighVolume()
    {
        LeanTween.value(gameObject, 0.25f, 0.75f, 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float newVal) =>
        {
            GetComponent<AudioSource>().volume = newVal;
        });
    }
}
