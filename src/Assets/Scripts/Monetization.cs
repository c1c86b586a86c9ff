using UnityEngine;

// The in-game offers: extra moves (or time) for a rewarded ad when the level is nearly lost, and a prompt
// to use the power-ups the player owns. While an offer is open, shooting and turning wait; the clock of a
// time level runs only while the extra moves offer is hidden.
public class Monetization : MonoBehaviour
{
    public static bool shownAddMoves;
    public static bool shownPowerUpOnce;
    public static bool showingPowerUpPopUp;
    // Set while the rewarded ad is watched for extra moves; StartScript gives the reward when it finishes.
    public static bool watchingForExtraMoves;

    public bool canShowExtraMoves = true;
    public bool canShowPowerUp = true;
    public bool hidden = true;
    // The tap that closes an offer does not shoot.
    public bool closeAddMoves;
    public bool closePowerUp;

    public GameObject extraMovesWindow;
    public GameObject powerUpWindow;

    public void extraMovesPopUp()
    {
        if (!StartScript.UnityCheckForAd(true, StartScript.adPlacementIDs.rewardedVideo))
        {
            return;
        }
        shownAddMoves = true;
        canShowExtraMoves = false;
        hidden = false;
        extraMovesWindow.SetActive(true);
    }

    public void watchAdForExtraMoves()
    {
        watchingForExtraMoves = true;
        StartScript.UnityDisplayAd(true, StartScript.adPlacementIDs.rewardedVideo);
        closeExtraMoves();
    }

    public void closeExtraMoves()
    {
        extraMovesWindow.SetActive(false);
        closeAddMoves = true;
        canShowExtraMoves = true;
        hidden = true;
    }

    public void giveExtraMoves()
    {
        GameManager.added3Moves = true;
        if (LevelData.isTimeLevel)
        {
            LevelData.currentTime += 10;
            HUDS.UpdateTimeDisplay();
        }
        else
        {
            LevelData.currentMoves += 3;
            HUDS.UpdateMoveDisplay();
        }
    }

    public void showPowerUpPopUp()
    {
        if (!canShowPowerUp)
        {
            return;
        }
        canShowPowerUp = false;
        showingPowerUpPopUp = true;
        shownPowerUpOnce = true;
        closePowerUp = false;
        powerUpWindow.SetActive(true);
    }

    public void closePowerUpPopUp()
    {
        powerUpWindow.SetActive(false);
        closePowerUp = true;
        showingPowerUpPopUp = false;
        canShowPowerUp = true;
    }
}
