/*
 * Shows one daily-bonus day slot. setActiveType picks a gold or heart sprite from MenuManager
 * according to the claim state, shows a tick once the bonus is claimed, pulses the slot while it
 * is claimable and writes the amount text.
 */
using UnityEngine;
using UnityEngine.UI;

public class dailyBonusElement : MonoBehaviour {
    public Text currDayText;
    public pulseScript pulseObj;
    public Image curBtn;
    public Text amtText;
    public Image tickObj;

    private void callDefaults()
    {

    }

    /// <summary>
    /// Turning the pulse off cancels its LeanTween tweens and resets the scale to one, so the slot
    /// does not stay frozen mid-pulse.
    /// </summary>
    public void setActivePulse(bool _status)
    {
        pulseObj.enabled = _status;
        if (_status)
        {
            pulseObj.startPulseParam(new Vector3(1.05f, 1.05f, 1.05f), 1);
        }
        else
        {
            LeanTween.cancel(pulseObj.gameObject);
            pulseObj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Types other than 0 or 1 and states other than 0 to 2 leave the current sprite unchanged. The
    /// amount is still written, for example 50 becomes "+ 50".
    /// </summary>
    public void setActiveType(int type, int amount, int claimState)//0-gold,1-heart//0 active,1 claimed,2 not achived
    {
        callDefaults();
        // Clears any tick left from an earlier call; only the claimed state turns it back on.
        tickObj.gameObject.SetActive(false);
        if (type == 0)
        {
            if(claimState==0)
            {
                curBtn.sprite = MenuManager.getInstance().GoldActive;
            }

            else if (claimState == 1)
            {
                curBtn.sprite = MenuManager.getInstance().GoldAchived;
                tickObj.gameObject.SetActive(true);
            }

            else if (claimState == 2)
            {
                curBtn.sprite = MenuManager.getInstance().GoldNotAchived;
            }
        }
        else if(type==1)
        {
            if (claimState == 0)
            {
                curBtn.sprite = MenuManager.getInstance().HeartActive;
            }

            else if (claimState == 1)
            {
                curBtn.sprite = MenuManager.getInstance().HeartAchived;
                tickObj.gameObject.SetActive(true);
            }

            else if (claimState == 2)
            {
                curBtn.sprite = MenuManager.getInstance().HeartNotAchived;
            }
        }

        // Only the claimable state, 0, pulses. Claimed and not-yet-reached slots stay still at
        // normal scale.
        if (claimState == 0)
        {
            setActivePulse(true);
        }
        else
        {
            setActivePulse(false);
        }
        amtText.text = "+ " + amount.ToString();
    }
}
