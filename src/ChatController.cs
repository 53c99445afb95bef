/*
 * Shows a scrolling chat list, either the lobby chat or the in-game chat depending on
 * m_IsInGameChat. Each time the object is enabled it rebuilds the list from the message history
 * kept by the Velsavik manager. Later messages arrive through global events and are filtered by
 * the same flag. Every entry is a pooled object placed under the ScrollRect content. Adding an
 * entry sets m_MessageWasJustAdded and starts a two-frame coroutine that pins the view to the
 * bottom. OnDisable hands the entries back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.zenmerix.async;

public class ChatController : MonoBehaviour
{

	#region public members

	public bool m_IsInGameChat;
	public ScrollRect m_Scroll;
	public Scrollbar m_ScrollBar;
	public GameObject m_MessageObj;
	public TMPro.TextMeshProUGUI m_ChatTex;
	public TMPro.TMP_InputField m_ChatInput;
	public Button m_SendBtn;

	#endregion

	#region private members

	/// <summary>
	/// Stays true from the moment an entry is added until the scrollbar is snapped back to 0,
	/// either by the delayed coroutine or by the next scrollbar change event.
	/// </summary>
	bool m_MessageWasJustAdded;
 
	#endregion

	public void OnEnable()
	{
		StartCoroutine(InitChat());
	}

	public void OnDisable()
	{
		// OnDestroy also calls this, so it can run during teardown after GameManager is gone; on a
		// second run no children are left and the loop does nothing.
		if (MonoSingleton<GameManager>.Instance != null)
		{
			while (m_Scroll.content.transform.childCount > 0)
			{
				GameObject oChild = m_Scroll.content.transform.GetChild(0).gameObject;
				// Detaching the child is what lowers childCount and ends the loop.
				oChild.transform.parent = null;
				MonoSingleton<GameManager>.Instance.PoolCreatorMenu.ReturnObject(oChild);
			}
		}
	}

	void Start()
	{
		// Listeners are added in Start and not in OnEnable, so they stay subscribed while the
		// object is disabled; AddMessage drops those entries, and the next OnEnable reloads them
		// from history.
		MonoSingleton<GenericEventManager>.Instance.AddListener<ChatHistoryEntry>(EGlobalEvent.OnLobbyChatMessage, AddMessageInLobby);
		MonoSingleton<GenericEventManager>.Instance.AddListener<ChatHistoryEntry>(EGlobalEvent.OnGameChatMessage, AddMessageInGame);
	}

	void OnDestroy()
	{
		OnDisable();
		if (MonoSingleton<GenericEventManager>.Instance != null)
		{
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<ChatHistoryEntry>(EGlobalEvent.OnLobbyChatMessage, AddMessageInLobby);
			MonoSingleton<GenericEventManager>.Instance.RemoveListener<ChatHistoryEntry>(EGlobalEvent.OnGameChatMessage, AddMessageInGame);
		}
	}

	private void Update()
	{
		if (m_SendBtn == null)
		{
			Debug.LogError("ChatController::Update Send Button not set in inspector");
			return;
		}
		m_SendBtn.interactable = (m_ChatInput.text != string.Empty);
		if (m_SendBtn.interactable)
		{
			// Enter only sends when the button is interactable, which means the input field holds
			// text.
			if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
			{
				OnSendChatClick();
			}
		}
	}

	IEnumerator InitChat()
	{
		yield return new WaitForEndOfFrame();	// wait for at list one frame to ensure everything is created before sending current entries
		int maxPerFrame = 10;
		// The count is read again on every pass, so messages appended to the history while this
		// coroutine runs are also added. With 25 stored messages, it adds 10, waits a frame, adds
		// 10, waits, then adds 5 before the final wait.
		for (int i = 0; i < (m_IsInGameChat ? MonoSingleton<NordadexManager>.Instance.VelsavikManager.InGameChatMessages.Count : MonoSingleton<NordadexManager>.Instance.VelsavikManager.MainLobbyChatMessages.Count); i++)
		{
			AddMessage(m_IsInGameChat ? MonoSingleton<NordadexManager>.Instance.VelsavikManager.InGameChatMessages[i] : MonoSingleton<NordadexManager>.Instance.VelsavikManager.MainLobbyChatMessages[i]);
			// Normalized position 0 is the bottom of the ScrollRect.
			m_Scroll.verticalNormalizedPosition = 0f;
			maxPerFrame--;
			if (maxPerFrame <= 0)
			{
				yield return new WaitForEndOfFrame();
				maxPerFrame = 10;
			}
		}

		yield return new WaitForEndOfFrame();
		m_Scroll.verticalNormalizedPosition = 0f;

		// activate input field
		if (!Application.isMobilePlatform && MonoSingleton<GameManager>.Instance.Game != null && MonoSingleton<GameManager>.Instance.Game.GameStarted)
		{
			yield return new WaitForSeconds(0.5f);
			m_ChatInput.ActivateInputField();
		}

	}

	/// <summary>
	/// Whatever moved the scrollbar, the first change after a new message snaps it to the bottom
	/// and clears the flag.
	/// </summary>
	public void OnScrollBarValueChanged()
	{
		if (!m_MessageWasJustAdded)
			return;
		m_ScrollBar.value = 0;
		m_MessageWasJustAdded = false;
	}

	public void OnSendChatClick()
	{
		// The trimmed text of m_ChatTex is what gets sent, together with the in-game flag, and
		// both texts are cleared afterwards.
		m_ChatTex.text = m_ChatTex.text.Trim();
		if (m_ChatTex.text == string.Empty)
			return;
		MonoSingleton<AmplitudeManager>.Instance.ScreenDisplay(AmplitudeContext.menu, AmplitudeScreen.not_applicable, EScreen.Lobby, AmplitudeNavAction.chat_send_message, AmplitudeOtherAction.not_applicable);
		MonoSingleton<NordadexManager>.Instance.OnSendCommandToVELSAVIK(EVelsavikCommand.SendChatMessage, new object[] { m_ChatTex.text, m_IsInGameChat });
		m_ChatTex.text = string.Empty;
		m_ChatInput.text = string.Empty;
	}

	void AddMessageInGame(ChatHistoryEntry aEntry)
	{
		if (m_IsInGameChat)
			AddMessage(aEntry);
	}

	void AddMessageInLobby(ChatHistoryEntry aEntry)
	{
		if (!m_IsInGameChat)
			AddMessage(aEntry);
	}

	IEnumerator DoWaitAndPositionScroll()
	{
		// Unlike InitChat, this sets the scrollbar value and not verticalNormalizedPosition.
		yield return null; // this yield is for LayoutGroup content fitter to have timer to ajust the content (so it force the ContentSizeFitter to resize)
		yield return null; // this yield is for the ScrollRect to ajust verticalNormalizedPosition value
		m_ScrollBar.value = 0f;
		m_MessageWasJustAdded = false;
	}
		
	void AddMessage(ChatHistoryEntry aEntry)
	{
		// Entries that arrive while the object is inactive are dropped here and not queued.
		if ((aEntry != null) && (gameObject.activeSelf))
		{
			GameObject oMessage = MonoSingleton<GameManager>.Instance.PoolCreatorMenu.GetObject(EPooledObject.EChatEntry);
			oMessage.transform.SetParent(m_Scroll.content);
			// SetParent keeps the world transform by default, so scale and local position are
			// reset for the new parent.
			oMessage.transform.localScale = Vector3.one;
			oMessage.transform.localPosition = Vector3.zero;
			oMessage.GetComponent<ChatMessage>().SetInfo(aEntry);
			m_MessageWasJustAdded = true;
			StartCoroutine(DoWaitAndPositionScroll());
		}
	}
}
