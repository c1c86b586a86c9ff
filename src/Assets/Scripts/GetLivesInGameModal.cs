/*
 * Drives the in-game get-lives dialog. On Start it fills the three offer tiles from StartScript's
 * fuse flags, and every frame it writes the next-life countdown or a lives-full message. Its
 * buttons grant a free life through a rewarded ad, buy a stack of lives with gold, or buy a timed
 * unlimited-lives period. Purchases read and write shared state in StartScript, LifeSystem,
 * PlayerPrefs and the static flags on GetLivesModal, so the menu dialog sees the same results. A
 * successful purchase only slides the dialog away, while a coin shortfall closes it fully and
 * opens the in-app modal with the not-enough-coins message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class GetLivesInGameModal : MonoBehaviour
{
    public GameObject dialogBox;
    /// <summary>
    /// Local position the dialog box slides to on both close paths.
    /// </summary>
    public Vector3 inActivePosition;
    public Vector3 activePosition;

    /// <summary>
    /// Dimming backdrop; its tweens are cancelled before each fade-out so an earlier alpha tween
    /// cannot overwrite the fade.
    /// </summary>
    public RectTransform backLay;

    /// <summary>
    /// Stays null until the delayed lookup in Start runs, 0.05 seconds after Start; only the
    /// not-enough-coins branches use it.
    /// </summary>
    InAppModal inAppModalObj;

    public Image greyButtonFreeLife;
    public Text life1countText;
    public Text life1priceText;
    public Text life2countText;
    public Text life2priceText;
    public Text life3countText;
    public Text life3priceText;

    /// <summary>
    /// Offer values chosen by initStoreVals. Only life3price is read again when buying, because
    /// tier-two purchases use StartScript.priceLife2 and countLife2 instead.
    /// </summary>
    int life1count;
    int life1price;
    int life2count;
    int life2price;
    int life3count;
    int life3price;

    public Text getLives_NextLifeText;
    public Text currentLifeText;

    public GameObject activeOfferStatusText;


    void Start()
    {
        // The InAppModal singleton is fetched on a 0.05-second delayed call, while the store
        // values below are filled at once.
        LeanTween.delayedCall(0.05f, () =>
        {
            inAppModalObj = InAppModal.getInstance();
        });

        initStoreVals();
    }

    void initStoreVals()
    {

        

        // Each fuse flag picks one of two fixed count/price pairs; for example isFuseForLife2
        // false gives tile two the texts "+5" and "20", and true gives "+4" and "30".
        if (!StartScript.isFuseForLife1)
        {
            life1count = 1;
            life1price = 0;
        }
        else
        {
            life1count = 0;
            life1price = 0;
        }

        if (!StartScript.isFuseForLife2)
        {
            life2count = 5;
            life2price = 20;
        }
        else
        {
            life2count = 4;
            life2price = 30;
        }

        if (!StartScript.isFuseForLife3)
        {
            life3count = 6;
            life3price = 50;
        }
        else
        {
            life3count = 8;
            life3price = 60;
        }

        life1countText.text = "+" + life1count.ToString();
        life2countText.text = "+" + life2count.ToString();
        life2priceText.text = life2price.ToString();
        // Tier three is a duration, so its count gets the localized hours suffix and no plus sign.
        life3countText.text = life3count.ToString() + I2.Loc.ScriptLocalization.hrs;
        life3priceText.text = life3price.ToString();

    }


    public void AskForFriends()
    {
        CloseLevelObjective();
    }

    // Update is called once per frame
    void Update()
    {

        // With unlimited lives on or lives full it shows the continue text; otherwise LifeSystem's
        // time-left string replaces the "@" marker in the localized next-life sentence.
        if (!GetLivesModal.isUnlimitedLifeOn)
        {
            if (LifeSystem.getIsLifeFullStatus())
            {
                getLives_NextLifeText.text = I2.Loc.ScriptLocalization.LivesFullContinue;
            }
            else
            {
                string nextLifeString = I2.Loc.ScriptLocalization.NextLifeWill;
                nextLifeString =nextLifeString.Replace("@", LifeSystem.getInstance().getTimeLeft());
                getLives_NextLifeText.text = nextLifeString;
            }
        }
        else
        {
            getLives_NextLifeText.text = I2.Loc.ScriptLocalization.LivesFullContinue;
        }


    }


#region Lives_Buy
    /// <summary>
    /// Refuses when lives are at max, then needs StartScript.canGiveFreeLife and an available
    /// rewarded ad. On success it shows the ad, raises GetLivesModal.comingFromWatchedAD and stores
    /// local time plus one hour under TargetFreeLife; this method does not change the life count.
    /// </summary>
    public void buyLivesForAD(int count)
    {
        if (LifeSystem.getInstance().getCurrentLifeCount() >= LifeSystem.getInstance().getMaxLifeCount())
        {
            activeOfferStatusText.GetComponent<activePopupScript>().popUp(I2.Loc.ScriptLocalization.YourLivesAreFull);
            return;
        }

        if (StartScript.canGiveFreeLife())
        {
            Plugin.logEvent("L1INTENT");
            if (StartScript.UnityCheckForAd(true, StartScript.adPlacementIDs.rewardedVideo))
            {
                StartScript.UnityDisplayAd(true, StartScript.adPlacementIDs.rewardedVideo);

                Plugin.logEvent("LifeAdInit");
                GetLivesModal.comingFromWatchedAD = true;
                Plugin.logEvent("L1SUCCESS");
                PlayerPrefs.SetString("TargetFreeLife", DateTime.Now.AddHours(1).ToString());
            }
            else
            {
                activeOfferStatusText.GetComponent<activePopupScript>().popUp(I2.Loc.ScriptLocalization.NoAds);
            }
        }
        else
        {
            activeOfferStatusText.GetComponent<activePopupScript>().popUp(I2.Loc.ScriptLocalization.TryAgain);
        }
    }

    /// <summary>
    /// A stored UnlimitedLifeOn of 1 blocks this with the lives-full popup. The count argument is
    /// replaced by StartScript.countLife2, and the price comes from StartScript.priceLife2.
    /// </summary>
    public void buyLivesForGold(int count)
    {
        if (PlayerPrefs.GetInt("UnlimitedLifeOn") == 1)
        {
            activeOfferStatusText.GetComponent<activePopupScript>().popUp(I2.Loc.ScriptLocalization.YourLivesAreFull);
            return;
        }

        Plugin.logEvent("L2INTENT");
        int price = StartScript.priceLife2;
        count = StartScript.countLife2;


        if (StartScript.GetGoldCoins() >= price)
        {
            StartScript.SetGoldCoins((StartScript.GetGoldCoins() - price));

            bool increaseMaxLife = false;
            int lifeLeft = 0;

            int a = count;
            int finalLife = LifeSystem.getInstance().getCurrentLifeCount() + a;


            // Lives may go past maxLives, and the excess is saved in tempMaxLife. Example: 3
            // lives, count 5 and maxLives 5 give finalLife 8, setLifeCount(8) and tempMaxLife 3.
            // With 0 lives the total 5 is not above 5, so addLifeCount(5) runs and tempMaxLife is
            // left unchanged.
            if (finalLife > LifeSystem.getInstance().maxLives)
            {
                lifeLeft = LifeSystem.getInstance().maxLives - LifeSystem.getInstance().getCurrentLifeCount();
                LifeSystem.getInstance().setLifeCount(finalLife);
                increaseMaxLife = true;
            }
            else
            {
                lifeLeft = finalLife;
                LifeSystem.getInstance().addLifeCount(a);
                increaseMaxLife = false;
            }

            if (increaseMaxLife)
            {
                int diff = finalLife - LifeSystem.getInstance().maxLives;
                PlayerPrefs.SetInt("tempMaxLife", diff);
                
            }

            Plugin.logEvent("L2SUCCESS");
            // Gold is already taken and lives applied, so the dialog only slides out; unlike
            // CloseLevelObjective this leaves the GameObject active.
            onlyAnimateCloseLevelObjective();


        }
        else
        {
            CloseLevelObjective();
            GetLivesModal.comingFromGetLives = true;
            inAppModalObj.showInAppModal();
            inAppModalObj.notEnoughCoins();
        }
    }

    /// <summary>
    /// Starts the unlimited period and refills lives to max; GetLivesModal.checkisUnlimitedLifeOn
    /// later adds the wait time to the UTC start time stored here.
    /// </summary>
    void setUnlimitedTimer()
    {
        PlayerPrefs.SetInt("UnlimitedLifeOn", 1);
        PlayerPrefs.SetString("UnlimitedLifeTime", DateTime.UtcNow.ToString());
        GetLivesModal.isUnlimitedLifeOn = true;
        LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getMaxLifeCount());
        LifeSystemDisplay.updateLifeType = true;
    }

    /// <summary>
    /// Ends the unlimited period and refills lives to max, also overwriting the stored start time
    /// with the current UTC time.
    /// </summary>
    void unSetUnlimitedTimer()
    {
        PlayerPrefs.SetInt("UnlimitedLifeOn", 0);
        PlayerPrefs.SetString("UnlimitedLifeTime", DateTime.UtcNow.ToString());
        GetLivesModal.isUnlimitedLifeOn = false;
        LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getMaxLifeCount());
        LifeSystemDisplay.updateLifeType = false;
    }

    /// <summary>
    /// checkisUnlimitedLifeOn runs first, so an expired period is switched off before the
    /// already-active test. On success the timer is set before the coins are taken, and tempMaxLife
    /// is reset to 0.
    /// </summary>
    public void buyLivesForGoldUnlimited()
    {
        GetLivesModal.checkisUnlimitedLifeOn();
        if (GetLivesModal.isUnlimitedLifeOn)
        {
            activeOfferStatusText.GetComponent<activePopupScript>().popUp(I2.Loc.ScriptLocalization.ThisOfferIsActive);
            return;
        }

        Plugin.logEvent("L3INTENT");
        int price = life3price;
        if (StartScript.GetGoldCoins() >= price)
        {
            setUnlimitedTimer();
            StartScript.SetGoldCoins((StartScript.GetGoldCoins() - price));
            onlyAnimateCloseLevelObjective();
            PlayerPrefs.SetInt("tempMaxLife", 0);
            Plugin.logEvent("L3SUCCESS");
        }
        else
        {
            CloseLevelObjective();
            GetLivesModal.comingFromGetLives = true;
            inAppModalObj.showInAppModal();
            inAppModalObj.notEnoughCoins();
        }
    }

    /// <summary>
    /// Slides the dialog out and fades the backdrop to zero alpha over 0.5 seconds, then hides the
    /// backdrop; the dialog's own GameObject stays active.
    /// </summary>
    public void onlyAnimateCloseLevelObjective()
    {
        LeanTween.cancel(backLay.gameObject);

        LeanTween.alpha(backLay, 0.0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            backLay.gameObject.SetActive(false);

        });

        LeanTween.moveLocal(dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() => { });

    }
#endregion

    /// <summary>
    /// Closes the dialog, subtracts 12 coins, sets lives to the max count and writes the new count
    /// to currentLifeText.
    /// </summary>
    public void BuyForGold()
    {
        CloseLevelObjective();

        StartScript.SetGoldCoins((StartScript.GetGoldCoins() - 12));

        

        LifeSystem.getInstance().setCurrentLifeCount(LifeSystem.getInstance().getMaxLifeCount());
        currentLifeText.text = LifeSystem.getInstance().getCurrentLifeCount().ToString();
    }

    /// <summary>
    /// Full close: click sound, then the dialog slides to inActivePosition over 0.5 seconds and
    /// this GameObject is deactivated, while the backdrop fades out and is hidden in parallel.
    /// </summary>
    public void CloseLevelObjective()
    {
        AudioManager.PlayUIClick1();

        LeanTween.moveLocal(dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            gameObject.SetActive(false);
        });

        LeanTween.cancel(backLay.gameObject);
        LeanTween.alpha(backLay, 0.0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            backLay.gameObject.SetActive(false);

        });
    }

}
