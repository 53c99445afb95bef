/// <summary>
/// Screen names for analytics. not_applicable comes first, so it is the zero default, followed by
/// loading screens and confirmation popups.
/// </summary>
public enum AmplitudeScreen
{
    not_applicable,
    InGame,
    LoadingLocalGame,
    LoadingLocalResumeGame,
    LoadingOnlineResumeGame,
    TutorialConfirmationPopup,
    QuitConfirmationPopup,
    LogoutConfirmationPopup,
    LeaveGameConfirmationPopup,
    ForfeitConfirmationPopup,
    DeleteSaveGameConfirmationPopup
}
