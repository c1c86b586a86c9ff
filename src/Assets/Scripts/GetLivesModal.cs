/*
 * Runs the menu get-lives dialog and owns the static unlimited-lives state that the in-game dialog
 * also reads. Start fills the offer tiles. The buttons grant a free life by rewarded ad, sell a
 * stack of lives or a timed unlimited period for gold, or refill lives for 12 coins. Gold
 * purchases first slide the dialog away, then play a heart or infinity-icon fly-in animation. That
 * animation's completion applies the change and calls CloseLevelObjective, which returns the menu
 * to the map state. checkisUnlimitedLifeOn recomputes isUnlimitedLifeOn and the timeleft text from
 * the stored start time and StartScript.waitTimeLife3.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class GetLivesModal : MonoBehaviour
{
    public GameObject dialogBox;
    public Vector3 inActivePosition;
    public Vector3 activePosition;

    public RectTransform backLay;

    /// <summary>
    /// Null until the delayed lookup in Start runs 0.05 seconds later; only the not-enough-coins
    /// branches use it.
    /// </summary>
    InAppModal inAppModalObj;

    public Image greyButtonFreeLife;
    public Text life1countText;
    public Text life1priceText;
    public Text life2countText;
    public Text life2priceText;
    public Text life3countText;
    public Text life3priceText;

    int life1count;
    int life1price;
    int life2count;
    int life2price;
    int life3count;
    int life3price;

    public Text currentGoldText;

    /// <summary>
    /// Both get-lives dialogs set this to true before opening the in-app modal for lack of coins;
    /// neither resets it.
    /// </summary>
    public static bool comingFromGetLives = false;

    public ActiveLivesModal activeLifeModalObj;


    void Start()
    {
        LeanTween.delayedCall(0.05f, () =>
        {
            inAppModalObj = InAppModal.getInstance();
        });

        initStoreVals();
    }

    /// <summary>
    /// Same count/price choice as the in-game dialog; for example isFuseForLife3 true shows "8"
    /// with the hours suffix and price "60".
    /// </summary>
    void initStoreVals()
    {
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
        life3countText.text = life3count.ToString() + I2.Loc.ScriptLocalization.hrs;
        life3priceText.text = life3price.ToString();
    }

    public void AskForFriends()
    {
        CloseLevelObjective();
    }

#region Lives_Buy
    /// <summary>
    /// Popup label for refusal messages; its activePopupScript component shows the text.
    /// </summary>
    public Text activeOfferStatusText;
    /// <summary>
    /// Refuses at max lives, then needs canGiveFreeLife and an available rewarded ad before showing
    /// it and storing local time plus one hour under TargetFreeLife.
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

                // Static flag raised the moment the ad is shown; no life is added in this method.
                comingFromWatchedAD = true;
                
                Plugin.logEvent("LifeAdInit");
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
    /// Shared with the in-game dialog; setUnlimitedTimer and checkisUnlimitedLifeOn write it.
    /// </summary>
    public static bool isUnlimitedLifeOn = false;
    /// <summary>
    /// Length of the unlimited period in seconds, reloaded from StartScript.waitTimeLife3 on each
    /// check.
    /// </summary>
    public static double waitTime;

    public static bool comingFromWatchedAD = false;

    /// <summary>
    /// Called from the heart animation's completion, so bought lives take effect only after the
    /// fly-in ends.
    /// </summary>
    void updateLifeDisplay(int lives)
    {
        LifeSystem.getInstance().setLifeCount(lives);
    }

    /// <summary>
    /// Unlike the in-game version, no life count is set here: finalLife goes to
    /// animatePurchasedHeart and is applied about three seconds later. Count and price come from
    /// StartScript.countLife2 and priceLife2, not from the argument.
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
            currentGoldText.text = StartScript.GetGoldCoins() + "";

            bool increaseMaxLife = false;
            int lifeLeft = 0;

            int a = count;
            int finalLife = LifeSystem.getInstance().getCurrentLifeCount() + a;

            // Child 2 of the heart object must carry a Text component; it shows the bought amount,
            // such as "+5".
            heartObj.transform.GetChild(2).gameObject.SetActive(true);
            heartObj.transform.GetChild(2).GetComponent<Text>().text = "+" +count;


            // Example: 4 lives, count 5 and maxLives 5 give finalLife 9, so tempMaxLife is set to
            // 4 and 9 is applied after the animation.
            if (finalLife > LifeSystem.getInstance().maxLives)
            {
                lifeLeft = LifeSystem.getInstance().maxLives - LifeSystem.getInstance().getCurrentLifeCount();
                increaseMaxLife = true;
            }
            else
            {
                lifeLeft = finalLife;
                increaseMaxLife = false;
            }

            if (increaseMaxLife)
            {
                int diff = 0;
                diff = finalLife - LifeSystem.getInstance().maxLives;
                PlayerPrefs.SetInt("tempMaxLife", diff);
            }

            animatePurchasedHeart(0, finalLife);



            Plugin.logEvent("L2SUCCESS");
            onlyAnimateCloseLevelObjective();
        }
        else
        {
            // Not enough coins: close, switch the Zipsack menu to the in-app modal view, flag
            // comingFromGetLives and show the shortfall message.
            CloseLevelObjective();
            ZipsackMenu.getInstance().zipsack_MapToInAppModal();
            comingFromGetLives = true;
            inAppModalObj.showInAppModal();
            inAppModalObj.notEnoughCoins();
        }
    }

    public void buyLivesForGoldUnlimited()
    {
        // Refreshes the flag first, so an expired period no longer counts as active.
        checkisUnlimitedLifeOn();
        if (isUnlimitedLifeOn)
        {
            activeOfferStatusText.GetComponent<activePopupScript>().popUp(I2.Loc.ScriptLocalization.ThisOfferIsActive);
            return;
        }

        Plugin.logEvent("L3INTENT");
        int price = life3price;



        if (StartScript.GetGoldCoins() >= price)
        {
            // setUnlimitedTimer already refills lives, so the animation below gets 0 lives and
            // type 1, whose branch applies none.
            setUnlimitedTimer();
            StartScript.SetGoldCoins((StartScript.GetGoldCoins() - price));
            currentGoldText.text = StartScript.GetGoldCoins() + "";

            animatePurchasedHeart(1, 0);



            MenuManager.getInstance().checkPlusOnHeart();

            onlyAnimateCloseLevelObjective();

            PlayerPrefs.SetInt("tempMaxLife", 0);


            Plugin.logEvent("L3SUCCESS");
        }
        else
        {
            CloseLevelObjective();
            ZipsackMenu.getInstance().zipsack_MapToInAppModal();
            comingFromGetLives = true;
            inAppModalObj.showInAppModal();
            inAppModalObj.notEnoughCoins();
        }
    }
#endregion

    /// <summary>
    /// Needs at least 12 coins. Coins are taken and lives filled only when lives are below max, but
    /// the gold text is refreshed and the dialog closes either way.
    /// </summary>
    public void BuyForGold()
    {
        if (StartScript.GetGoldCoins() >= 12)
        {
            if (LifeSystem.getInstance().getCurrentLifeCount() != LifeSystem.getInstance().getMaxLifeCount())
            {

                StartScript.unlockAchievement(StartScript.getInstance().PATIENCE_WHATS_THAT);

                StartScript.SetGoldCoins((StartScript.GetGoldCoins() - 12));

                LifeSystem.getInstance().setCurrentLifeCount(LifeSystem.getInstance().getMaxLifeCount());
            }
            MenuManager.getInstance().currentGoldText.text = StartScript.GetGoldCoins() + "";
            CloseLevelObjective();


            // Waits 0.5 seconds, the length of the close tweens, then reopens the level objective
            // if LevelStartModal.getLivesCalled was raised, clearing the flag first.
            LeanTween.delayedCall(0.5f, () => {
                if (LevelStartModal.getLivesCalled == true)
                {
                    LevelStartModal.getLivesCalled = false;
                    MenuManager.getInstance().DisplayLevelObjective(MenuManager.lastLevelNo);
                }
            });
        }
        else
        {
            CloseLevelObjective();
            // With too few coins the in-app modal opens 0.5 seconds after the close starts.
            LeanTween.delayedCall(0.5f, () =>
            {
                MenuManager.getInstance().DisplayInAppModal();
            });
        }
    }

    /// <summary>
    /// Cancels backdrop tweens, moves the Zipsack menu to the map view and slides the dialog out,
    /// but leaves the backdrop visible and the GameObject active. CloseLevelObjective at the end of
    /// animatePurchasedHeart finishes both.
    /// </summary>
    public void onlyAnimateCloseLevelObjective()
    {
        LeanTween.cancel(backLay.gameObject);
        ZipsackMenu.getInstance().modalToMap();

        LeanTween.moveLocal(dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() => { });

    }

    /// <summary>
    /// Slides the dialog out over 0.5 seconds and then deactivates this GameObject, while the
    /// backdrop fades and hides in parallel.
    /// </summary>
    public void CloseLevelObjective()
    {
        AudioManager.PlayUIClick1();

        ZipsackMenu.getInstance().modalToMap();

        LeanTween.moveLocal(dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            gameObject.SetActive(false);
        });

        LeanTween.cancel(backLay.gameObject);
        LeanTween.alpha(backLay, 0.0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            backLay.gameObject.SetActive(false);

        });

        // Menu cleanup runs only when a MenuManager instance exists: falling effects off, blur off
        // and menu state set to map.
        if (MenuManager.getInstance() != null)
        {
            MenuManager.getInstance().fallingStuffObj.gameObject.SetActive(false);
            MenuManager.getInstance().disbleBlur();
            StartScript.getInstance().setMenuState(StartScript.menuStates.map);
        }
    }


    /// <summary>
    /// Stores the UTC start time that checkisUnlimitedLifeOn measures from, sets the shared flag
    /// and refills lives to max.
    /// </summary>
    void setUnlimitedTimer()
    {
        PlayerPrefs.SetInt("UnlimitedLifeOn", 1);
        PlayerPrefs.SetString("UnlimitedLifeTime", DateTime.UtcNow.ToString());
        isUnlimitedLifeOn = true;
        LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getMaxLifeCount());
        LifeSystemDisplay.updateLifeType = true;
    }

    static public string timeleft;
    /// <summary>
    /// A stored UnlimitedLifeOn of 0 means off. Otherwise the period is active until the stored
    /// start plus waitTime seconds, and timeleft is rebuilt on each call.
    /// </summary>
    public static void checkisUnlimitedLifeOn()
    {
        waitTime = StartScript.waitTimeLife3;

        if (PlayerPrefs.GetInt("UnlimitedLifeOn") == 0)
        {
            isUnlimitedLifeOn = false;
        }
        else
        {
            isUnlimitedLifeOn = true;
        }

        if (isUnlimitedLifeOn)
        {
            DateTime now;
            // The start time was saved with DateTime.UtcNow.ToString(); it is parsed back here and
            // moved forward by waitTime seconds, so t is the time left until that end.
            DateTime.TryParse(PlayerPrefs.GetString("UnlimitedLifeTime"), out now);
            now = now.AddSeconds(waitTime);
            DateTime now2 = DateTime.UtcNow;
            TimeSpan t = now.Subtract(now2);
            string s_hours, s_mins, s_sec;
            s_mins = t.Minutes.ToString();
            int hours = t.Hours;
            s_hours = hours.ToString();
            s_sec = t.Seconds.ToString();

            // With less than one hour left, a zero minute count is shown as 1.
            if (hours <= 0)
            {
               
                if (s_mins == "0")
                {
                    s_mins = "1";

                }

            }


            int seconds = (int)t.TotalSeconds;

            // Whole hours are rounded up: 2 h 30 min left gives t.Hours 2 and "3 hrs". With 0 h 0
            // min 40 s left, minutes become "1" above and timeleft is "1:40"; seconds are not
            // zero-padded.
            if (System.Convert.ToInt32(s_hours) > 0)
            {
                timeleft = (System.Convert.ToInt32(s_hours) + 1) + " hrs";
            }
            else
            {
                timeleft = s_mins + ":" + s_sec + "";
            }
            // At or past the end, the flag and the pref are cleared and
            // LifeSystemDisplay.updateLifeType is set to true.
            if (seconds <= 0)
            {
                isUnlimitedLifeOn = false;
                PlayerPrefs.SetInt("UnlimitedLifeOn", 0);
                LifeSystemDisplay.updateLifeType = true;
            }
            else
            {
                isUnlimitedLifeOn = true;
            }
        }
        else
        {
            isUnlimitedLifeOn = false;
        }
    }

    /// <summary>
    /// Sets waitTime to 21600; checkisUnlimitedLifeOn overwrites waitTime from
    /// StartScript.waitTimeLife3 on every call.
    /// </summary>
    void settargetTimer()
    {
        waitTime = 21600;
    }

    /// <summary>
    /// Fly-in icons for the two purchase kinds; heartDisplay and infiniteDisplay are the targets
    /// they fly to.
    /// </summary>
    public GameObject heartObj;
    public GameObject infiniteObj;

    public GameObject heartDisplay;
    public GameObject infiniteDisplay;

    /// <summary>
    /// typeOfPurchase 0 animates the heart and then applies lives. Any other value animates the
    /// infinity icon and applies no lives.
    /// </summary>
    public void animatePurchasedHeart(int typeOfPurchase, int lives)
    {
        if (typeOfPurchase == 0)
        {
            // Starts 800 units below at local y -800, keeping its own x and z.
            heartObj.transform.localPosition = new Vector3(heartObj.transform.localPosition.x, -800, heartObj.transform.localPosition.z);
            heartObj.gameObject.SetActive(true);
            infiniteObj.gameObject.SetActive(false);

            // Timeline: grow over 0.5 s, wobble between 355 and 5 degrees in five 0.25 s steps
            // from 0.5 s to 1.75 s, then at 2 s fly to heartDisplay in 0.5 s while shrinking to
            // zero over 1 s. The shrink's completion at 3 s hides the heart, applies lives and
            // closes the dialog.
            LeanTween.scale(heartObj.gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.move(heartObj.gameObject, heartDisplay.transform.position, 0.5f).setDelay(2).setEase(LeanTweenType.easeInOutBack);
            LeanTween.scale(heartObj.gameObject, Vector3.zero, 1).setDelay(2).setEase(LeanTweenType.easeInOutBack).setOnComplete(() =>
            {
                heartObj.gameObject.SetActive(false);
                LifeSystemDisplay.updateLifeType = true;
                updateLifeDisplay(lives);

                CloseLevelObjective();

            });

            LeanTween.rotateLocal(heartObj.gameObject, new Vector3(0, 0, 355), 0.25f).setDelay(0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                LeanTween.rotateLocal(heartObj.gameObject, new Vector3(0, 0, 5), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                {
                    LeanTween.rotateLocal(heartObj.gameObject, new Vector3(0, 0, 355), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                    {
                        LeanTween.rotateLocal(heartObj.gameObject, new Vector3(0, 0, 5), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                        {
                            LeanTween.rotateLocal(heartObj.gameObject, new Vector3(0, 0, 0), 0.25f).setEase(LeanTweenType.easeInOutQuad);
                        });
                    });
                });
            });

        }
        else
        {
            // Takes x and z from heartObj, not from the infinity icon itself.
            infiniteObj.transform.localPosition = new Vector3(heartObj.transform.localPosition.x, -800, heartObj.transform.localPosition.z);
            heartObj.gameObject.SetActive(false);
            infiniteObj.gameObject.SetActive(true);

            infiniteObj.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            LeanTween.scale(infiniteObj.gameObject, new Vector3(2.5f, 2.5f, 2.5f), 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.move(infiniteObj.gameObject, infiniteDisplay.transform.position, 0.5f).setDelay(2).setEase(LeanTweenType.easeInOutBack);
            // Shrinks from 2.5 to normal scale, not zero; its completion at 3 s hides the icon,
            // sets updateLifeType and closes the dialog.
            LeanTween.scale(infiniteObj.gameObject, Vector3.one, 1).setDelay(2).setEase(LeanTweenType.easeInOutBack).setOnComplete(() =>
            {
                infiniteObj.gameObject.SetActive(false);
                LifeSystemDisplay.updateLifeType = true;

                CloseLevelObjective();

            });

            LeanTween.rotateLocal(infiniteObj.gameObject, new Vector3(0, 0, 355), 0.25f).setDelay(0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                LeanTween.rotateLocal(infiniteObj.gameObject, new Vector3(0, 0, 5), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                {
                    LeanTween.rotateLocal(infiniteObj.gameObject, new Vector3(0, 0, 355), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                    {
                        LeanTween.rotateLocal(infiniteObj.gameObject, new Vector3(0, 0, 5), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                        {
                            LeanTween.rotateLocal(infiniteObj.gameObject, new Vector3(0, 0, 0), 0.25f).setEase(LeanTweenType.easeInOutQuad);
                        });
                    });
                });
            });
        }
    }

}
