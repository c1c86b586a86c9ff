/*
 * Drives a menu character across the menu, the level map and popup screens. Each *State method
 * hides every animStates slot and then shows one fixed index. The transition methods reparent or
 * detach the character and tween its position and scale with LeanTween. The modal moves also pick
 * their targets from StartScript.aspectRatio, open the zip after 0.3 s and settle into slot 10 0.7
 * s later. Update then reads the resulting parent to choose between the UI and Particles layers,
 * unless the free-gift flag has paused it.
 */
using UnityEngine;

public class ZipsackMenu : MonoBehaviour {

	/// <summary>
	/// Placed in local space by the map and menu transitions; popOnCloud_PlayToMap is the only
	/// method here that activates it.
	/// </summary>
	public GameObject cloud;

    /// <summary>
    /// Indexed by fixed slot numbers up to 13, so it must hold at least 14 entries. A null entry is
    /// skipped, but a shorter array fails when a state method indexes past its end. Slots: 0 idle,
    /// 1 idle2, 2 sleep, 3 sleep2, 4 cry, 5 hop, 6 dance, 7 laugh, 8 shared by the five praise
    /// states, 9 idle3, 10 idle4, 11 idle5, 12 zip closed, 13 zip open.
    /// </summary>
    public GameObject[] animStates;
    /// <summary>
    /// Child that carries the endless bob from animateZipsack. Its local position is an offset on
    /// top of the character's own tweens, and resetToMainMenu_MenuToPlay stops the bob and zeroes
    /// that offset.
    /// </summary>
    public GameObject upDownAnimObj;

	public GameObject zipsackCharacter;

	/// <summary>
	/// Assigned in Start, so getInstance returns null to any caller that runs before this
	/// component's Start.
	/// </summary>
	public static ZipsackMenu instance;

    /// <summary>
    /// Supplies its own active and inactive positions and scales, which the notifier methods below
    /// tween between.
    /// </summary>
    public TWODTransformHandler BEDNotifier;

    /// <summary>
    /// Parent used by setForMenu.
    /// </summary>
    public GameObject menuCharacter;

    /// <summary>
    /// While true, Update returns early, so the layer set by zipsack_MapToFreeGift is not
    /// overwritten every frame.
    /// </summary>
    bool showingFreeGift = false;

    public static ZipsackMenu getInstance()
	{
		return instance;
	}

	// Use this for initialization
	public void Start () 
	{
		instance = this;
        // The notifier starts inactive; animateShowBEDNotifier is what turns it back on.
        BEDNotifier.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every state method follows this pattern: deactivate each non-null slot, then activate its
    /// own slot. Hiding first keeps earlier animations from staying visible. Slot 0 is also where
    /// the praise states return after 1.5 s.
    /// </summary>
    public void idleState()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        if (animStates[0] != null)
        {
            animStates[0].SetActive(true);
        }
    }

