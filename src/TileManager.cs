/*
 * Keeps two pools of tile instances keyed by an integer id built from each prefab's name: hidden
 * board copies under the "Board" child and hidden HUD copies on the "HUD" layer under the "HUD"
 * child. The load coroutines instantiate each tile of the selected TileMaps once, handing control
 * back for a frame whenever instantiation has taken 8 ms, then fill the HUD pool and unload unused
 * assets. The SetTypeTileLeft methods fill a total count and a remaining count per ETileType, and
 * UpdateTileLeft lowers the remaining count as tiles are placed. ResetTileManager destroys the
 * board copies but only hides the HUD copies so they can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using RentaBex.Common.Plugin.Utils.Extensions;
using LorvaTor.TutorialModule;

public class TileManager : MonoSingleton<TileManager>
{
	/// <summary>
	/// Total tile count per type. It is rebuilt by the SetTypeTileLeft methods and otherwise
	/// changed only by RemoveStartTileBase.
	/// </summary>
	[SerializeField]
	private Dictionary<ETileType, int> _TilesByType = new Dictionary<ETileType, int>();
	
	/// <summary>
	/// Remaining tile count per type. It starts equal to _TilesByType and is lowered by
	/// UpdateTileLeft and RemoveStartTileBase.
	/// </summary>
	private Dictionary<ETileType, int> _TilesLeftByType = new Dictionary<ETileType, int>();
	
	public TileMap _TutoTileMap;
	
	public List<TileMap> _TileMaps;
	
	/// <summary>
	/// The single separator used by GetUniqueTileId to split a prefab name into its parts.
	/// </summary>
	[SerializeField]
	private static string[] m_StringSeparator = new string[]
	{
		"_"
	};
	
	public TileDropAnimParam _TileDropAnimParam;
	
	private Transform _ParentBoard;
	
	private Transform _ParentHUD;
	
	/// <summary>
	/// Shared by all three pooling coroutines and reset at the start of each. It only runs around
	/// instantiation, so it measures instantiation time rather than wall time.
	/// </summary>
	private Stopwatch m_StopWatch;
	
	/// <summary>
	/// Board copies keyed by GetUniqueTileId. Each id is instantiated at most once, and later
	/// duplicates are skipped with a warning.
	/// </summary>
	private Dictionary<int, Tile> _TileInstances = new Dictionary<int, Tile>();
	
	/// <summary>
	/// HUD copies under the same ids as _TileInstances. ResetTileManager does not clear them, so
	/// they survive between games.
	/// </summary>
	private Dictionary<int, Tile> _UITileInstances = new Dictionary<int, Tile>();
	
	public MeshCombinerRuntime m_VegetationMeshCombinerRuntime;
	
	protected override void Init()
	{
		this._TileInstances = new Dictionary<int, Tile>();
		this._UITileInstances = new Dictionary<int, Tile>();
		// Transform.Find with a plain name searches only direct children. If no child is named
		// "Board" or "HUD", the parent stays null and SetParent(null) leaves pooled tiles at the
		// scene root.
		this._ParentBoard = base.transform.Find("Board");
		this._ParentHUD = base.transform.Find("HUD");
		this.m_StopWatch = new Stopwatch();
	}
	
	/// <summary>
	/// The name needs at least four "_"-separated parts, or indexing throws. The fourth part must
	/// be numeric, or int.Parse throws.
	/// </summary>
	public static int GetUniqueTileId(string aTileName)
	{
		aTileName = aTileName.Replace("(Clone)", string.Empty);
		string[] tileData = aTileName.Split(TileManager.m_StringSeparator, StringSplitOptions.None);
		
		// The leading "1" keeps a category digit of "0" from being lost when parsed. Example:
		// "x_y_river_07(Clone)" becomes "1" + "2" + "07" = "1207", which parses to 1207.
		string uniqueId = "1";
		switch (tileData[2])
		{
		case "base":
			uniqueId += "0";
			break;
		case "innscath":
			uniqueId += "1";
			break;
		case "river":
			uniqueId += "2";
			break;
		case "tutorial":
			uniqueId += "9";
			break;
		// Unknown categories still produce an id, with the digit 3. They can collide with each
		// other when the fourth part matches.
		default:
			uniqueId += "3";
			UnityEngine.Debug.LogWarning("TileManager :: GetUniqueTileId : Unrecognized prefab name, verify the naming convention for: " + aTileName);
			break;
		}
		uniqueId += tileData[3];  // GameVersion.
		int uniqueIdInt = int.Parse(uniqueId);

		return uniqueIdInt;
	}
	
	public IEnumerator LoadTileMapTilesInstances(EGameVersion aGameVersion)
	{
		if (ApplicationManager.useDebugLog)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				Time.frameCount,
				MonoSingleton<GameManager>.Instance.GetGameID(),
				" TileManager::LoadTileMapTilesInstances"
			}));
		}
		// Only maps whose _SelectionGameVersion equals aGameVersion are loaded, so a version with
		// no map loads nothing.
		List<TileMap> _tileMapsFound = this.GetTileMaps(aGameVersion);
		this.m_StopWatch.Reset();
		int i = 0;
		while (i < _tileMapsFound.Count)
		{
			for (int j = 0; j < _tileMapsFound[i]._Tiles.Count; j++)
			{
				GameObject tileInfo = _tileMapsFound[i]._Tiles[j];
				// Null entries get id 0, but they only reach the warning branch and are never
				// stored.
				int tileUniqueId = (tileInfo != null) ? TileManager.GetUniqueTileId(tileInfo.name) : 0;
				if (tileInfo != null && !this._TileInstances.ContainsKey(tileUniqueId))
				{
					this.m_StopWatch.Start();
					GameObject tileObject = UnityEngine.Object.Instantiate<GameObject>(tileInfo);
					tileObject.transform.SetParent(this._ParentBoard);
					Tile tileComponent = tileObject.GetComponent<Tile>();
					tileComponent.OptimizeVisual(false);
					tileObject.SetActive(false);
					this._TileInstances.Add(tileUniqueId, tileComponent);
					this.m_StopWatch.Stop();
					// The stopwatch accumulates across instantiations until 8 ms have been spent,
					// then resets and waits one frame. This spreads a large load over several
					// frames.
					if (this.m_StopWatch.ElapsedMilliseconds >= 8L)
					{
						this.m_StopWatch.Reset();
						yield return null;
					}
				}
				else if (tileInfo != null)
				{
					UnityEngine.Debug.LogWarning("TileManager :: LoadTileMapTilesInstances WARNING : We may have a tile unique ID that isn't so unique, please investigate this : tile name = " + tileInfo.name);
				}
				else
				{
					UnityEngine.Debug.LogWarning("TileManager :: LoadTileMapTilesInstances WARNING : tileInfo is null...");
				}
			}
			i++;
		}
		this.m_StopWatch.Stop();
		GC.Collect();

		// Yielding the IEnumerator runs PoolTileHud as a nested coroutine, so the HUD pool is
		// complete before assets are unloaded.
		yield return this.PoolTileHud(aGameVersion);
		// Unloading only after both pools exist keeps the assets they still reference. The loop
		// then waits frame by frame until the unload finishes.
		AsyncOperation op = Resources.UnloadUnusedAssets();
		while (!op.isDone)
		{
			yield return null;
		}
		GC.Collect();
		yield return new WaitForSeconds(0.1f);
		yield break;
	}

	public IEnumerator LoadTutorialSpecialTiles()
	{
		// Does the same work as LoadTileMapTilesInstances, but for the single tutorial tile map.
		// Its warnings reuse the other method's name.
		TileMap tileMap = LHTutorialManager.Instance.TutorialTileMap;
		this.m_StopWatch.Reset();
		for (int j = 0; j < tileMap._Tiles.Count; j++)
		{
			GameObject tileInfo = tileMap._Tiles[j];
			int tileUniqueId = (tileInfo != null) ? TileManager.GetUniqueTileId(tileInfo.name) : 0;
			if (tileInfo != null && !this._TileInstances.ContainsKey(tileUniqueId))
			{
				this.m_StopWatch.Start();
				GameObject tileObject = UnityEngine.Object.Instantiate<GameObject>(tileInfo);
				tileObject.transform.SetParent(this._ParentBoard);
				Tile tileComponent = tileObject.GetComponent<Tile>();
				tileComponent.OptimizeVisual(false);
				tileObject.SetActive(false);
				this._TileInstances.Add(tileUniqueId, tileComponent);
				this.m_StopWatch.Stop();
				if (this.m_StopWatch.ElapsedMilliseconds >= 8L)
				{
					this.m_StopWatch.Reset();
					yield return null;
				}
			}
			else if (tileInfo != null)
			{
				UnityEngine.Debug.LogWarning("TileManager :: LoadTileMapTilesInstances WARNING : We may have a tile unique ID that isn't so unique, please investigate this : tile name = " + tileInfo.name);
			}
			else
			{
				UnityEngine.Debug.LogWarning("TileManager :: LoadTileMapTilesInstances WARNING : tileInfo is null...");
			}
		}
		this.m_StopWatch.Stop();
		GC.Collect();

		// EGameVersion.Last makes PoolTileHud take the tutorial tile map instead of calling
		// GetTileMaps.
		yield return this.PoolTileHud(EGameVersion.Last);
		AsyncOperation op = Resources.UnloadUnusedAssets();
		while (!op.isDone)
		{
			yield return null;
		}
		GC.Collect();
		yield return new WaitForSeconds(0.1f);
		yield break;
	}
	public IEnumerator PoolTileHud(EGameVersion aGameVersion)
	{
		if (ApplicationManager.useDebugLog)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				Time.frameCount,
				MonoSingleton<GameManager>.Instance.GetGameID(),
				" TileManager::PoolTileHud"
			}));
		}
		List<TileMap> _tileMapsFound = new List<TileMap>();
		// EGameVersion.Last is used as the tutorial marker here, as passed by
		// LoadTutorialSpecialTiles.
		if (aGameVersion == EGameVersion.Last)
		{
			_tileMapsFound.Add(LHTutorialManager.Instance.TutorialTileMap);
		}
		else
		{
			_tileMapsFound = this.GetTileMaps(aGameVersion);
		}
		this.m_StopWatch.Reset();
		for (int i = 0; i < _tileMapsFound.Count; i++)
		{
			for (int j = 0; j < _tileMapsFound[i]._Tiles.Count; j++)
			{
				GameObject tileInfo = _tileMapsFound[i]._Tiles[j];
				int tileUniqueId = (tileInfo != null) ? TileManager.GetUniqueTileId(tileInfo.name) : 0;
				// Unlike the board loaders, duplicate ids and null entries are skipped here
				// without a warning.
				if (tileInfo != null && !this._UITileInstances.ContainsKey(tileUniqueId))
				{
					this.m_StopWatch.Start();
					GameObject hudTileObject = UnityEngine.Object.Instantiate<GameObject>(tileInfo);
					hudTileObject.transform.SetParent(this._ParentHUD);
					Tile hudTileComponent = hudTileObject.GetComponent<Tile>();
					// The HUD copy stores its own id, whereas board copies do not get TileUniqueId
					// set in this class.
					hudTileComponent.TileUniqueId = tileUniqueId;
					hudTileComponent.OptimizeVisual(true);
					hudTileObject.SetActive(false);
					// The layer is applied to every descendant, because a layer set on the root
					// alone does not reach child renderers.
					this.SetObjectLayerRec(hudTileObject.transform, LayerMask.NameToLayer("HUD"));
					this._UITileInstances.Add(tileUniqueId, hudTileComponent);
					this.m_StopWatch.Stop();
					if (this.m_StopWatch.ElapsedMilliseconds >= 8L)
					{
						this.m_StopWatch.Reset();
						yield return null;
					}
				}
			}
		}
		this.m_StopWatch.Stop();
		yield break;
	}
	
	/// <summary>
	/// Returns the live dictionary rather than a copy, so callers see later decrements and can
	/// alter the counts.
	/// </summary>
	public Dictionary<ETileType, int> GetRemaingTileLeftInGame()
	{
		return this._TilesLeftByType;
	}
	
	public int GetAmountOfTiles(ETileType aType)
	{
		// Throws KeyNotFoundException when the type was not counted by the last SetTypeTileLeft
		// call.
		return this._TilesByType[aType];
	}
	
	public int GetAmountOfTiles(string aTileName)
	{
		// Tests flag bits 0 to 5 and treats each set bit index as an EGameVersion value.
		for (int i = 0; i < 6; i++)
		{
			if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(i))
			{
				List<TileMap> _tileMapsFound = this.GetTileMaps((EGameVersion)i);
				for (int j = 0; j < _tileMapsFound.Count; j++)
				{
					for (int k = 0; k < _tileMapsFound[j]._Tiles.Count; k++)
					{
						// Matches by substring, so the first prefab whose name contains aTileName
						// decides the type. Any prefab from the same type gives the same count.
						if (_tileMapsFound[j]._Tiles[k].name.Contains(aTileName))
						{
							return this.GetAmountOfTiles(_tileMapsFound[j]._Tiles[k].GetComponent<Tile>().m_TileData.TileType);
						}
					}
				}
			}
		}
		return 0;
	}
	
	public void SetTypeTileLeft(bool isInGame)
	{
		this._TilesByType.Clear();
		this._TilesLeftByType.Clear();
		// Example: if two enabled maps each hold three tiles of type A, d[A] ends at 6.
		Dictionary<ETileType, int> d = new Dictionary<ETileType, int>();
		if (isInGame)
		{
			for (int i = 0; i < 6; i++)
			{
				if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(i))
				{
					List<TileMap> _tileMapsFound = this.GetTileMaps((EGameVersion)i);
					for (int j = 0; j < _tileMapsFound.Count; j++)
					{
						for (int k = 0; k < _tileMapsFound[j]._Tiles.Count; k++)
						{
							if (d.ContainsKey(_tileMapsFound[j]._Tiles[k].GetComponent<Tile>().m_TileData.TileType))
							{
								d[_tileMapsFound[j]._Tiles[k].GetComponent<Tile>().m_TileData.TileType]++;
							}
							else
							{
								d.Add(_tileMapsFound[j]._Tiles[k].GetComponent<Tile>().m_TileData.TileType, 1);
							}
						}
					}
				}
			}
			List<ETileType> list = d.Keys.ToList<ETileType>();
			TileTypeComparer comparer = new TileTypeComparer();
			// Keys are added in ascending enum order, following TileTypeComparer.
			list.Sort(0, list.Count, comparer);
			for (int j = 0; j < list.Count; j++)
			{
				this._TilesByType.Add(list[j], d[list[j]]);
				this._TilesLeftByType.Add(list[j], d[list[j]]);
			}
		}
		else
		{
			// With isInGame false both dictionaries are left empty after the Clear calls above.
			UnityEngine.Debug.LogError("Pas encore de design pour faire cela");
		}
	}

	public void SetTypeTileLeftTuto()
	{
		this._TilesByType.Clear();
		this._TilesLeftByType.Clear();
		Dictionary<ETileType, int> dictionnary = new Dictionary<ETileType, int>();
		for (int k = 0; k < this._TutoTileMap._Tiles.Count; k++)
		{
			if (dictionnary.ContainsKey(this._TutoTileMap._Tiles[k].GetComponent<Tile>().m_TileData.TileType))
			{
				dictionnary[this._TutoTileMap._Tiles[k].GetComponent<Tile>().m_TileData.TileType]++;
			}
			else
			{
				dictionnary.Add(this._TutoTileMap._Tiles[k].GetComponent<Tile>().m_TileData.TileType, 1);
			}
		}
		List<ETileType> list = dictionnary.Keys.ToList<ETileType>();
		TileTypeComparer comparer = new TileTypeComparer();
		list.Sort(0, list.Count, comparer);
		for (int k = 0; k < list.Count; k++)
		{
			this._TilesByType.Add(list[k], dictionnary[list[k]]);
			this._TilesLeftByType.Add(list[k], dictionnary[list[k]]);
		}
	}

	public void SetTypeTileLeftLHTuto()
	{
		this._TilesByType.Clear();
		this._TilesLeftByType.Clear();
		Dictionary<ETileType, int> dictionnary = new Dictionary<ETileType, int>();
		// Counts the tiles held by the board's m_TileContainer instead of a tile map, so a null
		// entry in the array throws.
		Tile[] allTileInTileManager = GameManager.Instance.Game.Board.m_TileContainer;
		for (int k = 0; k < allTileInTileManager.Length; k++)
		{
			if (dictionnary.ContainsKey(allTileInTileManager[k].m_TileData.TileType))
			{
				dictionnary[allTileInTileManager[k].m_TileData.TileType]++;
			}
			else
			{
				dictionnary.Add(allTileInTileManager[k].m_TileData.TileType, 1);
			}
		}
		List<ETileType> list = dictionnary.Keys.ToList<ETileType>();
		TileTypeComparer comparer = new TileTypeComparer();
		list.Sort(0, list.Count, comparer);
		for (int k = 0; k < list.Count; k++)
		{
			this._TilesByType.Add(list[k], dictionnary[list[k]]);
			this._TilesLeftByType.Add(list[k], dictionnary[list[k]]);
		}
	}
	
	private void SetObjectLayerRec(Transform aObjTransform, int aLayer)
	{
		aObjTransform.gameObject.layer = aLayer;
		// Enumerating a Transform yields its direct children, and the recursion reaches deeper
		// levels.
		foreach (Transform objTransform in aObjTransform)
		{
			this.SetObjectLayerRec(objTransform, aLayer);
		}
	}
	
	public List<Tile> GetTileInstanceList(List<int> aTileIDList)
	{
		if (aTileIDList == null)
		{
			UnityEngine.Debug.LogError("TileManager::GetTileInstanceList aTileIDList == null");
		}
		List<Tile> list = new List<Tile>();
		// Ids with no board instance are logged and dropped, so the result can be shorter than the
		// input.
		for (int i = 0; i < aTileIDList.Count; i++)
		{
			Tile tileInstance = this.GetTileInstance(aTileIDList[i]);
			if (tileInstance != null)
			{
				list.Add(tileInstance);
			}
			else
			{
				UnityEngine.Debug.LogError("[DEV1] Poke me if you see this message!!!!");
			}
		}
		return list;
	}
	
	public Tile GetTileInstance(int aTileID)
	{
		if (this._TileInstances.ContainsKey(aTileID))
		{
			return this._TileInstances[aTileID];
		}
		return null;
	}
	
	public Tile GetUITileInstance(int aTileID)
	{
		if (this._UITileInstances.ContainsKey(aTileID))
		{
			return this._UITileInstances[aTileID];
		}
		return null;
	}

	/// <summary>
	/// Returns the id key, not a name, of the first HUD tile of that type in dictionary enumeration
	/// order. It returns -1 when none match.
	/// </summary>
	public int GetFirstTileNameByType(ETileType aType)
	{
		List<int> list = this._UITileInstances.Keys.ToList<int>();
		for (int i = 0; i < list.Count; i++)
		{
			Tile tileInstance = this._UITileInstances[list[i]];
			if(tileInstance.m_TileData.TileType == aType)
			{
				return list[i];
			}
		}
		return -1;
	}
	
	public List<Tile> GetAllTileInstances()
	{
		// The caller gets a new list, so changing it does not affect the pool.
		List<Tile> list = this._TileInstances.Values.ToList<Tile>();
		List<Tile> list2 = new List<Tile>();
		for (int i = 0; i < list.Count; i++)
		{
			list2.Add(list[i]);
		}
		return list2;
	}

	/// <summary>
	/// Returns prefab Tile components from the enabled versions' maps, not pooled instances. A
	/// prefab listed in several maps appears once per listing.
	/// </summary>
	public List<Tile> GetTilesByType(ETileType aType)
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < 6; i++)
		{
			if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(i))
			{
				List<TileMap> _tileMaps = GetTileMaps((EGameVersion)i);
				for (int j = 0; j < _tileMaps.Count; j++)
				{
					for (int k = 0; k < _tileMaps[j]._Tiles.Count; k++)
					{
						Tile _tilePrefab = _tileMaps[j]._Tiles[k].GetComponent<Tile>();
						if (_tilePrefab.m_TileData.TileType == aType)
							list.Add(_tilePrefab);
					}
				}
			}
		}
		return list;
	}
	
	public List<int> GetTileIDList(List<Tile> aTileList)
	{
		List<int> list = new List<int>();
		
		for (int i = 0; i < aTileList.Count; i++)
		{
			list.Add(this.GetTileID(aTileList[i]));
		}
		return list;
	}
	
	/// <summary>
	/// Reverse lookup by linear scan over the board pool, using Unity's object comparison. It
	/// returns -1 for a tile that is not pooled.
	/// </summary>
	private int GetTileID(Tile aTile)
	{
		foreach (KeyValuePair<int, Tile> pair in this._TileInstances)
		{
			if (!(aTile != pair.Value))
			{
				return pair.Key;
			}
		}
		return -1;
	}
	
	
	public void ResetTileManager()
	{
		m_VegetationMeshCombinerRuntime.Clear();

		// Board copies are destroyed, while HUD copies are only reparented and hidden by
		// ReturnAllUiTile, so _UITileInstances stays valid.
		this.DestroyAllTiles();
		this.ReturnAllUiTile();
		this._TileInstances = new Dictionary<int, Tile>();
	}
	
	private void DestroyAllTiles()
	{
		foreach (Tile tileInstance in this._TileInstances.Values)
		{
			if (tileInstance != null && !tileInstance.gameObject.IsDestroyed())
			{
				UnityEngine.Object.Destroy(tileInstance.gameObject);
			}
		}
		this._TileInstances.Clear();
	}
	
	public void ReturnAllUiTile()
	{
		foreach (Tile tileInstance in this._UITileInstances.Values)
		{
			if (tileInstance.transform.parent != this._ParentHUD)
			{
				tileInstance.transform.SetParent(this._ParentHUD);
			}
			// Resetting the local transform puts a reused HUD tile back into the same state it was
			// in when first pooled.
			tileInstance.transform.localPosition = Vector3.zero;
			tileInstance.transform.localRotation = Quaternion.identity;
			tileInstance.transform.localScale = Vector3.one;
			tileInstance.gameObject.SetActive(false);
		}
	}
	
	public void ReturnUiTile(Tile aTile)
	{
		// Every HUD copy whose name contains the stripped name is returned, which can be more than
		// one tile.
		string tileName = aTile.name.Replace("(Clone)", string.Empty);
		foreach (Tile tileInstance in this._UITileInstances.Values)
		{
			if (tileInstance.gameObject.name.Contains(tileName))
			{
				tileInstance.transform.SetParent(this._ParentHUD);
				tileInstance.transform.localPosition = Vector3.zero;
				tileInstance.transform.localRotation = Quaternion.identity;
				tileInstance.transform.localScale = Vector3.one;
				tileInstance.gameObject.SetActive(false);
			}
		}
	}
	
	public List<TileMap> GetTileMaps(EGameVersion aGameVersion)
	{
		List<TileMap> _tileMapsFound = new List<TileMap>();
		int cnt = this._TileMaps.Count;
		for (int i = 0; i < cnt; i++)
		{
			// Builds a new list on each call and returns it empty when no map matches.
			if (this._TileMaps[i]._SelectionGameVersion == aGameVersion)
			{
				_tileMapsFound.Add(this._TileMaps[i]);
			}
		}
		return _tileMapsFound;
	}
	
	public List<int> GetRandomTileOrder(MaskFlag aGameVersionFlag)
	{
		List<int> _tileList = new List<int>();
		List<TileMap> _tileMapBase = new List<TileMap>();
		List<TileMap> _tileMapsRiver = new List<TileMap>();
		for (int i = 0; i < 6; i++)
		{
			if (aGameVersionFlag.HasFlag(i))
			{
				// Version index 2 is held back and only its first map is added after the loop,
				// through AddTileMapRiverToList.
				if (i == 2)
				{
					_tileMapsRiver.Clear();
					_tileMapsRiver = GetTileMaps((EGameVersion)i);
				}
				else
				{
					_tileMapBase.Clear();
					_tileMapBase = GetTileMaps((EGameVersion)i);
					// Only the first map of each enabled version contributes ids.
					if (_tileMapBase != null && _tileMapBase.Count > 0)
						this.AddTileMapToList(_tileMapBase[0], ref _tileList);
				}
			}
		}
		// The held-back map's ids go to the front of the already shuffled list.
		if (_tileMapsRiver.Count != 0)
			this.AddTileMapRiverToList(_tileMapsRiver[0], ref _tileList);
		
		return _tileList;
	}
	
	public void AddTileMapToList(TileMap aTileMap, ref List<int> aTileName)
	{
		// The shuffle's result is not assigned, so any reordering applies to the TileMap's own
		// _Tiles list.
		aTileMap._Tiles.ShuffleWithSeed(-1);
		for (int i = 0; i < aTileMap._Tiles.Count; i++)
		{
			int uniqueTileId = TileManager.GetUniqueTileId(aTileMap._Tiles[i].name);

			// Skips ids already present, including ids added by an earlier map, so each id appears
			// once.
			if (aTileName.Contains(uniqueTileId))
			{
				continue;
			}
			aTileName.Add(uniqueTileId);
		}
		// Reshuffles the whole accumulated list, not just the ids added by this map.
		aTileName.Shuffle<int>();
	}
	
	public void AddTileMapRiverToList(TileMap aTileMap, ref List<int> aTileName)
	{
		aTileMap._Tiles.ShuffleWithSeed(-1);
		for (int i = 0; i < aTileMap._Tiles.Count; i++)
		{
			int uniqueTileId = TileManager.GetUniqueTileId(aTileMap._Tiles[i].name);

			if (aTileName.Contains(uniqueTileId))
			{
				continue;
			}
			// Each insert goes in front of the previous one. Example: ids 1201, 1202, 1203 end up
			// as 1203, 1202, 1201 before the existing entries.
			aTileName.Insert(0, uniqueTileId);
		}
	}
	
	public void UpdateTileLeft(Tile aTilePlaceOnBoard)
	{
		if (aTilePlaceOnBoard != null)
		{
			if (this._TilesLeftByType.ContainsKey(aTilePlaceOnBoard.m_TileData.TileType))
			{
				// Only the remaining count changes, so _TilesByType keeps the starting total.
				this._TilesLeftByType[aTilePlaceOnBoard.m_TileData.TileType]--;
			}
			else
			{
				UnityEngine.Debug.LogError("TileManager::UpdateTileLeft key not found, it is a problem");
			}
		}
		else
		{
			UnityEngine.Debug.LogError("TileManager::UpdateTileLeft aTilePlaceOnBoard == null");
		}
	}
	
	public void RemoveStartTileBase()
	{
		if (ApplicationManager.useDebugLog)
		{
			UnityEngine.Debug.Log("TileManager::RemoveStartTileBase");
		}
		// Lowers both the total and the remaining count, which takes the start tile out of play
		// entirely. It throws if that type was not counted.
		this._TilesByType[ETileType.Classic_CastleEdgeRoadStraight]--;
		this._TilesLeftByType[ETileType.Classic_CastleEdgeRoadStraight]--;
	}
}

public class TileTypeComparer : IComparer<ETileType>
{
	public int Compare(ETileType x, ETileType y)
	{
		// Orders by the enum's underlying integer, from lowest to highest.
		if ((int)x > (int)y)
		{
			return 1;
		}
		else if ((int)x < (int)y)
		{
			return -1;
		}
		return 0;
	}
}
