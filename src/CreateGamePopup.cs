/*
 * Asks whether a new game is public or private. Each choice invokes OnCreateGameCallback, if set,
 * with false for public or true for private, then closes; closing reports nothing.
 */
using allalor.screenmanager;
using UnityEngine;

public class CreateGamePopup : BaseScreen
{
    public System.Action<bool> OnCreateGameCallback { get; set; }

    public void OnPublicClick()
    {
        if(OnCreateGameCallback != null)
        OnCreateGameCallback(false);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    }

    public void OnPrivateClick()
    {
        if (OnCreateGameCallback != null)
            OnCreateGameCallback(true);
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    }

    public void OnCloseClick()
    {
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    }
}
