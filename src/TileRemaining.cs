/*
 * Shows how many tiles of one type remain, with a 3D sample of that tile rendered on the HUD and
 * an icon for its expansion. SetTile fills the counter, darkens the panel when none are left, then
 * calls SetVisual, and subscribes to OnNewUIHudTile so each later event reruns SetVisual.
 * SetVisual asks TileManager for a UI tile instance, moves it onto the HUD layer under
 * m_Parent3DTile, and starts a coroutine that keeps it active. Reset restores the starting colors,
 * detaches the tile, stops the coroutine and unsubscribes, so it should follow each SetTile before
 * the element is reused.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;
using Allalor.Igloo.CheatManager.Unity;

public class TileRemaining : MonoBehaviour
{
	[SerializeField] private GameObject m_PnlLoading;
	[SerializeField] private GameObject m_PnlTile;
	[SerializeField] private Transform m_Parent3DTile;
	[SerializeField] private GameObject m_Darker;
	[SerializeField] private UnityEngine.UI.Image m_ImgBg;
	[SerializeField] private UnityEngine.UI.Image m_IcoExpansion;
	[SerializeField] private TMPro.TextMeshProUGUI m_TextTileLeft;

	[SerializeField]
	[Header("Colors")]
	private Color m_ColorTextTile;

	[SerializeField] private Color m_ColorImgBg;

	[Header("Expansion")]
	[SerializeField] private Sprite m_IcoClassic;
	[SerializeField] private Sprite m_IcoRiver;
	[SerializeField] private Sprite m_IcoInnNCath;
	[SerializeField] private Sprite m_IcoTradersNBuilders;

	private GameObject m_Tile;
	private Color m_ColorTextAtStart;
	private Color m_ColorImgBgAtStart;
	private ETileType m_TileType;
	private int m_CurrentTileName;
	private Coroutine m_CheckTileActiveRoutine;

	public void SetTile(ETileType aTileType, int aNbRemaining, int aAmountTile)
	{
		// The colors are captured before any darkening so Reset can put them back.
		m_ColorTextAtStart = m_TextTileLeft.color;
		m_ColorImgBgAtStart = m_ImgBg.color;
		m_TileType = aTileType;
		// A negative count is clamped for display: -2 remaining out of 18 shows "0/18".
		m_TextTileLeft.text = Mathf.Max(0,aNbRemaining) + "/" + aAmountTile;

		// Zero or fewer remaining darkens the panel and swaps in the "empty" text and background
		// colors.
		if (aNbRemaining <= 0)
		{
			m_Darker.SetActive(true);
			m_TextTileLeft.color = m_ColorTextTile;
			m_ImgBg.color = m_ColorImgBg;
		}
		SetVisual(); 
		MonoSingleton<GenericEventManager>.Instance.AddListener<int>(EGlobalEvent.OnNewUIHudTile, TileManager_OnNewUIHudTile);
	}

	void TileManager_OnNewUIHudTile(int aUITileId)
	{
		SetVisual();
	}

	void SetVisual()
	{
		if(ApplicationManager.useDebugLog)
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " TileRemaining::SetVisual TileType:" + m_TileType);
		// A negative result is treated as no tile of this type and only logs an error, leaving the
		// loading panel as it is.
		m_CurrentTileName = MonoSingleton<TileManager>.Instance.GetFirstTileNameByType(m_TileType);
		if (m_CurrentTileName > -1)
		{
			Tile _tile = MonoSingleton<TileManager>.Instance.GetUITileInstance(m_CurrentTileName);
			if (_tile != null)
			{
				if (_tile.m_ShieldCastle != null)
				{
					_tile.m_ShieldCastle.SetActive(true);
					// The shield billboard is pointed at the HUD camera, since the tile is now
					// drawn by that camera rather than the game one.
					_tile.m_ShieldCastle.GetComponentInChildren<OrientTowardsCam>().mainCam = MonoSingleton<GameManager>.Instance.Game.HUD.HUDCamera;
					_tile.m_ShieldCastle.GetComponentInChildren<OrientTowardsCam>().ForceUpdateNextFrame(false);
				}

				m_Tile = _tile.gameObject;
				// The whole hierarchy goes to the HUD layer so the HUD camera renders the tile.
				m_Tile.transform.SetLayerOnChildrenExt(LayerMask.NameToLayer("HUD"), true);
				m_Tile.transform.SetParent(m_Parent3DTile);

				m_Tile.gameObject.SetActive(true);
				// Local transform is zeroed after reparenting so the tile sits exactly at the
				// anchor with default scale.
				m_Tile.transform.localPosition = Vector3.zero;
				m_Tile.transform.localRotation = Quaternion.identity;
				m_Tile.transform.localScale = Vector3.one;

				m_PnlLoading.SetActive(false);
				m_PnlTile.SetActive(true);

				// Any previous watcher is stopped so each refresh runs at most one CheckTileActive
				// loop.
				if (m_CheckTileActiveRoutine != null)
					StopCoroutine(m_CheckTileActiveRoutine);
				m_CheckTileActiveRoutine = StartCoroutine(CheckTileActive());
			}
			SetShield(m_TileType);
		}
		else
		{
			Debug.LogError("TileRemaining::SetVisual no found key on TileManager.GetFirstTileNameByType");
		}
	}

	/// <summary>
	/// Starts with the classic icon and keeps it unless every tile of this type shares one game
	/// version. For example, versions River, River gives the River icon; River then Classic keeps
	/// classic; an empty list also keeps classic.
	/// </summary>
	void SetShield(ETileType aTileType) 
	{
		m_IcoExpansion.sprite = m_IcoClassic;

		List<Tile> _tiles = MonoSingleton<TileManager>.Instance.GetTilesByType(aTileType);

		bool _sameVersionForAll = true;
		if (_tiles.Count > 0)
		{
			// Comparing each tile with the one before is enough to prove all versions are equal.
			for (int i = 1; i < _tiles.Count; i++)
			{
				if (_tiles[i].m_TileData.GameVersion != _tiles[i-1].m_TileData.GameVersion)
				{
					_sameVersionForAll = false;
					break;
				}
			}
		}
		else
		{
			_sameVersionForAll = false;
		}

		if (_sameVersionForAll)
		{
			// Versions with no case here leave the classic icon in place.
			switch (_tiles[0].m_TileData.GameVersion)
			{
				case EGameVersion.River:
					m_IcoExpansion.sprite = m_IcoRiver;
					break;
				case EGameVersion.InnsAndCathedrals:
					m_IcoExpansion.sprite = m_IcoInnNCath;
					break;
				case EGameVersion.TradersAndBuilders:
					m_IcoExpansion.sprite = m_IcoTradersNBuilders;
					break;
			}
		}
	}

	public void Reset()
	{
		m_TextTileLeft.color = m_ColorTextAtStart;
		m_ImgBg.color = m_ColorImgBgAtStart;

		if (m_Tile != null)
		{
			if(m_Tile.GetComponent<Tile>() != null && m_Tile.GetComponent<Tile>().m_ShieldCastle != null)
			{
				m_Tile.GetComponent<Tile>().m_ShieldCastle.SetActive(true);
				// The billboard camera is cleared because the tile no longer belongs to the HUD.
				m_Tile.GetComponentInChildren<OrientTowardsCam>().mainCam = null;
			}
			
			m_Tile.gameObject.SetActive(false);
			// The hidden tile is also moved far from its anchor at (-3000, -3000, -3000) local
			// position.
			m_Tile.transform.localPosition = new Vector3(-3000, -3000, -3000);

			m_Tile = null;
		}
		m_PnlLoading.SetActive(true);
		m_PnlTile.SetActive(false);
		m_Darker.SetActive(false);
		m_TextTileLeft.text = string.Empty;
		m_CurrentTileName = 0;
		if (m_CheckTileActiveRoutine != null)
		{
			StopCoroutine(m_CheckTileActiveRoutine);
			m_CheckTileActiveRoutine = null;
		}
		MonoSingleton<GenericEventManager>.Instance.RemoveListener<int>(EGlobalEvent.OnNewUIHudTile, TileManager_OnNewUIHudTile);
	}

	/// <summary>
	/// Waits half a second, then every half second re-activates the tile if something deactivated
	/// it; the loop ends once Reset or another path sets m_Tile to null.
	/// </summary>
	IEnumerator CheckTileActive()
	{
		yield return new WaitForSeconds(0.5f);
		while (m_Tile != null)
		{
			if (!m_Tile.activeSelf)
			{
				m_Tile.SetActive(true);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
