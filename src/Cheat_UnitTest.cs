/*
 * Cheat commands for unit testing. They open the unit test screen or stop the running test, and
 * then hide the cheat menu. Two more commands set or reset a forced round number and round index
 * on GameManager.
 */
using UnityEngine;
using Allalor.Igloo.CheatManager;

public class Cheat_UnitTest
{
	[Cheat("Unit Test", "Display Unit Test Window")]
	public static void DisplayUnitTest()
	{
		MonoSingleton<allalor.screenmanager.ScreenManager>.Instance.AttachScreen(EScreen.UnitTestScreen);
		MonoSingleton<CheatManager>.Instance.HideCheats();
	}

	[Cheat("Unit Test", "Stop Unit Test")]
	public static void StopUnitTest()
	{
		MonoSingleton<UnitTestManager>.Instance.UnitTest_DirtyStop();
		MonoSingleton<CheatManager>.Instance.HideCheats();
	}

	[Cheat("Unit Test", "Load round", false, new object[] { 1 })]
	public static void LoadRound(int aRound)
	{
		MonoSingleton<GameManager>.Instance.Cheat_LoadRound = aRound;
		// The index is reset to 0 whenever the round is set.
		MonoSingleton<GameManager>.Instance.Cheat_IndexRound = 0;
	}

	[Cheat("Unit Test", "Reset Load round")]
	public static void ResetRound()
	{
		// The reset uses -1 as the round, and the index goes back to 0 again.
		MonoSingleton<GameManager>.Instance.Cheat_LoadRound = -1;
		MonoSingleton<GameManager>.Instance.Cheat_IndexRound = 0;
	}
}
