/*
 * Cheat that jumps straight to the meeple slot viewer scene. It first attaches a loading screen
 * over the offline menu if none exists. Then it changes scene without a transition and calls
 * RemoveAllScreen with the loading and cheat screens listed.
 */
using Allalor.Igloo.CheatManager;
using allalor.screenmanager;

public class Cheats_MeepleViewer
{
    [Cheat("Meeple Viewer", "Load Scene", false, null, 0)]
    public static void LoadScene()
    {
        if (ScreenManager.Instance.GetScreen(EScreen.LoadingScreen) == null)
        {
            LoadingScreen l_LoadingScreen = ScreenManager.Instance.AttachScreen(EScreen.LoadingScreen, EScreen.OfflineMenuScreen, null, true) as LoadingScreen;
        }

        GameSceneManager.Instance.ChangeSceneWithoutTransition(EScene.MeepleSlotViewerScene, null);
        ScreenManager.Instance.RemoveAllScreen(new System.Collections.Generic.List<EScreen>() { EScreen.LoadingScreen, EScreen.CheatScreen });
    }
}
