/*
 * Displays one store entry. SetInfos fills the title, image and expansion from a StoreItem, stores
 * the selection callback, and sets the bought state on the child Animator. A click invokes the
 * callback once initialised and sets the SelectedInfos flag, which OnClickOtherItem clears.
 * UpdateStatus fires ExpansionBought when the save data marks the expansion as bought.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI m_Title;
	[SerializeField]
	private Image m_Image;
	private bool m_ItemInit;
	private Animator m_Animator;
	private EGameVersion m_GameExpansion;
	private Action<EGameVersion> m_CallBackSelecteItem;

	public EGameVersion GameExpansion
	{
		get
		{
			return m_GameExpansion;
		}
	}

	public void OnDestroy()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ShopItem::OnDestroy ");
		}
		m_Image = null;
		m_Animator = null;
		m_CallBackSelecteItem = null;
	}

	public void SetInfos(StoreItem aStoreItem, Action<EGameVersion> aSelectItem)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ShopItem::SetInfos " + aStoreItem.ToString());
		}
		// The Animator is looked up on each SetInfos call; a missing one is logged, and later
		// calls skip their animation.
		m_Animator = GetComponentInChildren<Animator>();
		if (m_Animator == null)
		{
			Debug.LogError("ShopItem::UpdateStatus Animator is Null !!");
		}
		m_GameExpansion = aStoreItem.Item;
		m_Title.text = LocalizationUtil.LocalizeString(ELocalizationSection.UI_HUD, aStoreItem.TitleKey);
		m_Image.sprite = aStoreItem.Img;
		// The callback is added rather than replaced, so calling SetInfos twice makes one click
		// invoke both callbacks.
		m_CallBackSelecteItem += aSelectItem;
		SetInfos_Mobile();
		UpdateStatus();
	}

	private void SetInfos_Mobile()
	{
		m_ItemInit = true;
	}

	private void SetInfos_Steam()
	{
		m_ItemInit = true;
	}

	public void OnSelectItemClick()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ShopItem::OnSelectItemClick " + m_GameExpansion.ToString());
		}
		if (m_ItemInit)
		{
			m_CallBackSelecteItem.SafeInvoke(m_GameExpansion);
		}
		if (m_Animator != null)
		{
			m_Animator.SetBool("SelectedInfos", value: true);
		}
		else if (ApplicationManager.useDebugLog)
		{
			Debug.LogError("ShopItem::UpdateStatus Animator is Null !!");
		}
	}

	public void OnClickOtherItem()
	{
		if (m_Animator != null)
		{
			m_Animator.SetBool("SelectedInfos", value: false);
		}
		else if (ApplicationManager.useDebugLog)
		{
			Debug.LogError("ShopItem::UpdateStatus Animator is Null !!");
		}
	}

	public void UpdateStatus()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("ShopItem::UpdateStatus ");
		}
		if (m_Animator != null)
		{
			// Only the bought case fires a trigger; an unbought item leaves the animator in its
			// current state.
			if (MonoSingleton<IglooSaveGameManager>.Instance.DataIAPStore.IsBuy(m_GameExpansion))
			{
				m_Animator.SetTrigger("ExpansionBought");
			}
		}
		else if (ApplicationManager.useDebugLog)
		{
			Debug.LogError("ShopItem::UpdateStatus Animator is Null !!");
		}
	}
}
