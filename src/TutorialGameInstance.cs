/*
 * Sets up a tutorial game. Component creation builds a GameFlow, unloads managers, adds two Board
 * objects, loads the tutorial's initial state into GameInfo and creates a ScoreSystem from its
 * players. The full in-game animation setting is forced on and saved, and OnDestroy writes the
 * earlier value back. After the base loading coroutine finishes, TileManager.SetTypeTileLeftTuto
 * is called.
 */
using System.Collections;
using System.Linq;

public class TutorialGameInstance : GameInstance
{
    bool m_PreviusFullInGameAnim;

    public TutorialGameInstance()
        : base()
    {

    }
    protected override void CreateAllBaseComponents()
    {
        GameFlow = new GameFlow();
        GameFlow.Initialize();
        
        UnloadAllManagers();

        var go = new UnityEngine.GameObject("BoardCopyAI");
        m_BoardCopy = go.AddComponent<Board>();

        var goGraph = new UnityEngine.GameObject("BoardGraphCopyAI");
        m_BoardGraphCopy = goGraph.AddComponent<Board>();

        var lStateInfo = TutorialManager.Instance.GetInitialState();
        MonoSingleton<GameManager>.Instance.GameInfo.SetIsTutorial(true);
        MonoSingleton<GameManager>.Instance.GameInfo.FillGameStateFromData(lStateInfo);
        MonoSingleton<GameManager>.Instance.GameInfo.CheckFillGameStateFromBinary();
        // Built after the state is filled, from the players in PlayersBySlotIndex at that point.
        ScoreSystem = new ScoreSystem(MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex.Values.Cast<CarcPlayer>().ToList());
        // The earlier value is kept before it is overwritten, so that OnDestroy can write it back.
        m_PreviusFullInGameAnim = MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim;
        MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim = true;
        MonoSingleton<IglooSaveGameManager>.Instance.SaveSettings();
    }

    protected override IEnumerator LoadGameComponentsCoroutine()
    {
        yield return StartCoroutine(base.LoadGameComponentsCoroutine());
        MonoSingleton<TileManager>.Instance.SetTypeTileLeftTuto();
    }

    protected override void OnDestroy()
    {
        // Restoring is skipped when the save manager no longer exists; base cleanup still runs
        // either way.
        if (MonoSingleton<IglooSaveGameManager>.Instance != null)
        {
            MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_FullInGameAnim = m_PreviusFullInGameAnim;
            MonoSingleton<IglooSaveGameManager>.Instance.SaveSettings();
        }
        base.OnDestroy();
    }
}
