/*
 * Tracks one player agent's turn state: the meeple being placed, the slot holding it, and whether
 * a tile connection was played. It drives that state through the turn's phases of placing a tile,
 * placing a meeple and confirming. PlaceMeeple takes a pooled meeple object, debits the player's
 * stock and records the meeple on the board, and ReturnCurrentMeeple undoes those steps in the
 * same order. ConfirmTilePlacement hands the board's current tile, slot and meeple to
 * Tile.ConfirmTilePlacement, and ConfirmTilePlacementDone then clears the turn state.
 */
using UnityEngine;
using System.Collections;

public abstract class CarcAgent : Agent
{
    protected Tile m_TileWithAbbot;
    protected MeepleSlot m_CurMeepleSlot;
    protected TileConnection m_TileConnectionPlayed;
    /// <summary>
    /// Readable by anyone but replaced only inside this class; null whenever no meeple is pending
    /// for the current turn.
    /// </summary>
    public MeepleData m_CurMeeple { get; private set; }
    protected NordadexPlayer m_Player;

    public Tile TileWithAbbot
    {
        get { return m_TileWithAbbot; }
        // With debug logging on, the setter reads value.name before storing the value.
        set
        {
            if (ApplicationManager.useDebugLog) Debug.Log("Set TileWithAbbot to " + value.name);
            m_TileWithAbbot = value;
        }
    }

    public NordadexPlayer Player
    {
        get { return m_Player; }
        set { m_Player = value; }
    }

    /// <summary>
    /// True once m_TileConnectionPlayed has been assigned; EnterPlaceTile and
    /// ConfirmTilePlacementDone set it back to null.
    /// </summary>
    public bool HasPlacedTile
    {
        get { return m_TileConnectionPlayed != null; }
    }

    public CarcAgent(EPlayerType aPlayerType) : base(aPlayerType)
    {
    }

    public abstract void Clean();

    public virtual void EnterPlaceTile()
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_DESYNC_MEEPLE CarcAgent::EnterPlaceTile curMeeple is now null for player: " + m_Player.LocalPlayerID);

