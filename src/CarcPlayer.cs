using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarcPlayer : NordadexPlayer
{
    public Action<EMeepleType, int> OnMeepleNumberCountChanged;//It tells to the UI there is a new amount of peeple
    private void TriggerOnMeepleNumberCountChanged(EMeepleType aType)
    {
        if (OnMeepleNumberCountChanged != null)
        {
            if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLog)
            {
                Debug.Log("CarcPlayer::TriggerOnMeepleNumberCountChanged PLACE_MEEPLE type:" + aType.ToString() + " count:" + MeeplesLeft[aType]);
            }
        
            OnMeepleNumberCountChanged(aType, MeeplesLeft[aType]);
        }
    }

    public int InitialMeepleCount { get; private set; }

    public int MeepleCountLeft
    {
        get { return MeeplesLeft.Values.Sum(e => e); }
    }

    public int FollowerCountLeft
    {
        get { return MeeplesLeft[EMeepleType.Follower]; }
    }

    private Color m_PlayerColor;


    public Color PlayerColor
    {
        get { return m_PlayerColor; }
        set
        {
            m_PlayerColor = value;
            if (OnPlayerColorChanged != null)
                OnPlayerColorChanged();
        }
    }

    public event Action OnPlayerColorChanged;
    public GameObject m_LastPlayedFX;//Last section placed

    public Dictionary<EMeepleType, int> MeeplesLeft;//A dictionary linking the type of meeple with he remaining meeple number

    //Constructor
    public CarcPlayer(ECreatePlayerType aCreatePlayerType, int aLocalPlayerId, int aWWWPlayerId, string aName)
        : base(aCreatePlayerType, aLocalPlayerId, aWWWPlayerId, aName)
    {
        PlayerColor = new Color(0, 0, 0, 0);
        MeeplesLeft = new Dictionary<EMeepleType, int>();
        Name = aName;

        MonoSingleton<GenericEventManager>.Instance.AddListener<bool>(EGlobalEvent.OnBirdViewClick, UpdateLastFxPosition);
    }

    public CarcPlayer(com.zenmerix.Player aPlayer)
        : base(aPlayer)
    {
        PlayerColor = new Color(0, 0, 0, 0);
        MeeplesLeft = new Dictionary<EMeepleType, int>();

        MonoSingleton<GenericEventManager>.Instance.AddListener<bool>(EGlobalEvent.OnBirdViewClick, UpdateLastFxPosition);
    }

    public override Agent Agent
    {
        set
        {
            base.Agent = value;

            ((CarcAgent)Agent).Player = this;
        }
    }

    public int NumberTurnsLeft(bool aCountCurrentTile = false)
    {
        return (MonoSingleton<GameManager>.Instance.Game.Board.NumberTilesRemaining - (aCountCurrentTile ? 0 : 1)) / MonoSingleton<GameManager>.Instance.GameInfo.PlayerCount;
    }
    /// <summary>
    /// Method used to check if the player has at least one meeple left for the type you want to use
    /// </summary>
    /// <param name="aMeepleType">The type you wnat to test</param>
    /// <returns>true if the player can place such a meeple, false if it cannot place it</returns>
    public bool HasMeepleTypeAvailable(EMeepleType aMeepleType)
    {
        if (MeeplesLeft.ContainsKey(aMeepleType) && MeeplesLeft[aMeepleType] > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Method used to check which types of meeples can be placed on a specific meeplemask
    /// </summary>
    /// <param name="aMeepleMask">The meeple mask on which you want to place a meeple</param>
    /// <returns>a list of the meeples that can be placed on this meeple slot</returns>
    public List<EMeepleType> CanPlayOnSpecificMeepleSlot(MaskFlag aMeepleMask)
    {

        List<EMeepleType> meepleAvailable = new List<EMeepleType>();
        foreach (var playerMeeple in MeeplesLeft)
        {
            if (aMeepleMask.HasFlag((Int32)playerMeeple.Key))
            {
                if (playerMeeple.Value != 0)
                {
                    meepleAvailable.Add(playerMeeple.Key);
                }
            }
        }

        return meepleAvailable;
    }

    public void AssignColor()
    {
        if (ApplicationManager.useDebugLog) Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " JORDAN JORDAN_PRIVATE_START CarcPlayer::AssignColor " + LocalPlayerID);
        if (LocalPlayerID < 0)
        {
            return;
        }
        int pickedColor = MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetPickedColor(LocalPlayerID);

        //We didnt choose yet a color for this player
        if (pickedColor == -1)
        {
            return;
        }
        PlayerColor = MonoSingleton<GameManager>.Instance.m_PlayerColor[pickedColor];
    }

    /// <summary>
    /// This method allow to assign a color randomly to the player between the left colors
    /// </summary>
    public bool ChooseColor()
    {
        if (ApplicationManager.useDebugLog) Debug.Log("DEBUG_COLOR_BUG CarcPlayer::ChooseColor for player " + LocalPlayerID);
        int pickedColor = MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetPickedColor(LocalPlayerID);
        if (pickedColor != -1)
        {
            return false;
        }
        List<int> colorAvailables = MonoSingleton<GameManager>.Instance.GameInfo.GetAvailablePlayerColor();
        int favoriteColor = MonoSingleton<IglooSaveGameManager>.Instance.DataProfile.m_FavoriteColor;


        //For offline, remove favorite color to IA

        if (!MonoSingleton<GameManager>.Instance.GameInfo.IsOnline)
        {
            if (Agent != null && Agent.PlayerType == EPlayerType.AI && colorAvailables.Count > 1)
            {
                colorAvailables.Remove(favoriteColor);
            }
            if (Agent != null && Agent.PlayerType == EPlayerType.Human && colorAvailables.Count > 1 && LocalPlayerID != 0)// temporary, LocalPlayerID = 0 is replacement when picking "Local Play"
            {
                colorAvailables.Remove(favoriteColor);
            }
        }


        if (colorAvailables.Contains(favoriteColor))
        {
            if (ApplicationManager.useDebugLog) Debug.Log("DEBUG_COLOR_BUG CarcPlayer::ChooseColor favoriteColor " + favoriteColor + " for player " + LocalPlayerID + "found");
            pickedColor = favoriteColor;
        }
        else
        {
            pickedColor = colorAvailables[UnityEngine.Random.Range(0, colorAvailables.Count)];
            if (ApplicationManager.useDebugLog) Debug.Log("DEBUG_COLOR_BUG CarcPlayer::ChooseColor chose color " + pickedColor + " for player " + LocalPlayerID);
        }

            MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.AddPickColorEvent(LocalPlayerID, pickedColor);

        AssignColor();
        return true;
    }

    /// <summary>
    /// Method used to go back the meeple in the player's pile
    /// </summary>
    /// <param name="aMeepleToReturn">The meeple to get back</param>
    public void ReturnMeepleToPlayer(MeepleData aMeepleToReturn)
    {
        if (MeeplesLeft.ContainsKey(aMeepleToReturn.MeepleType))
        {
            MeeplesLeft[aMeepleToReturn.MeepleType]++;
            TriggerOnMeepleNumberCountChanged(aMeepleToReturn.MeepleType);
            
            if(aMeepleToReturn != null)
            {
                MonoSingleton<GameManager>.Instance.Game.GetComponent<MeepleAnimManager>().RemoveMeepleOnBoard(aMeepleToReturn.MeepleObject.gameObject.GetComponent<MeepleBounce>());
                MonoSingleton<GameManager>.Instance.Game.GetComponent<MeepleAnimManager>().RemoveMeepleToBounceList(aMeepleToReturn.MeepleObject.gameObject.GetComponent<MeepleBounce>());
            }
        }
    }

    /// <summary>
    /// Method used to migrate the meeple in the placemeent pile
    /// </summary>
    /// <param name="aMeepleToReturn">The meeple to take</param>
    public void TakeMeeple(MeepleData aMeepleToReturn)
    {
        if (MeeplesLeft.ContainsKey(aMeepleToReturn.MeepleType))
        {
            MeeplesLeft[aMeepleToReturn.MeepleType]--;
            TriggerOnMeepleNumberCountChanged(aMeepleToReturn.MeepleType);
            if (aMeepleToReturn != null)
            {
                MonoSingleton<GameManager>.Instance.Game.GetComponent<MeepleAnimManager>().RemoveMeepleOnBoard(aMeepleToReturn.MeepleObject.gameObject.GetComponent<MeepleBounce>());
                MonoSingleton<GameManager>.Instance.Game.GetComponent<MeepleAnimManager>().RemoveMeepleToBounceList(aMeepleToReturn.MeepleObject.gameObject.GetComponent<MeepleBounce>());

            }

        }
    }
    /// <summary>
    /// Initialize a dictionnary of the meeple available for each type.
    /// We need to initialise it this way as when we declare the dictionnary
    /// As a static member it doesn't allow to link it to the GameManager singleton property of DLCA
    /// </summary>
    public void InitialiseMeepleLeftDic()
    {
        MeeplesLeft.Clear();
        MeeplesLeft.Add(EMeepleType.Follower, 7);

        MaskFlag gameVersionMask = MonoSingleton<GameManager>.Instance.GameInfo.GameVersions;

        if (gameVersionMask.HasFlag(1))//Meeple Abbo is in the versions
        {
            MeeplesLeft.Add(EMeepleType.Abbot, 1);
        }
        if (gameVersionMask.HasFlag(3))
        {
            MeeplesLeft.Add(EMeepleType.BigFollower, 1);
        }
        if (gameVersionMask.HasFlag(4))
        {
            MeeplesLeft.Add(EMeepleType.Pig, 1);
            MeeplesLeft.Add(EMeepleType.Builder, 1);
        }
        InitialMeepleCount = MeepleCountLeft;
    }

    /// <summary>
    /// Method used to get the color index of the player
    /// </summary>
    /// <returns>The int index of the player color</returns>
    public int GetPlayerColorIndex()
    {
        for (int i = 0; i < MonoSingleton<GameManager>.Instance.m_PlayerColor.Length; i++)
        {
            if (MonoSingleton<GameManager>.Instance.m_PlayerColor[i] == PlayerColor)
            {
                return i;
            }
        }
        Debug.LogError("Color not found!");
        return -1;
    }

    public void TilePlaced(Transform aTileTransform)
    {
        if (m_LastPlayedFX == null)
        {
            m_LastPlayedFX = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(EPooledObject.ETileGlow);
            m_LastPlayedFX.GetComponent<MeshRenderer>().material.SetColor("_TintColor", PlayerColor);
            int pickedColor = MonoSingleton<GameManager>.Instance.GameInfo.CarcGameState.GetPickedColor(LocalPlayerID);
            float alphaOrBlendValue = MonoSingleton<GameManager>.Instance.m_TileSectionAlphaBlendPerColor[pickedColor];
            m_LastPlayedFX.GetComponent<MeshRenderer>().material.SetFloat("_AddOrBlendSwitch", alphaOrBlendValue);
        }
        m_LastPlayedFX.transform.SetParent(aTileTransform);
        UpdateLastFxPosition(MonoSingleton<GameManager>.Instance.CamTarget.IsBirdView);
        m_LastPlayedFX.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, -90f));
    }

    public void UpdateLastFxPosition(bool aIsBirdView)
    {
        if (m_LastPlayedFX != null)
        {
            if (aIsBirdView)
            {
                m_LastPlayedFX.transform.localPosition = Vector3.up * 0.5f;
            }
            else
            {
                m_LastPlayedFX.transform.localPosition = Vector3.up * 0.1f;
            }

        }
    }
}
