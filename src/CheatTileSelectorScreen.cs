/*
 * Builds a tile list from the first TileMap. For each tile prefab, Start instantiates a container,
 * places a tile copy under the container's first child, resets its transform and turns off its
 * visual optimisation. It then moves the tile and all its children to the GameObjectUI layer.
 * SetCameraLayers adds that layer to each screen camera's mask, and that is why the tiles show up
 * on this screen. OnDone and OnCancel both remove this screen.
 */
using UnityEngine;
using System.Collections.Generic;
using allalor.screenmanager;
using UnityEngine.UI;

public class CheatTileSelectorScreen : BaseScreen 
{
	public List<TileMap> m_TileMaps;
	public GameObject m_ScrollContentTile;
	public GameObject m_TileSelectorScrollContent;
	public GameObject m_TileOrderScrollContent;	

	public static void ShowLoginPopup()
	{
		ScreenManager.Instance.AttachScreen(EScreen.e_CheatTileSelectorScreen, EScreen.e_NONE);
	}

	void Start()
	{
		// m_TileMaps must contain at least one map, and the container prefab must have a child at
		// index 0.
		for (int i = 0; i < m_TileMaps[0]._Tiles.Count; ++i)
		{
			GameObject lScrollContentTile = Instantiate(m_ScrollContentTile, m_TileSelectorScrollContent.transform) as GameObject;
			lScrollContentTile.transform.localPosition = Vector3.zero;
			lScrollContentTile.transform.localScale = Vector3.one;

			GameObject lTile = Instantiate(m_TileMaps[0]._Tiles[i]) as GameObject;
			lTile.transform.SetParent(lScrollContentTile.transform.GetChild(0));
			lTile.transform.localPosition = Vector3.zero;
			lTile.transform.localRotation = Quaternion.Euler(0,0,0);
			lTile.transform.localScale = Vector3.one;
			Tile lScriptTile = lTile.GetComponent<Tile>();
			lScriptTile.OptimizeVisual(false);
			lTile.SetActive(true);
			// Layers are not inherited, so every child transform is set one by one through the
			// recursion.
			SetObjectLayerRec(lTile.transform, LayerMask.NameToLayer("GameObjectUI"));
		}
	}

	private void SetObjectLayerRec(Transform aObjTransform, int aLayer)
	{
		aObjTransform.gameObject.layer = aLayer;
		foreach(Transform lChild in aObjTransform)
		{
			SetObjectLayerRec(lChild, aLayer);
		}
	}

	public void OnDone()
	{
		ScreenManager.Instance.RemoveScreen(this);
	}

	public void OnCancel()
	{
		ScreenManager.Instance.RemoveScreen(this);
	}

	/// <summary>
	/// The GameObjectUI layer is included so the 3D tiles placed on that layer are rendered.
	/// </summary>
	protected override void SetCameraLayers()
	{
		foreach (ScreenCamera lCam in ScreenCameras)
		{
			lCam.SetScreenCameraLayerMask("HUD", "UI", "GameObjectUI");
			lCam.SetScreenLayer(m_Layer);
		}
	}
}
