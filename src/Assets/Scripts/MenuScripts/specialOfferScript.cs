using UnityEngine;

// The special offer: its button shows after the first won level and again after some played levels; it opens the shop.
public class specialOfferScript : MonoBehaviour {
    public GameObject offerBtn;
    const int shopSessionsNeeded = 5;
    private static specialOfferScript instance;

    public static specialOfferScript getInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    // One more played level.
    public static void increaseShopSession(int sessions)
    {
        PlayerPrefs.SetInt("ShopSessions", PlayerPrefs.GetInt("ShopSessions") + sessions);
    }

    public void makeBtnVisible()
    {
        offerBtn.SetActive(PlayerPrefs.GetInt("FORCEFIRSTBTN") == 1 || PlayerPrefs.GetInt("ShopSessions") >= shopSessionsNeeded);
    }

    public void handlePopUp()
    {
        PlayerPrefs.SetInt("FORCEFIRSTBTN", 2);
        PlayerPrefs.SetInt("ShopSessions", 0);
        offerBtn.SetActive(false);
        InAppModal.getInstance().showInAppModal();
        InAppModal.getInstance().activateGold();
    }
}
