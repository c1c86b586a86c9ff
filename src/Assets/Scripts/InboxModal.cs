/*
 * Manages the inbox dialog. It fills a fixed pool of message rows with gift or request entries and
 * hides rows as they are handled. It keeps an unread count on a notification icon and mirrors it
 * to HUD text through the social modal. The invite and send-lives actions close the dialog first,
 * then open their menu modal after a short delay. The static instance is set in Start, so
 * getInstance returns null before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class InboxModal : MonoBehaviour {
	public GameObject dialogBox;
	public Vector3 inActivePosition;
	public Vector3 activePosition;
	public RectTransform backLay;
	public RectTransform messageListObj;
	public RectTransform noMessageBox;
	public MessageInbox[] messageInboxList;
	public RectTransform notifIcon;
	public Text notifIconText;
	public int totalActiveMessages;
	public static InboxModal instance;
	public socialModalScript SocialModalObj;
	public Text HUDNotifText;
	
	public static InboxModal getInstance()
	{
		return instance;
	}
	
	void Start () {
		instance = this;
	}
	public void invite ()
	{
    CloseLevelObjective();
		LeanTween.delayedCall (0.2f, () => {
			MenuManager.getInstance().DisplayInviteModal();
		});
	}
	public void sendLives()
	{
    CloseLevelObjective();
		LeanTween.delayedCall (0.2f, () => {
			MenuManager.getInstance().DisplaySendLivesModal();
		});
	}
	public void AddMessage (int msgType, string FB_ID, string playerName, string FB_PlayerID)
	{
		// When every row is in use, the new message is dropped and the count is left unchanged.
		if (totalActiveMessages < messageInboxList.Length)
		{
			int slot = 0;
			// Takes the first inactive row among the first totalActiveMessages rows. For example,
			// with rows 0–2 active and a count of 3, slot ends at 3.
			while (slot < totalActiveMessages && messageInboxList[slot].gameObject.activeSelf)
				slot++;
			totalActiveMessages += 1;
			messageListObj.gameObject.SetActive (true);
			notifIcon.gameObject.SetActive (true);
			notifIconText.text = totalActiveMessages + "";
      noMessageBox.gameObject.SetActive(false);
      messageInboxList[slot].gameObject.SetActive(true);

			// A msgType of 0 makes a gift; any other value makes a request.
			if (msgType == 0)
			{
				messageInboxList[slot].init (MessageInbox.TypeOfMessage.Gift, FB_ID, playerName, slot, FB_PlayerID);
			}
			else
			{
				messageInboxList[slot].init (MessageInbox.TypeOfMessage.Request, FB_ID, playerName, slot, FB_PlayerID);
			}
			
			SocialModalObj.updateMessageCounter (HUDNotifText);
		}
	}
	public void RemoveMessage (int messageNumber)
	{
		if (totalActiveMessages >= 0)
		{
			totalActiveMessages -= 1;
			notifIconText.text = totalActiveMessages + "";
			// When the count reaches zero, the list and icon are swapped for the empty-inbox box.
			if (totalActiveMessages <= 0)	
			{
				messageListObj.gameObject.SetActive (false);
				notifIcon.gameObject.SetActive (false);
        noMessageBox.gameObject.SetActive(true);
			}
			messageInboxList[messageNumber].gameObject.SetActive (false);
		}
		SocialModalObj.updateMessageCounter (HUDNotifText);
	}
	public void TriggerSendLivesButton ()
	{
    CloseLevelObjective();
		LeanTween.delayedCall (0.5f, () => {
			MenuManager.getInstance().DisplaySendLivesModal();
		});
	}
	public void CloseLevelObjective ()
	{
		AudioManager.PlayUIClick1 ();
    
    ZipsackMenu.getInstance().modalToMap();
    
		// The dialog is deactivated only after its slide-out tween finishes.
		LeanTween.moveLocal (dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
			dialogBox.SetActive (false);
		});
		// Stops any fade still running on the backdrop, so it cannot compete with this fade to
		// zero.
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0f, 0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
			backLay.gameObject.SetActive (false);
		});
		
	}
}
