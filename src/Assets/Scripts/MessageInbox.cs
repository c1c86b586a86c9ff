using UnityEngine;
using UnityEngine.UI;

// One message of the inbox: a friend's gift of a life, or a friend's request for one.
public class MessageInbox : MonoBehaviour {
	public enum TypeOfMessage {
		Gift,
		Request
	}

	public Text playerNameText;
	public GameObject giftIcon;
	public GameObject requestIcon;
	public TypeOfMessage messageType;
	public string fbId;
	public string fbPlayerId;
	public int messageIndex;

	/// <summary>
	/// Exactly one of the two icons ends up visible, because the type is either Gift or Request.
	/// </summary>
	public void init (TypeOfMessage type, string FB_ID, string playerName, int index, string FB_PlayerID)
	{
		messageType = type;
		fbId = FB_ID;
		fbPlayerId = FB_PlayerID;
		messageIndex = index;
		playerNameText.text = playerName;
		giftIcon.SetActive (type == TypeOfMessage.Gift);
		requestIcon.SetActive (type == TypeOfMessage.Request);
	}
}