        // Clearing here keeps a meeple or connection from the previous turn out of this one.
        // m_CurMeepleSlot is left as is until PlaceMeeple overwrites it or a return path clears
        // it.
        m_TileConnectionPlayed = null;
        m_CurMeeple = null;
    }

    public virtual void ExitPlaceTile()
    {
        // The owning player is the event payload, so listeners can tell whose tile phase ended.
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnExitPlaceTile, m_Player);
    }

    public virtual void EnterRotateTile()
    {
    }

    public virtual void ExitRotateTile()
    {
    }

    public virtual void EnterPlaceMeeple()
    {
    }

    public virtual void ExitPlaceMeeple()
    {
    }

    public virtual void EnterConfirmTurn()
    {
    }

    public virtual void UpdateConfirmTurn()
    {
    }

    /// <summary>
    /// Passes whatever slot and meeple are current, which may be none if the player skipped meeple
    /// placement, and only then reports the placement to achievements.
    /// </summary>
    public virtual void ConfirmTilePlacement()
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG CarcAgent::ConfirmTilePlacement");

        Tile.ConfirmTilePlacement(MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.m_TileData, MonoSingleton<GameManager>.Instance.Game.Board, m_CurMeepleSlot, m_CurMeeple, Tile.OnRegionClose, false);

        MonoSingleton<AchievementManager>.Instance.PlaceMeeple(m_CurMeepleSlot, m_CurMeeple);
    }

    /// <summary>
    /// Only when a tutorial manager exists does it wait: first frame by frame while the current
    /// step blocks scoring, then one more second. Without a tutorial it confirms in the coroutine's
    /// first step, with the same two calls as ConfirmTilePlacement.
    /// </summary>
    IEnumerator DelayConfirmTilePlacement()
    {
        if(LorvaTor.TutorialModule.LHTutorialManager.Instance != null)
        {
            while (LorvaTor.TutorialModule.LHTutorialManager.Instance.CurrentTutorial.CurrentStep.BlockScoring == true)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1f);
        }

        Tile.ConfirmTilePlacement(MonoSingleton<GameManager>.Instance.Game.Board.CurrentTile.m_TileData, MonoSingleton<GameManager>.Instance.Game.Board, m_CurMeepleSlot, m_CurMeeple, Tile.OnRegionClose, false);


        MonoSingleton<AchievementManager>.Instance.PlaceMeeple(m_CurMeepleSlot, m_CurMeeple);
    }

    public void ResetCurrentMeeple()
    {
        m_CurMeeple = null;
    }

    /// <summary>
    /// Clears the connection and meeple but not m_CurMeepleSlot, matching EnterPlaceTile.
    /// </summary>
    public void ConfirmTilePlacementDone()
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount +  MonoSingleton<GameManager>.Instance.GetGameID() +" CarcGameState::ConfirmTilePlacementDone");
        m_TileConnectionPlayed = null;
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_DESYNC_MEEPLE CarcAgent::ConfirmTilePlacementDone curMeeple is now null for player: " + m_Player.LocalPlayerID);
        m_CurMeeple = null;
    }

    public virtual void ExitConfirmTurn()
    {
    }

    protected void StepDone()
    {
        // Logs even when debug logging is off, unlike the other logs here.
        Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " CarcAgent::StepDone calls StepDone");
        MonoSingleton<GameManager>.Instance.Game.GameFlow.StepDone();
    }

    /// <summary>
    /// Does nothing unless a meeple with a live object is pending.
    /// </summary>
    public void ReturnCurrentMeeple()
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG CarcAgent::ReturnCurrentMeeple");

        if (m_CurMeeple != null && m_CurMeeple.MeepleObject != null)
        {
            if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_DESYNC_MEEPLE CarcAgent::ReturnCurrentMeeple curMeeple is now null for player: " + m_Player.LocalPlayerID);
            ((CarcPlayer)m_Player).ReturnMeepleToPlayer(m_CurMeeple);
            MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_CurMeeple.MeepleObject.gameObject);
            m_CurMeepleSlot = null;
            m_CurMeeple = null;
            Tile.RemoveLastMeeple(MonoSingleton<GameManager>.Instance.Game.Board);

            MonoSingleton<GameManager>.Instance.Game.HUD.OnRemoveMeeple();
            // In the tutorial the meeple-placement callback also fires on removal, so tutorial
            // steps see both placing and taking back.
            if (MonoSingleton<GameManager>.Instance.GameInfo.IsTutorial() && LorvaTor.TutorialModule.LHTutorialManager.Instance != null)
            {
                if (MonoSingleton<GameManager>.Instance.Game.GameFlow.OnMeeplePlacement != null)
                    MonoSingleton<GameManager>.Instance.Game.GameFlow.OnMeeplePlacement.Invoke();
            }
        }
    }

    public void PlaceMeeple(MeepleSlot aParent)
    {
        Debug.LogWarning(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " CarcAgent::PlaceMeeple why call this methodes !!!!!\n You need to choose meeple to place and use \"PlaceMeeple(MeepleSlot aParent, EMeepleType aMeepleType) methode\" ");
        // Uses the meeple type currently selected in the HUD.
        PlaceMeeple(aParent, MonoSingleton<GameManager>.Instance.Game.HUD.SelectedType);
    }

    public void PlaceMeeple(MeepleSlot aParent, EMeepleType aMeepleType)
    {

        if (ApplicationManager.useDebugLog)
        {
            Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_DESYNC_MEEPLE CarcAgent::PlaceMeeple X:" + aParent.m_AssociatedRegion.x + " Y:" + aParent.m_AssociatedRegion.y + " for player: " + m_Player.LocalPlayerID);
            Debug.Log("DEBUG BUG_DESYNC_MEEPLE CarcAgent::PlaceMeeple type:" + aMeepleType.ToString());

            if (m_CurMeepleSlot == null)
            {
                Debug.Log("DEBUG BUG_DESYNC_MEEPLE CarcAgent::PlaceMeeple BEFORE m_CurMeepleSlot is null");
            }
            if (m_CurMeeple == null)
            {
                Debug.Log("DEBUG BUG_DESYNC_MEEPLE CarcAgent::PlaceMeeple BEFORE m_CurMeeple is null");
            }
            if (m_CurMeeple != null && m_CurMeeple.MeepleObject == null)
            {
                Debug.Log("DEBUG BUG_DESYNC_MEEPLE CarcAgent::PlaceMeeple BEFORE m_CurMeeple.MeepleObject is null");
            }
        }


        // Reuses or discards a pending meeple before placing.
        if (m_CurMeeple != null && m_CurMeeple.MeepleObject != null)
        {
            // Tapping the slot that already holds the meeple removes it. In the tutorial that ends
            // the call. Otherwise m_CurMeeple is now null, so the code below creates a fresh
            // meeple of aMeepleType in the same slot.
            if (m_CurMeeple.MeepleObject.transform.parent == aParent.transform)
            {
                ReturnCurrentMeeple();
                if (MonoSingleton<GameManager>.Instance.GameInfo.IsTutorial() && LorvaTor.TutorialModule.LHTutorialManager.Instance != null)
                {
                    return;
                }
            }
            // A type change sends the old meeple back to stock and pool. A same-type meeple on
            // another slot is kept and moved below instead, so the stock count is not debited
            // twice.
            if (m_CurMeeple != null && m_CurMeeple.MeepleType != aMeepleType)
            {
                if (ApplicationManager.useDebugLog) Debug.Log("DEBUG BUG_DESYNC_MEEPLE CarcAgent::PlaceMeeple curMeeple is now null for player: " + m_Player.LocalPlayerID);
                ((CarcPlayer)m_Player).ReturnMeepleToPlayer(m_CurMeeple);
                MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_CurMeeple.MeepleObject.gameObject);
                m_CurMeeple = null;
                m_CurMeepleSlot = null;
            }
        }
        // A new meeple is created when none is pending, or when its object is gone. It is colored
        // for the player and debited from the player's stock through TakeMeeple.
        if (m_CurMeeple == null || m_CurMeeple.MeepleObject == null)
        {
            // This error log fires only for the second case: data without an object.
            if (m_CurMeeple != null && ApplicationManager.useDebugLog) Debug.LogError(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " BUG_DESYNC_MEEPLE PATCH JORDAN CONTACT HIM IF YOU GET A MEEPLE DESYNC for player: " + m_Player.LocalPlayerID);

            m_CurMeeple = new MeepleData((CarcPlayer)m_Player, aMeepleType, MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(GetMeeplePoolObject(aMeepleType)).GetComponent<Meeple>());
            m_CurMeeple.MeepleObject.SetColor(((CarcPlayer)m_Player).PlayerColor, m_Player.LocalPlayerID);
            ((CarcPlayer)m_Player).TakeMeeple(m_CurMeeple);
        }
        m_CurMeepleSlot = aParent;
        // Zero local position and rotation put the meeple exactly at the slot's origin, whether it
        // is new or moved from another slot.
        m_CurMeeple.MeepleObject.transform.SetParent(m_CurMeepleSlot.transform);
        m_CurMeeple.MeepleObject.transform.localPosition = Vector3.zero;
        m_CurMeeple.MeepleObject.transform.localRotation = Quaternion.identity;
        Tile.PlaceMeeple(aParent, m_CurMeeple, MonoSingleton<GameManager>.Instance.Game.Board);
        aParent.Init();

        MonoSingleton<GameManager>.Instance.Game.HUD.OnPlaceMeeple();
        if (MonoSingleton<GameManager>.Instance.GameInfo.IsTutorial() && LorvaTor.TutorialModule.LHTutorialManager.Instance != null)
        {
            if (MonoSingleton<GameManager>.Instance.Game.GameFlow.OnMeeplePlacement != null)
                MonoSingleton<GameManager>.Instance.Game.GameFlow.OnMeeplePlacement.Invoke();
        }
    }

    public void TakeBackMeeple(EMeepleType aMeepleType, Tile aTile)
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG BUG_DESYNC_MEEPLE CarcAgent::TakeBackMeeple curMeeple is now null for player: " + m_Player.LocalPlayerID);

        // Clears the pending meeple without touching the player's stock or the pool. Only an Abbot
        // also triggers a board call.
        m_CurMeeple = null;
        m_CurMeepleSlot = null;
        if (aMeepleType == EMeepleType.Abbot)
        {
            Tile.TakeBackAbbot(MonoSingleton<GameManager>.Instance.Game.Board, aTile.m_TileData);
        }
    }

    private EPooledObject GetMeeplePoolObject(EMeepleType aMeepleType)
    {
        switch (aMeepleType)
        {
            // Any type without its own case, such as Pig or Builder, gets the Follower pool
            // object.
            default:
            case EMeepleType.Follower:
                return EPooledObject.EMeepleFollower;
            case EMeepleType.Abbot:
                return EPooledObject.EMeepleAbbot;
            case EMeepleType.BigFollower:
                return EPooledObject.EMeepleBigFollower;
        }
    }
}
