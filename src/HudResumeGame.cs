/*
 * Shows a resume-game panel with two tabs: online games reported by the server and offline local
 * saves. Entries of both kinds are instantiated under one parent, and switching tab only shows or
 * hides them. Start requests a refresh and subscribes to the game-list event. Each arrival of that
 * event replaces every online entry, while OnShowClick adds local-save entries and picks the
 * starting tab. OnHideClick and OnDestroy destroy all entries, and Update toggles the empty-result
 * text from the number of active entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using com.zenmerix.async;

public class HudResumeGame : MonoBehaviour
{
  public GameObject m_ImageBlockerGameObject;
  public GameObject m_ResumeGameGameObject;
  public GameObject m_NoResultText;
  public Animator m_OnlineBtnAnimator;
  public Animator m_OfflineBtnAnimator;
  public GameObject m_GameListExpansionPrefab;
  public GameObject m_GameListOfflinePrefab;
  public GameObject m_GameListOnlinePrefab;
  public Transform  m_GameListParent;

  private bool m_IsOnlineDisplayed;

  /// <summary>
  /// Buffer refilled by GetComponentsInChildren every frame instead of allocating a new list.
  /// </summary>
  private List<ResumeListGame> m_ActiveResumeSlot = new List<ResumeListGame>();

  /// <summary>
  /// Every instantiated entry, online and offline; this component destroys them in ClearList.
  /// </summary>
  private List<ResumeListGame> m_GameListObj = new List<ResumeListGame>();

  void Start()
  {
    MonoSingleton<NordadexManager>.Instance.ForceRefreshResumeGameList();
    // Hiding right away also clears the list, so the panel starts closed and empty.
    OnHideClick();
    MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveGameList);
  }

  private void Update()
  {
    // With includeInactive false, only entries whose GameObjects are active are collected.
    m_GameListParent.GetComponentsInChildren<ResumeListGame>(false, m_ActiveResumeSlot);
    m_NoResultText.SetActive(m_ActiveResumeSlot.Count == 0);
  }

  public void OnDestroy()
  {
    // The null check skips unregistering when no manager instance is available.
    if(MonoSingleton<GenericEventManager>.Instance != null){
      MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnReceiveUserGameList, OnReceiveGameList);
    }
    ClearList();
  }

  public void OnShowClick()
  {
    MonoSingleton<NordadexManager>.Instance.ForceRefreshResumeGameList();

    m_ResumeGameGameObject.SetActive(true);
    m_ImageBlockerGameObject.SetActive(true);

    var group = GetComponent<CanvasGroup>();
    group.alpha = 1;
    group.interactable = true;
    group.blocksRaycasts = true;

    if(m_GameListObj == null){
      m_GameListObj = new List<ResumeListGame>();
    }

    bool hasOnline = MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentInProgressUserGameList.Count > 0;
    // Instantiates the offline entries as a side effect and reports whether any were added.
    bool localSave = SetLocalSaveGame();
    // The online tab is chosen unless there are no online games and at least one local save. For
    // example, 0 online games and 2 saves gives the offline tab.
    m_IsOnlineDisplayed = hasOnline || !localSave;
    RefreshGameListDisplay();
  }

  public void OnHideClick()
  {
    var group = GetComponent<CanvasGroup>();
    group.alpha = 0;
    group.interactable = false;
    group.blocksRaycasts = false;
    m_ResumeGameGameObject.SetActive(false);
    m_ImageBlockerGameObject.SetActive(false);

    ClearList();
  }

  public void OnOnlineGameClick()
  {
    m_IsOnlineDisplayed = true;
    RefreshGameListDisplay();
  }

  public void OnOfflineGameClick()
  {
    m_IsOnlineDisplayed = false;
    RefreshGameListDisplay();
  }

  private void ClearList()
  {
    for (int i = 0; i < m_GameListObj.Count; i++)
    {
      if(m_GameListObj[i] != null)
      {
        Destroy(m_GameListObj[i].gameObject);
      }
    }
    m_GameListObj.Clear();
  }

  private bool SetLocalSaveGame()
  {
    bool localGameFound = false;
    Dictionary<string, SaveGameDataManager.SaveGameStruct> saveGameList = MonoSingleton<IglooSaveGameManager>.Instance.SaveGameList;
    if(saveGameList.Count > 0){
      for (int i = 0; i < saveGameList.Count; i++)
      {
        // ElementAt walks the key sequence for each index, so entries follow the dictionary's
        // enumeration order.
        SaveGameDataManager.SaveGameStruct saveStruct = saveGameList[saveGameList.Keys.ElementAt(i)];

        // avoid the actual local game to be displayed
        if(MonoSingleton<IglooSaveGameManager>.Instance.CurrentSaveGame != saveStruct.m_StorageFile.FileName)
        {
          AddElement(saveStruct);
          localGameFound = true;
        }
      }
    }
    return localGameFound;
  }

  private void RefreshGameListDisplay()
  {
    // While the panel is hidden the tab flag is still stored, but animators and entries are left
    // alone.
    if(!m_ResumeGameGameObject.activeSelf){
      return;
    }
    if(m_IsOnlineDisplayed){
      m_OfflineBtnAnimator.SetTrigger("Normal");
      m_OnlineBtnAnimator.SetTrigger("Highlighted");
    }else{
      m_OfflineBtnAnimator.SetTrigger("Highlighted");
      m_OnlineBtnAnimator.SetTrigger("Normal");
    }

    // hide elements for non displayed list
    for (int i = 0; i < m_GameListObj.Count; i++)
    {
      ResumeListGame control = m_GameListObj[i];
      if(control != null){
        // An entry is visible only when its online flag matches the current tab.
        control.Show(m_IsOnlineDisplayed == control.IsOnline);
      }
    }
  }

  private void OnReceiveGameList()
  {
    // remove online list
    for (int i = 0; i < m_GameListObj.Count; i++)
    {
      // After RemoveAt the later items shift down one place, so i-- revisits the same index. Null
      // slots are kept.
      if(m_GameListObj[i] != null && m_GameListObj[i].IsOnline)
      {
        Destroy(m_GameListObj[i].gameObject);
        m_GameListObj.RemoveAt(i);
        i--;
      }
    }

    // Online entries are rebuilt from the manager's current list, skipping the game currently
    // being played.
    List<StatusReport> statusReportGameList = MonoSingleton<NordadexManager>.Instance.VelsavikManager.CurrentInProgressUserGameList;
    for (int i = 0; i < statusReportGameList.Count; i++)
    {
      // avoid the actual local game to be displayed
      if(!MonoSingleton<NordadexManager>.Instance.VelsavikManager.IsCurrentGame(statusReportGameList[i].game_id))
      {
        AddElement(statusReportGameList[i]);
      }
    }
    RefreshGameListDisplay();
  }

  private void AddElement(StatusReport aStatusReport)
  {
    // A null status report gets the offline prefab; otherwise the online prefab is used.
    GameObject newElement =  Instantiate(aStatusReport == null ?
                                         m_GameListOfflinePrefab : m_GameListOnlinePrefab) as GameObject;
    newElement.transform.SetParent(m_GameListParent);
    newElement.transform.localScale = Vector3.one;
    newElement.transform.localPosition = Vector3.zero;
    ResumeListGame resumeListGame = newElement.GetComponent<ResumeListGame>();
    resumeListGame.StatusReport = aStatusReport;
    m_GameListObj.AddUnique(resumeListGame);
  }

  private void AddElement(SaveGameDataManager.SaveGameStruct aInfo)
  {
    GameObject newElement =  Instantiate(m_GameListOfflinePrefab) as GameObject;
    newElement.transform.SetParent(m_GameListParent);
    newElement.transform.localScale = Vector3.one;
    newElement.transform.localPosition = Vector3.zero;
    ResumeListGame resumeListGame = newElement.GetComponent<ResumeListGame>();
    resumeListGame.SetLocalSaveGameInfo(aInfo);
    m_GameListObj.AddUnique(resumeListGame);
  }
}
