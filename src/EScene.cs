/// <summary>
/// Scenes by name, valued 0 to 5 in declaration order here.
/// </summary>
public enum EScene
{
    InitialScene,
    MenuScene,
    GameScene,
    TutoScene,
    LHTutoScene,
    MeepleSlotViewerScene
}
