/*
 * Names the first-time-user and game-result steps as string constants, and logs each event as one
 * line written to the Unity console through Debug.Log, with no other output.
 */
using UnityEngine;

public static class Plugin {

	// FTUE steps, named as SaveData's FTUEInfo names them
	public const string STORY_START = "STORY_START";
	public const string STORY_SKIP = "STORY_SKIP";
	public const string STORY_OVER = "STORY_OVER";
	public const string LEVEL_POP_UP_ACCEPT = "LEVEL_POP_UP_ACCEPT";
	public const string LEVEL_POP_UP_CLOSE = "LEVEL_POP_UP_CLOSE";
	public const string TUTORIAL_STEP_1 = "TUTORIAL_STEP_1";
	public const string TUTORIAL_STEP_2 = "TUTORIAL_STEP_2";
	public const string TUTORIAL_STEP_3 = "TUTORIAL_STEP_3";
	public const string TUTORIAL_STEP_4 = "TUTORIAL_STEP_4";
	public const string TUTORIAL_STEP_5 = "TUTORIAL_STEP_5";
	public const string TUTORIAL_STEP_6 = "TUTORIAL_STEP_6";
	public const string GAME_WON = "GAME_WON";
	public const string GAME_LOST = "GAME_LOST";
	public const string GAME_WON_NEXT = "GAME_WON_NEXT";
	public const string GAME_WON_RETRY = "GAME_WON_RETRY";
	public const string GAME_WON_CLOSE = "GAME_WON_CLOSE";

	public static void logEvent(string eventName){
		Debug.Log ("Event: " + eventName);
	}

	/// <summary>
	/// For example, logEventWithParams(GAME_WON, "2") prints Event: GAME_WON (2); a null param
	/// concatenates as an empty string, which gives Event: GAME_WON ().
	/// </summary>
	public static void logEventWithParams(string eventName, string param){
		Debug.Log ("Event: " + eventName + " (" + param + ")");
	}
}