    public void idle2State()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        if (animStates[1] != null)
        {
            animStates[1].SetActive(true);
        }
    }

    public void idle3State()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        // idle3 maps to slot 9, not 2; slot numbers do not follow the order of the methods.
        if (animStates[9] != null)
        {
            animStates[9].SetActive(true);
        }
    }
    
    public void idle4State()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }
		
		// Slot 10 is the idle the modal moves settle into once the zip-open slot has shown for 0.7
		// s.
		if(animStates[10] != null)
		{
			animStates[10].SetActive(true);
		}
	}

	public void idle5State()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }
		
		if(animStates[11] != null)
		{
			animStates[11].SetActive(true);
		}
	}
    
    public void laughState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }
		
		if(animStates[7] != null)
		{
			animStates[7].SetActive(true);
		}
	}

	public void danceState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }
		
		if(animStates[6] != null)
		{
			animStates[6].SetActive(true);
		}
	}

    public void hopState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }
		
		if(animStates[5] != null)
		{
			animStates[5].SetActive(true);
		}
	}
    
    public void cryState()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        if (animStates[4] != null)
        {
            animStates[4].SetActive(true);
        }
    }

    public void sleepState()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        if (animStates[2] != null)
        {
            animStates[2].SetActive(true);
        }
    }

    public void sleep2State()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        if (animStates[3] != null)
        {
            animStates[3].SetActive(true);
        }
    }

    public void niceState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

		// niceState, awesomeState, woohooState, hopspinState and fantasticState all show slot 8
		// and behave the same way.
		if (animStates [8] != null) {
			animStates [8].SetActive (true);
		}

		// This delayed call is not cancelled by later state calls. If another state is chosen
		// within 1.5 s, idleState still replaces it when the timer fires.
		LeanTween.delayedCall (1.5f, idleState);
	}

	public void awesomeState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

		if (animStates [8] != null) {
			animStates [8].SetActive (true);
		}

		LeanTween.delayedCall (1.5f, idleState);
	}

	public void woohooState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

		if (animStates [8] != null) {
			animStates [8].SetActive (true);
		}

		LeanTween.delayedCall (1.5f, idleState);
	}

	public void hopspinState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

		if (animStates [8] != null) {
			animStates [8].SetActive (true);
		}

		LeanTween.delayedCall (1.5f, idleState);
	}

	public void fantasticState()
	{
		for(int i=0; i<animStates.Length; i++)
		{
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

		if (animStates [8] != null) {
			animStates [8].SetActive (true);
		}

		LeanTween.delayedCall (1.5f, idleState);
	}

    public void zipClosedState()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        if (animStates[12] != null)
        {
            animStates[12].SetActive(true);
        }

        if (animStates[12] != null)
        {
            // Enabling the Animator lets it update again after an earlier call's 0.7 s callback
            // turned it off.
            animStates[12].GetComponent<Animator>().enabled = true;
        }

        // After 0.7 s the Animator is disabled, so the slot stops advancing and holds whatever
        // pose it reached.
        LeanTween.delayedCall(0.7f, () =>
        {
            if (animStates[12] != null)
            {
                animStates[12].GetComponent<Animator>().enabled = false;
            }
        });
    }

    public void zipOpenOnce()
    {
        for (int i = 0; i < animStates.Length; i++)
        {
            if (animStates[i] != null)
            {
                animStates[i].SetActive(false);
            }
        }

        // Unlike zipClosedState, the Animator on slot 13 is not touched here; the modal moves
        // replace this slot with idle4State 0.7 s later.
        if (animStates[13] != null)
        {
            animStates[13].SetActive(true);
        }
    }

    public void setForMenu()
	{

		// Assigning parent keeps the world pose, so the local position, rotation and scale are set
		// explicitly afterwards to pin the character to a fixed spot on menuCharacter.
		transform.parent = menuCharacter.transform;
        transform.localPosition = new Vector3(1.6f, -2.2f, 0f);
        // -180 about Y is the same rotation as the +180 the map methods use.
        transform.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
		transform.localScale = new Vector3(1f, 1f, 1f);

    }

	/// <summary>
	/// The order matters. The character is detached and given a world position first. modalToMap
	/// then reparents it while keeping that world position and tweens it in from there. Only after
	/// that does the bob loop start.
	/// </summary>
	public void popOnCloud_PlayToMap()
	{
		cloud.transform.localPosition = new Vector3 (0, -4.5f, 0);
		cloud.gameObject.SetActive (true);
		// idle4 shows during the flight; modalToMap switches to the closed zip when its 0.5 s
		// tween ends.
		idle4State ();
		transform.parent = null;
		transform.localPosition = new Vector3 (-25f, -3.5f, -107);
		modalToMap ();
		animateZipsack ();
    }
		
	public void modalToMap()
	{

        // PlayerPrefs.GetInt returns 0 for a missing key, so only a stored 1 takes this branch,
        // which fixes the character on levelButtons[79].
        if (PlayerPrefs.GetInt("Level80Done") == 1)
        {
            transform.parent = MenuManager.getInstance().levelButtons[79].GetComponent<Level>().characterPH.transform;
        }
        else
        {
            // PlayerOnLevel is read as 1-based, so a stored 5 selects levelButtons[4]. A stored 0,
            // which is also what a missing key reads as, gives index -1, so the key must hold at
            // least 1 before this runs.
            transform.parent = MenuManager.getInstance().levelButtons[PlayerPrefs.GetInt("PlayerOnLevel") - 1].GetComponent<Level>().characterPH.transform;
        }


        // These tweens run in the new parent's local space: the character slides to x 14 on the
        // placeholder and grows to scale 7 over 0.5 s.
        LeanTween.moveLocal (gameObject, new Vector3 (14f, 0f, 0f), 0.5f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (gameObject, new Vector3 (7f, 7f, 7f), 0.5f).setEase (LeanTweenType.easeInOutQuad);
        transform.localRotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
		cloud.transform.localPosition = new Vector3 (0, -4.5f, 5);

        // The closed-zip slot appears once the 0.5 s move and scale have finished.
        LeanTween.delayedCall(0.5f, () =>
            {
                zipClosedState();
            });
	}

	public void languageMovement(bool entry)
	{
        // While a level is being played, the character stays where it is.
        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
		{
			return;
		}

		// The shift is relative to the position at call time. From local x 1.9, entry tweens to
		// -3.6 and a matching exit tweens back to 1.9. Two entries without an exit move it 11
		// units left, and a call made mid-tween reads the part-way x.
		float x = 5.5f;

		if(entry) //Entry
		{
            LeanTween.moveLocal(gameObject, new Vector3(gameObject.transform.localPosition.x - x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
		}
		else // Exit
		{
            LeanTween.moveLocal(gameObject, new Vector3(gameObject.transform.localPosition.x + x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }


	}

    public void prevSpot()
    {
        // Values above 1 map to the 1-based index minus one, so 3 gives levelButtons[2]. A value
        // of 1 or 0, or a missing key, falls to levelButtons[0], so this path never indexes below
        // zero.
        if (PlayerPrefs.GetInt("PlayerOnLevel") > 1)
        {
            transform.parent = MenuManager.getInstance().levelButtons[PlayerPrefs.GetInt("PlayerOnLevel") - 1].GetComponent<Level>().characterPH.transform;
        }
        else
        {
            transform.parent = MenuManager.getInstance().levelButtons[0].GetComponent<Level>().characterPH.transform;
        }

        // Unlike modalToMap, the pose is snapped at once, with no tween, to the same end state
        // modalToMap reaches after 0.5 s.
        zipClosedState();
        cloud.transform.localPosition = new Vector3(0, -4.5f, 5);
        transform.localPosition = new Vector3(14f, 0f, 0f);
        transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        transform.localScale = new Vector3(7f, 7f, 7f);

    }

    /// <summary>
    /// Snaps the character to a small start pose on the play menu placeholder, 30 units along x,
    /// then tweens it to (1.9, -2, 0) at scale 1 over 0.6 s.
    /// </summary>
    public void resetToMainMenu_MenuToPlay()
    {
        zipClosedState();
        transform.parent = MenuManager.getInstance().playMenuCharacter.transform;
        transform.localPosition = new Vector3(30f, -1.9f, 0f);
        transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        cloud.transform.localPosition = new Vector3(0, -15f, 0);

        // Stopping the bob and zeroing its offset means a later animateZipsack starts from a
        // neutral height, not from wherever the loop was cut off.
        LeanTween.cancel(upDownAnimObj);
        upDownAnimObj.transform.localPosition = Vector3.zero;
        LeanTween.moveLocal(gameObject, new Vector3(1.9f, -2f, 0f), 0.6f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.6f).setEase(LeanTweenType.easeInOutQuad);
    }

    public void zipsack_MapToLSModal()
    {
        // Setting parent to null keeps the world pose, so from here localPosition is a world
        // position and the targets below are world coordinates.
        transform.parent = null;

        // The zip-open slot shows 0.3 s after the call, and the idle4 slot replaces it 0.7 s after
        // that, 1.0 s in total.
        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        // Cancelling first stops any tween still moving or scaling the character, such as one from
        // modalToMap or an earlier modal, so the new move and scale run alone.
        LeanTween.cancel(gameObject);
        // Only this modal snaps to a fixed start point (-15, 6) before tweening; the others tween
        // from wherever the character is.
        gameObject.transform.localPosition = new Vector3(-15f, 6, transform.localPosition.z);

        // The ranges are half-open: [1, 1.4), [1.4, 1.6) and 1.6 up. A 4:3 screen gives 1.33 and
        // takes this branch; a 3:2 screen gives 1.5 and takes the next. A ratio below 1 matches no
        // branch, so the character is detached and its tweens cancelled but it is neither moved
        // nor rescaled.
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8.4f, 6, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8.25f, 6.6f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9.35f, 6.67f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Same sequence as zipsack_MapToLSModal but without the start snap; the narrowest bucket uses
    /// scale 0.4 where the others use 0.5.
    /// </summary>
    public void zipsack_MapToInviteModal()
    {

        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-3.75f, -0.3f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-4.1f, -0.3f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-4.9f, -0.3f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Same detach, zip-open and aspect-bucket pattern, with y 5.5 shared by all three targets.
    /// </summary>
    public void zipsack_MapToLifeRefillModal()
    {

        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-7f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8.1f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Each target sits one unit further left than in zipsack_MapToLifeRefillModal (-8 against -7,
    /// -9.1 against -8.1, -10 against -9).
    /// </summary>
    public void zipsack_ToDailyReward()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9.1f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-10f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Same x targets as moveToDoubleAdPos but one unit higher (y 6.5 against 5.5).
    /// </summary>
    public void zipsack_MapToInAppModal()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9f, 6.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-10.1f, 6.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11f, 6.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Uses scale 0.6 in every bucket, where most other modals shrink to 0.5.
    /// </summary>
    public void zipsack_MapToInboxModal()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8.5f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9.8f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11.5f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Scale is not monotonic in the ratio here: 0.6, then 0.5 for the middle bucket, then 0.6
    /// again, and the widest bucket is also lifted to y 5.8.
    /// </summary>
    public void zipsack_MapToSendLivesModal()
    {

        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9.3f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-10.2f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-12.3f, 5.8f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Scales run 0.4, 0.5, 0.4 across the buckets, and the widest bucket is lifted to y 5.8.
    /// </summary>
    public void zipsack_ToShowingSocialModal()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-7.3f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8.2f, 5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-10.3f, 5.8f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// The targets have small offsets (x -2.3 to -3.6, y 1.5 to 2) compared with the other modals,
    /// and scale grows with the ratio: 0.4, 0.5, 0.6.
    /// </summary>
    public void zipsack_ToShowingVillianModal()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-2.3f, 1.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-3.2f, 1.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-3.6f, 2f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// All three buckets share one target, (-11.2, 7.5, 0) at scale 1, so only a ratio below 1
    /// changes the result, and then nothing tweens. z is set to 0 here instead of being kept, and
    /// no zip-open or idle4 change is scheduled.
    /// </summary>
    public void zipsack_ToAlreadyPurchasedLivesModal()
    {
        transform.parent = null;

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11.2f, 7.5f, 0), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11.2f, 7.5f, 0), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11.2f, 7.5f, 0), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Same detach, zip-open and aspect-bucket pattern; scales run 0.6, 0.5, 0.6.
    /// </summary>
    public void zipsack_MapToFBLoginModal()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-8.4f, 4.2f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9.2f, 4.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11.5f, 5.8f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    /// <summary>
    /// Moves the character and its children to layer 0 and sets the flag that stops Update from
    /// putting them back. GetComponentsInChildren with no argument skips inactive objects, so
    /// hidden animation slots keep their previous layer.
    /// </summary>
    public void zipsack_MapToFreeGift()
    {
        showingFreeGift = true;
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.layer = 0;
        }
    }

    /// <summary>
    /// Clears the flag. On the next frame, Update compares the root's layer with the one its parent
    /// calls for and, if layer 10 differs, resets the whole hierarchy.
    /// </summary>
    public void zipsack_FreeGiftToMap()
    {
        showingFreeGift = false;
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.layer = 10;
        }
    }

    /// <summary>
    /// Moves upDownAnimObj down 0.5 and back up, 0.8 s each way, then calls itself, so one cycle
    /// takes 1.6 s. From local y 0 it goes to -0.5, back to 0, and repeats until the tweens on
    /// upDownAnimObj are cancelled. Each call starts its own chain.
    /// </summary>
    public void animateZipsack()
    {
        Vector3 currentPosition = upDownAnimObj.transform.localPosition;
        currentPosition.y -= 0.5f;

        LeanTween.moveLocal(upDownAnimObj, currentPosition, 0.8f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
            // currentPosition is captured by the closure, so adding 0.5 back restores the y this
            // cycle started from.
            currentPosition.y += 0.5f;
            LeanTween.moveLocal(upDownAnimObj, currentPosition, 0.8f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                animateZipsack();
            });
        });
    }

    public void hideMe()
    {
        // Cancelling first stops a running scale tween from overriding the zero. The bob on
        // upDownAnimObj is a separate object and keeps running.
        LeanTween.cancel(this.gameObject);
        this.gameObject.transform.localScale = Vector3.zero;
    }

    public void showMe()
    {
        // Grows from the current scale, which is zero after hideMe, to 0.5 over 1 s.
        Vector3 newScale = new Vector3(0.5f, 0.5f, 0.5f);
        LeanTween.scale(gameObject, newScale, 1f).setEase(LeanTweenType.easeInOutQuad);
    }

    public void animateShowBEDNotifier()
    {
        // The notifier is activated and snapped to its inactive pose before tweening, so each show
        // starts from the same place even if a previous hide was cut short.
        BEDNotifier.gameObject.SetActive(true);
        BEDNotifier.transform.localScale = BEDNotifier.inActiveScale;
        BEDNotifier.transform.localPosition = BEDNotifier.inActivePosition;

        LeanTween.moveLocal(BEDNotifier.gameObject, BEDNotifier.activePosition, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.scale(BEDNotifier.gameObject, BEDNotifier.activeScale, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

    public void animateHideBEDNotifier()
    {
        // Leaves the notifier active at its inactive pose; hideBEDNotifier is what deactivates it.
        LeanTween.moveLocal(BEDNotifier.gameObject, BEDNotifier.inActivePosition, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.scale(BEDNotifier.gameObject, BEDNotifier.inActiveScale, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

    public void hideBEDNotifier()
    {
        // Deactivates at once, so the notifier disappears without the 0.5 s animation that
        // animateHideBEDNotifier plays.
        BEDNotifier.gameObject.SetActive(false);

        LeanTween.moveLocal(BEDNotifier.gameObject, BEDNotifier.inActivePosition, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.scale(BEDNotifier.gameObject, BEDNotifier.inActiveScale, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

    /// <summary>
    /// Sets the root's layer by name and, when withChild is true, the layer of every descendant,
    /// including inactive ones. GetComponentsInChildren also returns this transform, so the root is
    /// assigned twice.
    /// </summary>
    void setLayer(string layerName, bool withChild)
    {
        transform.gameObject.layer = LayerMask.NameToLayer(layerName);

        if (withChild)
        {
            foreach (Transform trans in transform.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }

    /// <summary>
    /// Same detach, zip-open and aspect-bucket sequence as the modal moves, with y 5.5 in every
    /// bucket.
    /// </summary>
    public void moveToDoubleAdPos()
    {
        transform.parent = null;

        LeanTween.delayedCall(0.3f, () =>
        {
            zipOpenOnce();
            LeanTween.delayedCall(0.7f, () =>
            {
                idle4State();
            });
        });

        LeanTween.cancel(gameObject);
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) // 3.2 and 3.4, 4:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-9f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // 16:10
        {
            LeanTween.moveLocal(gameObject, new Vector3(-10.1f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        else if (StartScript.aspectRatio >= 1.6f) // 16:9, 5:3
        {
            LeanTween.moveLocal(gameObject, new Vector3(-11f, 5.5f, transform.localPosition.z), 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
    }


    // Update is called once per frame
    void  Update () 
	{
        // Runs every frame, but setLayer is called only when the root's layer differs from the
        // target, so the hierarchy walk happens once per change. Only the root is compared, so a
        // child changed on its own is not corrected.
        if (showingFreeGift)
            return;

        // A detached character, as left by the modal moves, goes to Particles.
        if (transform.parent == null)
        {
            if (transform.gameObject.layer != LayerMask.NameToLayer("Particles"))
            {
                setLayer("Particles", true);
            }
        }
        else
        {
            // Only a parent whose name is exactly CharacterPH selects the UI layer; any other
            // parent falls back to Particles.
            if (transform.parent.name == "CharacterPH")
            {
                if (transform.gameObject.layer != LayerMask.NameToLayer("UI"))
                {
                    setLayer("UI", true);
                }
            }
            else
            {
                if (transform.gameObject.layer != LayerMask.NameToLayer("Particles"))
                {
                    setLayer("Particles", true);
                }
            }
        }
    }
}
