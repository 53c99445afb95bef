/*
 * Builds an invite panel made of five player slots, filled from the current game's slot map, and
 * one row per friend in the game info. InvitePlayer places a player into the first empty slot,
 * else the first AI slot, else slot 0. KickPlayer is called by a slot when its player is kicked,
 * and it tells the matching friend row. The friend rows are built by RefreshFriendList, which runs
 * at the end of Start. The search box hides the rows whose names don't match.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using allalor.screenmanager;

[UsedImplicitly]
public class InviteFriendScreen : BaseScreen
{
    public GameObject m_FriendListPrefab;
    public Transform m_FriendListParent;
    public Transform m_FriendSlotParent;
    public GameObject m_FriendSlotPrefab;
    public TextMeshProUGUI m_FriendSearch;
    /// <summary>
    /// The five slots created in Start; a slot's position in this list equals the slot index it was
    /// given.
    /// </summary>
    private List<InviteFriendSlot> m_FriendSlot;
    /// <summary>
    /// Friend rows in the order of GameInfo.Friends; KickPlayer and the search filter walk this
    /// list.
    /// </summary>
    private List<InviteFriendElement> m_FriendObj;
    private void Start()
    {
        m_FriendObj = new List<InviteFriendElement>();
        m_FriendSlot = new List<InviteFriendSlot>();
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveFriendListOnlineEvent += new System.Action(this.RefreshFriendList);
        for(int i = 0 ; i < 5 ; i++)
        {
            GameObject go = Instantiate(m_FriendSlotPrefab);
            // SetParent keeps the world transform by default, so scale and position are reset to
            // local defaults after reparenting.
            go.transform.SetParent(m_FriendSlotParent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            InviteFriendSlot slot = go.GetComponent<InviteFriendSlot>();
            // A slot index with no entry in PlayersBySlotIndex gives an empty slot with a null
            // player.
            if(MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex.ContainsKey(i))
            {
                slot.SetInitialPlayer(this, MonoSingleton<GameManager>.Instance.GameInfo.PlayersBySlotIndex[i], i);
            }
            else
            {
                slot.SetInitialPlayer(this, null, i);
            }
            m_FriendSlot.Add(slot);
        }
        this.RefreshFriendList();
    }
    protected override void OnDestroy()
    {
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveFriendListOnlineEvent -= new System.Action(this.RefreshFriendList);
        base.OnDestroy();
    }
    void RefreshFriendList()
    {
        // Removing with a new delegate instance still works, because delegates compare equal by
        // target and method.
        MonoSingleton<NordadexManager>.Instance.VelsavikManager.OnReceiveFriendListOnlineEvent -= new System.Action(this.RefreshFriendList);
        for(int i = 0; i < MonoSingleton<GameManager>.Instance.GameInfo.Friends.Count ; ++i)
        {
            GameObject go = Instantiate(m_FriendListPrefab);
            go.transform.SetParent(m_FriendListParent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            InviteFriendElement script = go.GetComponent<InviteFriendElement>();
            script.SetPlayer(this, MonoSingleton<GameManager>.Instance.GameInfo.Friends[i].VELSAVIKPlayer);
            m_FriendObj.Add(script);
        }
    }
    public void OnBackClick()
    {
        MonoSingleton<ScreenManager>.Instance.RemoveScreen(this);
    }
    public void OnSearchFriendClick()
    {
        for(int i = 0 ; i < m_FriendObj.Count ; ++i)
        {
            InviteFriendElement script = m_FriendObj[i];
            // The match is case-insensitive and uses the trimmed search text, so " Ann " shows
            // "Joanna"; an empty search matches every name, since Contains("") is true.
            script.gameObject.SetActive(script.Player.Name.ToLower().Contains(m_FriendSearch.text.ToLower().Trim()));
        }
    }
    public void OnCancelSearchFriendClick()
    {
        // This only clears the text; rows stay shown or hidden until the next search click
        // recomputes them.
        m_FriendSearch.text = string.Empty;
    }
    public void InvitePlayer(NordadexPlayer aPlayer)
    {
        // 3 cases :
        //     check if there's a free slot, if so add the player
        //     check if there's an AI, if so replace it
        //     if not, replace the first slot

        InviteFriendSlot slot = GetNextAvailableSlot();
        // ChangePlayer removes whoever is in the chosen slot from the game info before adding
        // aPlayer, so in the last case the player in slot 0 is dropped.
        slot.ChangePlayer(aPlayer);
    }

    public void KickPlayer(int aPlayerSlotIndex)
    {
        NordadexPlayer kickedPlayer = MonoSingleton<GameManager>.Instance.GameInfo.GetPlayerAtIndex(aPlayerSlotIndex);
        int playerFriendListIndex = -1;
        
        for(int i = 0 ; i < m_FriendObj.Count ; ++i)
        {
            // Rows are matched by web id; if no row matches, the index stays -1 and no row is
            // notified.
            if(m_FriendObj[i].Player.WWWPlayerID != kickedPlayer.VELSAVIKPlayer.w_w_w_id)
            {
                continue;
            }
            
            playerFriendListIndex = i;
            break;
        }

        if(playerFriendListIndex >= 0)
        {
            m_FriendObj[playerFriendListIndex].OnPlayerKicked();
        }
    }

    private InviteFriendSlot GetNextAvailableSlot()
    {
        for(int i = 0 ; i < m_FriendSlot.Count ; ++i)
        {
            if(m_FriendSlot[i].Player == null)
            {
                return m_FriendSlot[i];
            }
        }

        // This loop is reached only when every slot has a player, so Player is non-null here.
        for(int i = 0; i < m_FriendSlot.Count ; ++i)
        {
            if(m_FriendSlot[i].Player.Agent.PlayerType == EPlayerType.AI)
            {
                return m_FriendSlot[i];
            }
        }

        // Reached when no slot is empty and none holds an AI.
        return m_FriendSlot[0]; // return first slot
    }
}
