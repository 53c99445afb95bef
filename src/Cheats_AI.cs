/*
 * Cheat command that starts an offline game with up to six AI players, one for each text field.
 * Each field holds a level letter; AddPlayer turns it into a player and returns the next free id.
 * Ids therefore stay consecutive even when fields are skipped. With at least two players it builds
 * the game state, loads the game, marks it as an AI test, and clears the Main, Dialog and Hud
 * screen layers.
 */
using UnityEngine;
using Allalor.Igloo.CheatManager;

public class Cheats_AI
{
	/// <summary>
	/// The prompt text is also the default value of each field, so a field left untouched counts as
	/// "None".
	/// </summary>
	const string DEFAULT = "\"N\"one |\"E\"asy | \"M\"edium | \"H\"ard";
	static int m_AICount;
	#region AI Cheats
	[Cheat("AI", "Start AI Functional Test", false, new object[] { DEFAULT, DEFAULT, DEFAULT, DEFAULT, DEFAULT, DEFAULT })]
	public static void TriggerAIFunctionalTest(string AI1Level, string AI2Level, string AI3Level, string AI4Level, string AI5Level, string AI6Level)
	{
		int lCount = 0;
		// The reset and the added players stay in place even when the method returns early for
		// having fewer than two players.
		MonoSingleton<GameManager>.Instance.GameInfo.Reset("GameManager");
		MonoSingleton<GameManager>.Instance.GameInfo.IsOnline = false;

		lCount = AddPlayer(lCount, AI1Level);
		lCount = AddPlayer(lCount, AI2Level);
		lCount = AddPlayer(lCount, AI3Level);
		lCount = AddPlayer(lCount, AI4Level);
		lCount = AddPlayer(lCount, AI5Level);
		lCount = AddPlayer(lCount, AI6Level);

		if (lCount < 2)
			return;

		MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.MakeEventVersion();
		MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.StartColorAssignment();
		MonoSingleton<GameManager>.Instance.LoadGame();

		MonoSingleton<GameManager>.Instance.GameInfo.IsAIFunctionalTest = true;

		Debug.Log("TestCheat");
		MonoSingleton<CheatManager>.Instance.HideCheats();
		MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveAllScreenOnLayer("Main");
		MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveAllScreenOnLayer("Dialog");
		MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.RemoveAllScreenOnLayer("Hud");
	}

	/// <summary>
	/// Upper and lower case are both accepted. Any unrecognized text also adds nobody and leaves
	/// the id unchanged. With fields "E", "N", "H", the result is "AI 1 (Easy)" with id 0 and "AI 2
	/// (Hard)" with id 1, for a count of 2.
	/// </summary>
	static int AddPlayer(int aId, string aAILevel)
	{
		int lId = aId;
		ECreatePlayerType lType = ECreatePlayerType.None;
		string lAIName = "AI " + (lId + 1).ToString();
		if (aAILevel == DEFAULT || aAILevel == "N" || aAILevel == "n")
			return lId;

		if (aAILevel == "E" || aAILevel == "e")
		{
			lAIName += " (Easy)";
			lType = ECreatePlayerType.AIEasy;
		}
		else if (aAILevel == "M" || aAILevel == "m")
		{
			lAIName += " (Medium)";
			lType = ECreatePlayerType.AIMedium;
		}
		else if (aAILevel == "H" || aAILevel == "h")
		{
			lAIName += " (Hard)";
			lType = ECreatePlayerType.AIHard;
		}
		if (lType == ECreatePlayerType.None)
			return lId;
		// The same value is passed for all three id arguments.
		MonoSingleton<GameManager>.Instance.GameInfo.AddPlayer(lType, lAIName, lId, lId, lId);
		return lId + 1;

	}
	#endregion
}
