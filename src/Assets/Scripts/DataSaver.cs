/*
 * Mirrors the player's PlayerPrefs progress to and from CloudSave as one JSON document. Start asks
 * CloudSave.Load for the saved copy. checkAfterFileDownloaded replaces local prefs with that copy
 * only when its level is higher than the local one, then raises dataRestored. setData reads the
 * same prefs the other way, takes gold from StartScript and lives from LifeSystem, and hands the
 * JSON to CloudSave.Save. setData and restoreData mirror each other section by section, so a new
 * saved field needs a line in both.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

// Saves the player's progress (DataToSave) to the cloud save, and at start restores a saved game
// that is further on than the prefs (a new install, cleared data).
public class DataSaver : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake, so getInstance returns the last DataSaver to wake; it is null
    /// before any has woken.
    /// </summary>
    private static DataSaver instance = null;

    // True once the saved game has been downloaded and restored, or found missing; the story waits for it.
    public static bool dataRestored = false;

    /// <summary>
    /// Stamped into the PlayerInfo of every save that setData writes.
    /// </summary>
    const int saveVersion = 1;

    /// <summary>
    /// Static fields outlive scene loads, so each new DataSaver clears dataRestored here; anything
    /// waiting on it then holds until this instance's download answers.
    /// </summary>
    void Awake()
    {
        instance = this;
        dataRestored = false;
    }

    /// <summary>
    /// Start runs after every Awake in the scene, so instance is already set when the load callback
    /// fires.
    /// </summary>
    void Start()
    {
        CloudSave.Load(checkAfterFileDownloaded);
    }

    public static DataSaver getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Builds a full snapshot and uploads it, so each call overwrites the cloud copy with the
    /// current local state. Keys missing from PlayerPrefs read as 0 or an empty string and are
    /// saved as such.
    /// </summary>
    public void setData()
    {
        DataToSave data = new DataToSave();

        data.playerInfoObj = new PlayerInfo();
        data.playerInfoObj.saveVersion = saveVersion;
        data.playerInfoObj.playerOnLevel = PlayerPrefs.GetInt("PlayerOnLevel");
        data.playerInfoObj.curMoney = StartScript.GetGoldCoins();
        data.playerInfoObj.forceFirstShop = PlayerPrefs.GetInt("FORCEFIRSTBTN");

        data.levels = new List<PlayerLevel>();
        // One entry per level from 1 to playerOnLevel inclusive: at playerOnLevel 3 the list holds
        // LevelIds 1, 2 and 3, and at 0 it is empty.
        for (int levelNo = 1; levelNo <= data.playerInfoObj.playerOnLevel; levelNo++)
        {
            PlayerLevel level = new PlayerLevel();
            level.LevelId = levelNo;
            for (int star = 1; star <= 3; star++)
            {
                // Star is the sum of the three achieved flags, so flags 1, 0, 1 give Star 2.
                level.Star += PlayerPrefs.GetInt("Level" + levelNo + "_Star" + star + "_Achieved");
            }
            data.levels.Add(level);
        }

        data.boostersInfo = new BoostersInfo();
        data.boostersInfo.Bomb = PlayerPrefs.GetInt("BombBooster");
        data.boostersInfo.HStripe = PlayerPrefs.GetInt("HStripeBooster");
        data.boostersInfo.Pick = PlayerPrefs.GetInt("Pick");
        data.boostersInfo.ColorSwap = PlayerPrefs.GetInt("ColorSwap");
        data.boostersInfo.MagicBall = PlayerPrefs.GetInt("MagicBall");
        data.boostersInfo.Shuffler = PlayerPrefs.GetInt("Shuffler");

        data.energyInfoObj = new EnergyInfo();
        data.energyInfoObj.LastFuelTime = PlayerPrefs.GetString("LastFuelTime");
        // Lives come from LifeSystem's current count rather than from a pref; restoreData writes
        // them back under the TotalFuel key.
        data.energyInfoObj.TotalFuel = LifeSystem.getInstance().getCurrentLifeCount();
        data.energyInfoObj.tempMaxLife = PlayerPrefs.GetInt("tempMaxLife");
        data.energyInfoObj.UnlimitedLifeTime = PlayerPrefs.GetString("UnlimitedLifeTime");
        data.energyInfoObj.UnlimitedLifeOn = PlayerPrefs.GetInt("UnlimitedLifeOn");

        data.gameInfoObj = new GameInfo();
        data.gameInfoObj.NotifPermTaken = PlayerPrefs.GetInt("NotifPermTaken");
        data.gameInfoObj.level80Done = PlayerPrefs.GetInt("Level80Done");
        data.gameInfoObj.RateMeShown = PlayerPrefs.GetInt("RATEMESHOWN");
        data.gameInfoObj.MuteSFXSetting = PlayerPrefs.GetInt("MuteSFXSetting");
        data.gameInfoObj.MuteMusicSetting = PlayerPrefs.GetInt("MuteMusicSetting");
        data.gameInfoObj.HintsOff = PlayerPrefs.GetInt("HintsOff");
        data.gameInfoObj.autoHintsSwitchedOff = PlayerPrefs.GetInt("autoHintsSwitchedOff");

        data.dailyRewardObj = new DailyRewardInfo();
        data.dailyRewardObj.dailyRewardDate = PlayerPrefs.GetString("dailyRewardDate");
        data.dailyRewardObj.DailyRewardDays = PlayerPrefs.GetInt("DailyRewardDays");

        data.tutInfoObj = new TutorialInfo();
        data.tutInfoObj.bombBoosterOnLoad = PlayerPrefs.GetInt("introBombBoosterOnLoad");
        data.tutInfoObj.stripeBoosterOnLoad = PlayerPrefs.GetInt("introStripeBoosterOnLoad");
        data.tutInfoObj.tutorial1Done = PlayerPrefs.GetInt("Tutorial1Done");
        data.tutInfoObj.tutorial2Done = PlayerPrefs.GetInt("Tutorial2Done");
        data.tutInfoObj.tutorial4Done = PlayerPrefs.GetInt("Tutorial4Done");
        data.tutInfoObj.tutorial7Done = PlayerPrefs.GetInt("Tutorial7Done");
        data.tutInfoObj.tutorial10Done = PlayerPrefs.GetInt("Tutorial10Done");
        data.tutInfoObj.tutorial11Done = PlayerPrefs.GetInt("Tutorial11Done");
        data.tutInfoObj.tutorial12Done = PlayerPrefs.GetInt("tutorial12Done");
        data.tutInfoObj.tutorial13Done = PlayerPrefs.GetInt("tutorial13Done");
        data.tutInfoObj.lockMagicBooster = PlayerPrefs.GetInt("lockMagicBooster");
        data.tutInfoObj.lockColorSwap = PlayerPrefs.GetInt("lockColorSwap");
        data.tutInfoObj.lockPickBooster = PlayerPrefs.GetInt("lockPickBooster");
        data.tutInfoObj.lockShuffleBooster = PlayerPrefs.GetInt("lockShuffleBooster");

        data.bossInfoObj = new BossesInfo();
        data.bossInfoObj.forceBossOnMenu2 = PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss2");
        data.bossInfoObj.forceBossOnMenu3 = PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss3");
        data.bossInfoObj.forceBossOnMenu4 = PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss4");
        data.bossInfoObj.introPeakyPirate = PlayerPrefs.GetInt("BOSS20INTRO");
        data.bossInfoObj.introSillyPool = PlayerPrefs.GetInt("BOSS40INTRO");
        data.bossInfoObj.introWickedWoddy = PlayerPrefs.GetInt("BOSS60INTRO");
        data.bossInfoObj.introKingPin = PlayerPrefs.GetInt("BOSS80INTRO");

        // StartScript.FTUE_LOG keeps each step under its FTUEInfo name.
        data.ftueInfoObj = new FTUEInfo();
        // Reflection copies each public field of FTUEInfo from the pref with the same name, so
        // renaming a field changes its key. The fields must be int, both for SetValue here and for
        // the cast in restoreData.
        foreach (FieldInfo step in typeof(FTUEInfo).GetFields())
        {
            step.SetValue(data.ftueInfoObj, PlayerPrefs.GetInt(step.Name));
        }

        CloudSave.Save(JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Callback for CloudSave.Load. When ok is false the local prefs are kept and dataRestored is
    /// still set, so a failed download does not hold the story up.
    /// </summary>
    public void checkAfterFileDownloaded(bool ok, string data)
    {
        if (ok)
        {
            DataToSave saved = JsonUtility.FromJson<DataToSave>(data);
            // Progress is judged by level alone. A save at level 12 replaces local prefs at level
            // 10, but a save at an equal or lower level is ignored even if its other fields
            // differ.
            if (saved.playerInfoObj.playerOnLevel > PlayerPrefs.GetInt("PlayerOnLevel"))
            {
                restoreData(saved);
            }
        }
        // This is set only after any restore has finished, so readers of the flag see the restored
        // prefs.
        dataRestored = true;

        // The story ended while the download was still going: go on to the menu now.
        if (LoadingScreen.showingCloudLoading)
        {
            StartScript.getInstance().loadingObj.hideCloudSyncText();
            StartScript.loadLevel("MenuScene", null);
        }
    }

    /// <summary>
    /// Overwrites local prefs from a downloaded save, section by section, in the same order that
    /// setData reads them.
    /// </summary>
    void restoreData(DataToSave data)
    {
        PlayerPrefs.SetInt("PlayerOnLevel", data.playerInfoObj.playerOnLevel);
        // Gold goes through StartScript rather than a pref key, matching how setData reads it.
        StartScript.SetGoldCoins(data.playerInfoObj.curMoney);
        PlayerPrefs.SetInt("FORCEFIRSTBTN", data.playerInfoObj.forceFirstShop);

        // Stars are rebuilt as the first N flags. Star 2 sets Star1 and Star2 to 1 and Star3 to 0,
        // whichever flags were set when the save was made.
        foreach (PlayerLevel level in data.levels)
        {
            for (int star = 1; star <= 3; star++)
            {
                PlayerPrefs.SetInt("Level" + level.LevelId + "_Star" + star + "_Achieved", star <= level.Star ? 1 : 0);
            }
        }

        PlayerPrefs.SetInt("BombBooster", data.boostersInfo.Bomb);
        PlayerPrefs.SetInt("HStripeBooster", data.boostersInfo.HStripe);
        PlayerPrefs.SetInt("Pick", data.boostersInfo.Pick);
        PlayerPrefs.SetInt("ColorSwap", data.boostersInfo.ColorSwap);
        PlayerPrefs.SetInt("MagicBall", data.boostersInfo.MagicBall);
        PlayerPrefs.SetInt("Shuffler", data.boostersInfo.Shuffler);

        PlayerPrefs.SetString("LastFuelTime", data.energyInfoObj.LastFuelTime);
        PlayerPrefs.SetInt("TotalFuel", data.energyInfoObj.TotalFuel);
        PlayerPrefs.SetInt("tempMaxLife", data.energyInfoObj.tempMaxLife);
        PlayerPrefs.SetString("UnlimitedLifeTime", data.energyInfoObj.UnlimitedLifeTime);
        PlayerPrefs.SetInt("UnlimitedLifeOn", data.energyInfoObj.UnlimitedLifeOn);

        PlayerPrefs.SetInt("NotifPermTaken", data.gameInfoObj.NotifPermTaken);
        PlayerPrefs.SetInt("Level80Done", data.gameInfoObj.level80Done);
        PlayerPrefs.SetInt("RATEMESHOWN", data.gameInfoObj.RateMeShown);
        PlayerPrefs.SetInt("MuteSFXSetting", data.gameInfoObj.MuteSFXSetting);
        PlayerPrefs.SetInt("MuteMusicSetting", data.gameInfoObj.MuteMusicSetting);
        PlayerPrefs.SetInt("HintsOff", data.gameInfoObj.HintsOff);
        PlayerPrefs.SetInt("autoHintsSwitchedOff", data.gameInfoObj.autoHintsSwitchedOff);

        PlayerPrefs.SetString("dailyRewardDate", data.dailyRewardObj.dailyRewardDate);
        PlayerPrefs.SetInt("DailyRewardDays", data.dailyRewardObj.DailyRewardDays);

        PlayerPrefs.SetInt("introBombBoosterOnLoad", data.tutInfoObj.bombBoosterOnLoad);
        PlayerPrefs.SetInt("introStripeBoosterOnLoad", data.tutInfoObj.stripeBoosterOnLoad);
        PlayerPrefs.SetInt("Tutorial1Done", data.tutInfoObj.tutorial1Done);
        PlayerPrefs.SetInt("Tutorial2Done", data.tutInfoObj.tutorial2Done);
        PlayerPrefs.SetInt("Tutorial4Done", data.tutInfoObj.tutorial4Done);
        PlayerPrefs.SetInt("Tutorial7Done", data.tutInfoObj.tutorial7Done);
        PlayerPrefs.SetInt("Tutorial10Done", data.tutInfoObj.tutorial10Done);
        PlayerPrefs.SetInt("Tutorial11Done", data.tutInfoObj.tutorial11Done);
        PlayerPrefs.SetInt("tutorial12Done", data.tutInfoObj.tutorial12Done);
        PlayerPrefs.SetInt("tutorial13Done", data.tutInfoObj.tutorial13Done);
        PlayerPrefs.SetInt("lockMagicBooster", data.tutInfoObj.lockMagicBooster);
        PlayerPrefs.SetInt("lockColorSwap", data.tutInfoObj.lockColorSwap);
        PlayerPrefs.SetInt("lockPickBooster", data.tutInfoObj.lockPickBooster);
        PlayerPrefs.SetInt("lockShuffleBooster", data.tutInfoObj.lockShuffleBooster);

        PlayerPrefs.SetInt("ForceBossOnMenuDoneBoss2", data.bossInfoObj.forceBossOnMenu2);
        PlayerPrefs.SetInt("ForceBossOnMenuDoneBoss3", data.bossInfoObj.forceBossOnMenu3);
        PlayerPrefs.SetInt("ForceBossOnMenuDoneBoss4", data.bossInfoObj.forceBossOnMenu4);
        PlayerPrefs.SetInt("BOSS20INTRO", data.bossInfoObj.introPeakyPirate);
        PlayerPrefs.SetInt("BOSS40INTRO", data.bossInfoObj.introSillyPool);
        PlayerPrefs.SetInt("BOSS60INTRO", data.bossInfoObj.introWickedWoddy);
        PlayerPrefs.SetInt("BOSS80INTRO", data.bossInfoObj.introKingPin);

        // This is the same reflection walk as in setData, writing each FTUEInfo field back under
        // its own name.
        foreach (FieldInfo step in typeof(FTUEInfo).GetFields())
        {
            PlayerPrefs.SetInt(step.Name, (int)step.GetValue(data.ftueInfoObj));
        }

        // Writes the restored prefs to disk at once rather than waiting for Unity's own save on
        // quit.
        PlayerPrefs.Save();
    }
}
