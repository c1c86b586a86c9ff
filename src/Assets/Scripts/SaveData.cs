/*
 * Defines the shape of one save record. DataToSave is the root and holds one object per section:
 * player, levels, boosters, energy, game settings, daily reward, tutorial, bosses and FTUE events.
 * Every class carries [System.Serializable] and exposes public fields, so Unity's serializer can
 * walk the whole tree. The classes hold no logic. Many fields are ints and times are strings, so
 * what their values mean is set by the code that fills them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DataToSave
{
    public PlayerInfo playerInfoObj;    
                                        
    /// <summary>
    /// Per-level progress is stored as LevelId and Star pairs; nothing here sorts the list, bounds
    /// Star or stops two entries from sharing a LevelId.
    /// </summary>
    public List<PlayerLevel> levels;

    public BoostersInfo boostersInfo;
    public EnergyInfo energyInfoObj;    
    public GameInfo gameInfoObj;
    public DailyRewardInfo dailyRewardObj;
    public TutorialInfo tutInfoObj;
    public BossesInfo bossInfoObj;
    public FTUEInfo ftueInfoObj;
}
/// <summary>
/// Every nested class needs this attribute too; without it, Unity's serializer skips the field of
/// that type in DataToSave and that section is not written.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
    public int saveVersion;             
    public int GDPRAccepted;
    public int playerOnLevel;
    public int curMoney;
    public int daysForShop;             
    public string lastShopDay;          
    public int forceFirstShop;
}
[System.Serializable]
public class PlayerLevel
{
    public int LevelId;
    public int Star;
}
[System.Serializable]
public class BoostersInfo
{
    public int Bomb;
    public int HStripe;
    public int Pick;
    public int ColorSwap;
    public int MagicBall;
    public int Shuffler;
}
[System.Serializable]
public class EnergyInfo
{
    /// <summary>
    /// Times are held as strings because Unity's built-in serializer does not handle DateTime; the
    /// text format is whatever the writing code chooses, and it must match when parsed back.
    /// </summary>
    public string LastFuelTime;
    public int TotalFuel;
    public int tempMaxLife;             
    public string UnlimitedLifeTime;    
    public int UnlimitedLifeOn;       
}
[System.Serializable]
public class GameInfo
{
    public int LaunchTimes;             
    public int PlaySessions;            
    public int NotifPermTaken;          
    public int level80Done;             
    public int RateMeShown;
    public int MuteSFXSetting;          
    public int MuteMusicSetting;        
    public int HintsOff;
    public int autoHintsSwitchedOff;
}
[System.Serializable]
public class DailyRewardInfo
{
    public string dailyRewardDate;
    public int claimedGifts;            
    public int DailyRewardDays;         
                                        
    public string targetDailyRewardDate;
}
[System.Serializable]
public class TutorialInfo
{
    public int bombBoosterOnLoad;
    public int stripeBoosterOnLoad;
    public int tutorial1Done;
    public int tutorial2Done;
    public int tutorial4Done;
    public int tutorial7Done;
    public int tutorial10Done;
    public int tutorial11Done;
    public int tutorial12Done;
    public int tutorial13Done;
    public int lockMagicBooster;        
    public int lockColorSwap;           
    public int lockPickBooster;
    public int lockShuffleBooster;
}
[System.Serializable]
public class BossesInfo
{
    public int forceBossOnMenu1;        
    public int forceBossOnMenu2;        
    public int forceBossOnMenu3;
    public int forceBossOnMenu4;        
    public int introPeakyPirate;
    public int introSillyPool;
    public int introWickedWoddy;
    public int introKingPin;
}
/// <summary>
/// Holds one int per named event, and the upper-case field names become the serialized keys, so
/// renaming a field means older saves no longer fill it.
/// </summary>
[System.Serializable]
public class FTUEInfo
{
    public int GAME_LAUNCH;
    public int LEVEL_POP_UP_ACCEPT;
    public int LEVEL_POP_UP_CLOSE;
    public int GAME_LOAD_START;
    public int MENU_LOAD_START;
    public int STORY_LOAD_START;
    public int GAME_LOAD_OVER;
    public int STORY_LOAD_OVER;
    public int STORY_START;
    public int STORY_SKIP;
    public int STORY_OVER;
    public int MENU_LOAD_COMPLETE;
    public int LEVEL_POP_UP;
    public int DAILY_REWARD_SHOWN;
    public int DAILY_REWARD_CLAIMED;
    public int DAILY_REWARD_CLOSED;
    public int BOSS_INTRO;
    public int BOSS_EXIT;
    public int TUTORIAL_STEP_1;
    public int TUTORIAL_STEP_2;
    public int TUTORIAL_STEP_3;
    public int TUTORIAL_STEP_4;
    public int TUTORIAL_STEP_5;
    public int TUTORIAL_STEP_6;
    public int GAME_WON;
    public int GAME_LOST;
    public int GAME_WON_NEXT;
    public int GAME_WON_RETRY;
    public int GAME_WON_CLOSE;
    public int PAUSE_EXIT;
    public int FTUE_COMPLETE;
}
