using UnityEngine;
using UnityEngine.UI;

// The social panel: the count of inbox messages on its button.
public class socialModalScript : MonoBehaviour {

	public void updateMessageCounter (Text counter)
	{
		int messages = InboxModal.getInstance ().totalActiveMessages;
		counter.text = messages + "";
		// Hidden when there are no active messages, so zero is never shown.
		counter.gameObject.SetActive (messages > 0);
	}
}
