/*
 * Keeps the state of a tile-laying board game and drives placement of each drawn tile in the Unity
 * scene. The deck is an ordered array of tile instances read by m_CurTileIndex, placed tiles sit
 * in a grid keyed by BoardPosition, and m_FreePos lists empty cells beside placed tiles. A
 * placement goes through SetCurrentTilePos, which stores the tile in the grid, moves the camera,
 * plays the drop animation and then calls Tile.PlaceTile. The caller's callback then confirms the
 * placement, and ShowNextTile grows the free cells from the placed tile and advances the index.
 * Most queries try every rotation of candidate tiles at free cells by changing each tile's
 * Position and Rotation for a moment and then setting them back. CreateSoftCopy builds a copy
 * board with copied, reference-counted TileData for AI evaluation, and Reset and Clean release
 * those counts.
 */
using allalor.carcassonne;
using ProtoBuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Board : MonoBehaviour
{
	public Texture m_RegionViewerAlphaImageOneOwner;

	public Texture m_RegionViewerAlphaImageMultipleOwner;

	public Texture[] m_RegionViewerImage;

	public float[] m_RegionViewerTiling;

	/// <summary>
	/// Parent under which SetCurrentTilePos puts the tile in play before moving it to its grid
	/// coordinates.
	/// </summary>
	public Transform m_TileParent;

	/// <summary>
	/// Rotation handle that ShowRotationObj shows and attaches to the tile in play.
	/// </summary>
	public GameObject m_RotateTileObj;

	/// <summary>
	/// Instantiated by Initialize only at high graphics quality; Clean destroys the instance.
	/// </summary>
	public GameObject CloudPrefab;

	/// <summary>
	/// Initialize picks this parent or the low-quality one, based on the quality setting, as
	/// m_NextTileParent.
	/// </summary>
	public Transform m_NextTileParent_HighQ;

	public Transform m_NextTileParent_LowQ;

	/// <summary>
	/// Where ShowNextTile parks the upcoming tile. It stays null if the matching quality parent was
	/// not assigned, and Initialize only logs an error in that case.
	/// </summary>
	private Transform m_NextTileParent;

	/// <summary>
	/// Shared scene parent for pooled selection squares and for both kinds of dead-cell markers.
	/// </summary>
	public Transform m_ParentPossiblePlaces;

	/// <summary>
	/// Set to true on the board that CreateSoftCopy returns. While true, the LastTilePlaced setter
	/// keeps reference counts, and markers and hypothetical moves skip world positioning.
	/// </summary>
	public bool IsDeepCopy;

	/// <summary>
	/// Region bookkeeping for the board. Initialize replaces it with a fresh instance, and
	/// CreateSoftCopy fills the copy's instance with deep-copied regions.
	/// </summary>
	public BoardState BoardState = new BoardState(false);

	public HashSet<Vector2> m_towers = new HashSet<Vector2>();

	/// <summary>
	/// Pooled meeple-slot markers, each parented under a MeepleSlot transform. HideMeepleSlots and
	/// Clean return them to the GameManager pool.
	/// </summary>
	private List<GameObject> m_MeepleSlotObjs = new List<GameObject>();

	/// <summary>
	/// Selection squares currently shown for candidate cells, matched to cells by their Position.
	/// </summary>
	private List<SelectionSquare> m_SelectionObjs = new List<SelectionSquare>();

	/// <summary>
	/// Permanent markers for cells that no remaining tile can fill. IsDeadTileExist reads them so
	/// later searches skip those cells. CreateSoftCopy hands this same list object to copies.
	/// </summary>
	public List<SelectionSquare> m_DeadTileObjs = new List<SelectionSquare>();

	/// <summary>
	/// Markers for cells that only the tiles after the current one cannot fill. They are rebuilt
	/// from scratch on every check.
	/// </summary>
	private List<SelectionSquare> m_TemporaryDeadTileObjs = new List<SelectionSquare>();

	public MeepleSlot m_LastMeepleSlotPlaced;

	public MeepleData m_LastMeeplePlaced;

	private TileData m_LastTilePlaced;

	/// <summary>
	/// -1 means no meeple has been taken back. Reset restores that value.
	/// </summary>
	public int m_LastMeepleTakenBackTileKey = -1;

	public EMeepleType m_LastMeepleTakenBackType;

	/// <summary>
	/// Reset clears these three region lists. Clean also sets them to null, and Reset then skips
	/// them.
	/// </summary>
	public List<Region> m_LastRegion = new List<Region>();

	public List<Region> m_NewRegion = new List<Region>();

	public List<Region> m_MergeRegion = new List<Region>();

	/// <summary>
	/// Placed tiles grouped by kind, read by the HasPlayed helpers. The river list also drives the
	/// river-turn rule in the connection searches. Clean destroys these Tile components and sets
	/// each list to null.
	/// </summary>
	public List<Tile> PlacedAbbeyTile = new List<Tile>();

	public List<Tile> PlacedGardenTile = new List<Tile>();

	public List<Tile> PlacedRiverTile = new List<Tile>();

	public List<Tile> PlacedCastleTile = new List<Tile>();

	public List<Tile> PlacedRoadTile = new List<Tile>();

	/// <summary>
	/// Built by GetTilePositionPossibilities: for each free cell, the deck tiles that fit there in
	/// at least one rotation. Cells already marked dead get an empty list.
	/// </summary>
	public Dictionary<BoardPosition, List<TileData>> mPossibilitiesPerPosition = new Dictionary<BoardPosition, List<TileData>>();

	/// <summary>
	/// The whole deck in draw order, including tiles already placed. The entry at m_CurTileIndex is
	/// the tile in play.
	/// </summary>
	public Tile[] m_TileContainer;

	public int m_CurTileIndex;

	private GameObject m_Clouds;

	/// <summary>
	/// Counts the whole deck array, already placed tiles included. TileLeftCount is the one that
	/// subtracts the current index.
	/// </summary>
	public int NumberTilesRemaining
	{
		get
		{
			return m_TileContainer.Length;
		}
	}

	/// <summary>
	/// On deep copies the setter moves one reference count from the previous TileData to the new
	/// one, so pooled copies stay referenced while they are last-placed. On the live board no
	/// counting happens.
	/// </summary>
	public TileData LastTilePlaced
	{
		get
		{
			return m_LastTilePlaced;
		}
		set
		{
			if (m_LastTilePlaced != null && IsDeepCopy)
			{
				m_LastTilePlaced.m_RefCount--;
			}
			m_LastTilePlaced = value;
			if (m_LastTilePlaced != null && IsDeepCopy)
			{
				m_LastTilePlaced.m_RefCount++;
			}
		}
	}

	/// <summary>
	/// A negative index is clamped to 0 for the array read, so -1 yields the first tile. An index
	/// at or past the deck end yields null.
	/// </summary>
	public Tile CurrentTile
	{
		get
		{
			int num = Mathf.Max(0, m_CurTileIndex);
			if (m_CurTileIndex >= m_TileContainer.Length)
			{
				return null;
			}
			return m_TileContainer[num];
		}
	}

	/// <summary>
	/// Looks up by m_CurTileID, not by the deck index. It yields null when that key is not in
	/// TileDatas.
	/// </summary>
	public TileData CurrentTileData
	{
		get
		{
			TileData value = null;
			TileDatas.TryGetValue(m_CurTileID, out value);
			return value;
		}
	}

	/// <summary>
	/// Deck length minus the index, floored at 0. With 72 tiles and index 70 it returns 2: the tile
	/// in play and one more.
	/// </summary>
	public int TileLeftCount
	{
		get
		{
			return Mathf.Max(0, m_TileContainer.Length - m_CurTileIndex);
		}
	}

	/// <summary>
	/// Set once by Initialize after SetStartingAndEndTile, so it counts the deck after any starting
	/// tile has been removed.
	/// </summary>
	public int TotalGameTiles { get; private set; }

	/// <summary>
	/// Key-to-TileData index of the deck. On copy boards it holds the copied TileData objects, each
	/// counted once for this dictionary.
	/// </summary>
	private Dictionary<int, TileData> TileDatas = new Dictionary<int, TileData>();

	public Dictionary<BoardPosition, TileData> TileGrid
	{
		get
		{
			return m_TileGrid;
		}
	}

	/// <summary>
	/// Placed tiles by cell. Most lookups use pooled scratch BoardPosition objects set to the
	/// wanted coordinates, so a match depends on BoardPosition's own equality.
	/// </summary>
	private Dictionary<BoardPosition, TileData> m_TileGrid = new Dictionary<BoardPosition, TileData>();

	/// <summary>
	/// Key of the tile in play. ShowNextTile sets it and CreateSoftCopy copies it; it starts at -1.
	/// </summary>
	private int m_CurTileID = -1;

	public int CurTileIndex
	{
		get
		{
			return m_CurTileIndex;
		}
	}

	/// <summary>
	/// Empty cells beside placed tiles, grown and shrunk by UpdateFreePos. It starts empty, which
	/// is why the first tile is placed directly at (0,0).
	/// </summary>
	public List<BoardPosition> m_FreePos { get; private set; }
    /// <summary>
    /// Keys of played tiles. The remaining-tile counts subtract these from TileDatas, and
    /// CreateSoftCopy gives the copy its own set holding the same keys.
    /// </summary>
    public HashSet<int> PlayedTiles = new HashSet<int>();


    public bool IsLastTile
	{
		get
		{
			return m_CurTileIndex == m_TileContainer.Length - 1;
		}
	}

	public bool HasLeftTile
	{
		get
		{
			return m_CurTileIndex < m_TileContainer.Length;
		}
	}

	/// <summary>
	/// Contains no yield before the final yield break, so all of its work runs on the first
	/// MoveNext. The steps run in this order: choose the next-tile parent, build the deck, index
	/// TileDatas by key, arrange the start and end tiles, then record the total.
	/// </summary>
	public IEnumerator Initialize()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " DEBUG Board::Initialize");
		}
		BoardState = new BoardState(false);
		if (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Quality == (int)EGraphicsQuality.High)
		{
			if (m_NextTileParent_HighQ != null)
			{
				m_NextTileParent = m_NextTileParent_HighQ;
			}
			else
			{
				Debug.LogError("Board::Initialize m_NextTileParent_HighQ == null");
			}
		}
		else if (m_NextTileParent_LowQ != null)
		{
			m_NextTileParent = m_NextTileParent_LowQ;
		}
		else
		{
			Debug.LogError("Board::Initialize m_NextTileParent_LowQ == null");
		}
		m_CurTileIndex = 0;
		// The deck follows the order stored in GameInfo.TileOrder.
		m_TileContainer = MonoSingleton<TileManager>.Instance.GetTileInstanceList(MonoSingleton<GameManager>.Instance.GameInfo.TileOrder).ToArray();
		TileDatas = new Dictionary<int, TileData>();
		m_FreePos = new List<BoardPosition>();
		// TileDatas is filled before SetStartingAndEndTile. A classic starting tile that the river
		// setup removes from the deck therefore stays in TileDatas. Dictionary.Add throws if two
		// tiles share a key.
		for (int i = 0; i < m_TileContainer.Length; i++)
		{
			TileDatas.Add(m_TileContainer[i].m_TileData.m_Key, m_TileContainer[i].m_TileData);
		}
		SetStartingAndEndTile();
		TotalGameTiles = m_TileContainer.Length;
		if (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Quality == (int)EGraphicsQuality.High)
		{
			m_Clouds = UnityEngine.Object.Instantiate(CloudPrefab);
		}
		yield break;
	}

	/// <summary>
	/// Places the deck's first tile at (0,0) with Top rotation and without a forced drop. The
	/// callback runs only after the drop animation finishes.
	/// </summary>
	public void ShowFirstTile(Action aCallback)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG Board::ShowFirstTile");
		}
		if (CurrentTile != null)
		{
			CurrentTile.gameObject.SetActive(true);
			CurrentTile.SetCastleInConstructionMode();
			SetCurrentTilePos(new BoardPosition(0, 0), ETileEdge.Top, delegate
			{
                MonoSingleton<TileManager>.Instance.UpdateTileLeft(CurrentTile);
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG Board::ShowFirstTile callback SetCurrentTilePos");
                }
                // Confirmation must come before ShowNextTile. Until ShowNextTile increments the
                // index, CurrentTile is still this first tile, and ShowNextTile reads it to open
                // the neighbouring free cells.
                Tile.ConfirmTilePlacement(CurrentTile.m_TileData, this, null, null, Tile.OnRegionClose, false);
                ShowNextTile();
                MonoSingleton<GameManager>.Instance.Game.HUD.FirstTilePlaced();
                if (aCallback != null)
                {
                    aCallback();
                }

			}, false);
		}
		else
		{
			Debug.LogError("Board::ShowFirstTile CurrentTile == null");
			MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
		}
	}

	/// <summary>
	/// Same sequence as ShowFirstTile, but at a given cell and rotation, with a forced drop, and
	/// without the HUD first-tile notice.
	/// </summary>
	public void ShowCurrentTile(BoardPosition aPos, ETileEdge aRotation, Action aCallback)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG Board::ShowCurrentTile");
		}
		if (CurrentTile != null)
		{
			CurrentTile.gameObject.SetActive(true);
			CurrentTile.SetCastleInConstructionMode();
			SetCurrentTilePos(aPos, aRotation, delegate
			{
                if (ApplicationManager.useDebugLog)
                {
                    Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "TILE_MISPLACED_BUG Board::ShowCurrentTile callback SetCurrentTilePos");
                }
                Tile.ConfirmTilePlacement(CurrentTile.m_TileData, this, null, null, Tile.OnRegionClose, false);
                ShowNextTile();
                if (aCallback != null)
                {
                    aCallback();
                }
            } , true);
		}
		else
		{
			Debug.LogError("Board::ShowCurrentTile CurrentTile == null");
			MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
		}
	}

	/// <summary>
	/// The list is taken from FastPoolUtil's pool and handed to the caller. It holds every
	/// TileDatas entry whose key is not in PlayedTiles.
	/// </summary>
	public List<TileData> GetAllRemainingTiles(bool aIncludeCurrentTile = true)
	{
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		listTileData.Capacity = TileDatas.Count;
		foreach (KeyValuePair<int, TileData> tileData in TileDatas)
		{
			if (!PlayedTiles.Contains(tileData.Key))
			{
				listTileData.Add(tileData.Value);
			}
		}
		if (!aIncludeCurrentTile)
		{
			// Removes the current tile's data if it is in the list. When CurrentTileData is null,
			// nothing matches.
			listTileData.Remove(CurrentTileData);
		}
		return listTileData;
	}

	/// <summary>
	/// Unplayed count taken from TileDatas, plus one when aIncludeCurrentTile is true. With 72
	/// entries and 10 played keys it returns 63 for true and 62 for false.
	/// </summary>
	public int GetNumberOfRemainingTiles(bool aIncludeCurrentTile = true)
	{
		int num = TileDatas.Count - PlayedTiles.Count;
		return (!aIncludeCurrentTile) ? num : (num + 1);
	}

	/// <summary>
	/// Checks only the four orthogonal offsets, those where |i|+|j| equals 1. Each offset is
	/// matched against m_FreePos by coordinates, and the stored BoardPosition instances are
	/// returned.
	/// </summary>
	public static List<BoardPosition> GetAllAdjacentFreePositions(Board aBoard, BoardPosition aCurrentPosition)
	{
		List<BoardPosition> list = new List<BoardPosition>();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) + Mathf.Abs(j) <= 1 && Mathf.Abs(i) + Mathf.Abs(j) != 0)
				{
					for (int k = 0; k < aBoard.m_FreePos.Count; k++)
					{
						if (aBoard.m_FreePos[k].x == aCurrentPosition.x + i && aBoard.m_FreePos[k].y == aCurrentPosition.y + j)
						{
							list.Add(aBoard.m_FreePos[k]);
							break;
						}
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Unlike the free-cell variant, this includes the four diagonal neighbours, so up to eight
	/// tiles can be returned.
	/// </summary>
	public static List<TileData> GetAllAdjacentTiles(Board aBoard, BoardPosition aPosition)
	{
		List<TileData> list = new List<TileData>();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) + Mathf.Abs(j) != 0)
				{
					BoardPosition boardPosition = new BoardPosition(aPosition.x + i, aPosition.y + j);
					if (aBoard.m_TileGrid.ContainsKey(boardPosition))
					{
						list.Add(aBoard.m_TileGrid[boardPosition]);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns new BoardPosition objects for the occupied orthogonal neighbours. A cell is skipped
	/// when its coordinates equal aExludePosition.
	/// </summary>
	public static List<BoardPosition> GetAllAdjacentBusyPositions(Board aBoard, BoardPosition aPosition, BoardPosition aExludePosition = null)
	{
		List<BoardPosition> list = new List<BoardPosition>();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) + Mathf.Abs(j) <= 1 && Mathf.Abs(i) + Mathf.Abs(j) != 0)
				{
					BoardPosition boardPosition = new BoardPosition(aPosition.x + i, aPosition.y + j);
					if (aBoard.m_TileGrid.ContainsKey(boardPosition) && (aExludePosition == null || aExludePosition.x != boardPosition.x || aExludePosition.y != boardPosition.y))
					{
						list.Add(boardPosition);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// For a free cell lying between an origin tile and a target tile, records the edge of each
	/// tile that faces the free cell. For origin (1,0), free (0,0) and target (-1,0), the origin
	/// edge is Left and the target edge is Right. x differences are checked before y differences.
	/// </summary>
	private static EdgeConnect GetWorldEdgeToConnect(BoardPosition aOriginePosition, BoardPosition aFreePosition, BoardPosition aTargetPosition)
	{
		EdgeConnect edgeConnect = new EdgeConnect();
		if (aOriginePosition.x > aFreePosition.x)
		{
			edgeConnect.TileEdgeOrigine = ETileEdge.Left;
		}
		else if (aOriginePosition.x < aFreePosition.x)
		{
			edgeConnect.TileEdgeOrigine = ETileEdge.Right;
		}
		else if (aOriginePosition.y > aFreePosition.y)
		{
			edgeConnect.TileEdgeOrigine = ETileEdge.Bottom;
		}
		else if (aOriginePosition.y < aFreePosition.y)
		{
			edgeConnect.TileEdgeOrigine = ETileEdge.Top;
		}
		if (aTargetPosition.x > aFreePosition.x)
		{
			edgeConnect.TileEdgeTarget = ETileEdge.Left;
		}
		else if (aTargetPosition.x < aFreePosition.x)
		{
			edgeConnect.TileEdgeTarget = ETileEdge.Right;
		}
		else if (aTargetPosition.y > aFreePosition.y)
		{
			edgeConnect.TileEdgeTarget = ETileEdge.Bottom;
		}
		else if (aTargetPosition.y < aFreePosition.y)
		{
			edgeConnect.TileEdgeTarget = ETileEdge.Top;
		}
		return edgeConnect;
	}

	/// <summary>
	/// Returns AttackData only when the origin's region on the facing edge is owned by aOurPlayer
	/// and the target's region has the same type and at least one owner, none of whom is
	/// aOurPlayer. Otherwise it returns null. Mergeable regions are first resolved to their root.
	/// </summary>
	public static AttackData GetPossibleAttackTileConnection(BoardPosition aOriginPosition, BoardPosition aFreePosition, BoardPosition aTargetPosition, Board aBoard, CarcPlayer aOurPlayer)
	{
		AttackData result = null;
		EdgeConnect worldEdgeToConnect = GetWorldEdgeToConnect(aOriginPosition, aFreePosition, aTargetPosition);
		// The dictionary indexer throws KeyNotFoundException unless both the origin and the target
		// cells hold placed tiles.
		worldEdgeToConnect.TileSectionTarget = aBoard.m_TileGrid[aTargetPosition].GetMiddleTileSection(worldEdgeToConnect.TileEdgeTarget);
		worldEdgeToConnect.TileSectionOrigin = aBoard.m_TileGrid[aOriginPosition].GetMiddleTileSection(worldEdgeToConnect.TileEdgeOrigine);
		Region region = aBoard.BoardState.GetRegion(worldEdgeToConnect.TileSectionOrigin.RegionId);
		if (region != null && region is MergeableRegion)
		{
			region = ((MergeableRegion)region).GetRootRegion();
		}
		if (region != null && region.IsOwner(aOurPlayer))
		{
			Region region2 = aBoard.BoardState.GetRegion(worldEdgeToConnect.TileSectionTarget.RegionId);
			if (region2 != null && region2 is MergeableRegion)
			{
				region2 = ((MergeableRegion)region2).GetRootRegion();
			}
			if (region2 != null && region.RegionType == region2.RegionType && region2.GetRegionOwners().Count > 0 && !region2.IsOwner(aOurPlayer))
			{
				result = new AttackData();
				result.EdgeConnection = worldEdgeToConnect;
				result.Origin = aOriginPosition;
				result.NextTile = aFreePosition;
				result.Target = aTargetPosition;
				result.RegionType = region.RegionType;
				result.OriginRegion = region;
				result.AttackedRegion = region2;
				result.OwnershipPoints = region2.GetOwnershipPoints();
			}
		}
		return result;
	}

	/// <summary>
	/// Lists the owners of an open target region, on the target side of a free cell, that the
	/// origin tile's facing section does not share in type. Each BlockData is flagged true when
	/// that owner is aPlayerWeWontBlock, compared by LocalPlayerID.
	/// </summary>
	public static List<BlockData> GetPossibleBlockTileConnection(BoardPosition aOriginPosition, BoardPosition aFreePosition, BoardPosition aTargetPosition, Board aBoard, CarcPlayer aPlayerWeWontBlock)
	{
		List<BlockData> list = new List<BlockData>();
		EdgeConnect worldEdgeToConnect = GetWorldEdgeToConnect(aOriginPosition, aFreePosition, aTargetPosition);
		worldEdgeToConnect.TileSectionTarget = aBoard.m_TileGrid[aTargetPosition].GetMiddleTileSection(worldEdgeToConnect.TileEdgeTarget);
		worldEdgeToConnect.TileSectionOrigin = aBoard.m_TileGrid[aOriginPosition].GetMiddleTileSection(worldEdgeToConnect.TileEdgeOrigine);
		// Continues only when the target section is a castle and the origin section is not, or the
		// target is a road and the origin is not. Example: target castle with origin field
		// continues; target castle with origin castle returns the empty list.
		if (worldEdgeToConnect.TileSectionTarget == null || ((!worldEdgeToConnect.TileSectionTarget.HasType(ETileSectionType.Castle) || worldEdgeToConnect.TileSectionOrigin.HasType(ETileSectionType.Castle)) && (!worldEdgeToConnect.TileSectionTarget.HasType(ETileSectionType.Road) || worldEdgeToConnect.TileSectionOrigin.HasType(ETileSectionType.Road))))
		{
			return list;
		}
		Region region = aBoard.BoardState.GetRegion(worldEdgeToConnect.TileSectionTarget.RegionId);
		// The region is cast to MergeableRegion without a type check, and only regions with at
		// least one open edge produce entries.
		if (region != null && ((MergeableRegion)region)._NumberOpenEdge > 0)
		{
			List<CarcPlayer> regionOwners = region.GetRegionOwners();
			for (int i = 0; i < regionOwners.Count; i++)
			{
				list.Add(new BlockData(region, aPlayerWeWontBlock.LocalPlayerID == regionOwners[i].LocalPlayerID));
			}
			return list;
		}
		return list;
	}

	/// <summary>
	/// Gives up one reference per TileData held in TileDatas and one per TileData held in
	/// m_TileGrid. A placed tile therefore loses two, matching the two that CreateSoftCopy adds.
	/// Copies that reach zero and are not already pooled go back to the pool.
	/// </summary>
	public void Reset()
	{
		if (BoardState != null)
		{
			BoardState.Reset();
		}
		if (TileDatas != null)
		{
			foreach (KeyValuePair<int, TileData> tileData in TileDatas)
			{
				tileData.Value.m_RefCount--;
				if (tileData.Value.IsCopy && !tileData.Value.IsInPool && tileData.Value.m_RefCount <= 0)
				{
					FastPoolUtil.Put(tileData.Value);
				}
			}
		}
		if (TileDatas != null)
		{
			TileDatas.Clear();
		}
		if (PlayedTiles != null)
		{
			PlayedTiles.Clear();
		}
		if (m_FreePos == null)
		{
			m_FreePos = new List<BoardPosition>();
		}
		else
		{
			m_FreePos.Clear();
		}
		if (m_TileGrid != null)
		{
			foreach (KeyValuePair<BoardPosition, TileData> item in m_TileGrid)
			{
				item.Value.m_RefCount--;
				if (item.Value.IsCopy && !item.Value.IsInPool && item.Value.m_RefCount <= 0)
				{
					FastPoolUtil.Put(item.Value);
				}
			}
		}
		if (m_TileGrid != null)
		{
			m_TileGrid.Clear();
		}
		// Goes through the property setter, so on a deep copy this also releases the last-placed
		// tile's reference.
		LastTilePlaced = null;
		m_LastMeepleTakenBackTileKey = -1;
		if (m_LastRegion != null)
		{
			m_LastRegion.Clear();
		}
		if (m_NewRegion != null)
		{
			m_NewRegion.Clear();
		}
		if (m_MergeRegion != null)
		{
			m_MergeRegion.Clear();
		}
	}

	public TileData GetTileDataByID(TileData aTileData)
	{
		return GetTileDataByID(aTileData.m_Key);
	}

	public TileData GetTileDataByID(int aTileDataKey)
	{
		TileData value = null;
		TileDatas.TryGetValue(aTileDataKey, out value);
		return value;
	}

	/// <summary>
	/// Reuses the given board, or asks the Game for one when the argument is null, and resets it
	/// first so earlier copy data is released. Every TileData is copied. The copy's grid points at
	/// those same copies, so each placed copy ends with a reference count of 2.
	/// </summary>
	public Board CreateSoftCopy(Board aBoardAICopy)
	{
		if (aBoardAICopy == null)
		{
			aBoardAICopy = MonoSingleton<GameManager>.Instance.Game.GetBoardCopy();
		}
		aBoardAICopy.Reset();
		foreach (KeyValuePair<int, TileData> tileData in TileDatas)
		{
			TileData tileData2 = tileData.Value.CreateCopy();
			tileData2.m_RefCount++;
			aBoardAICopy.TileDatas.Add(tileData.Key, tileData2);
		}
		foreach (KeyValuePair<BoardPosition, TileData> item in m_TileGrid)
		{
			// Looks up the copy by key, so the copy's grid and its TileDatas share objects just as
			// on the source board.
			TileData tileDataByID = aBoardAICopy.GetTileDataByID(item.Value.m_Key);
			if (!tileDataByID.IsCopy)
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.LogError("Board::CreateSoftCopy faild to create a copy of TileData");
				}
				tileDataByID = tileDataByID.CreateCopy();
			}
			aBoardAICopy.m_TileGrid[item.Key] = tileDataByID;
			tileDataByID.m_RefCount++;
		}
		// Marked as a copy before the regions are added. Each region is deep-copied against the
		// copy board, not the source board.
		aBoardAICopy.BoardState.IsCopy = true;
		foreach (Region allRegion in BoardState.GetAllRegions())
		{
			Region region = allRegion.CreateDeepCopy(aBoardAICopy);
			aBoardAICopy.BoardState.AddRegion(region);
		}
		aBoardAICopy.PlayedTiles = new HashSet<int>(PlayedTiles);
		// These free cells, the meeple references and the dead-marker list are shared with the
		// source board, not copied. LastTilePlaced is set to the source board's TileData.
		aBoardAICopy.m_FreePos.AddRange(m_FreePos);
		aBoardAICopy.m_LastMeepleSlotPlaced = m_LastMeepleSlotPlaced;
		aBoardAICopy.m_LastMeeplePlaced = m_LastMeeplePlaced;
		aBoardAICopy.LastTilePlaced = m_LastTilePlaced;
		aBoardAICopy.m_DeadTileObjs = m_DeadTileObjs;
		aBoardAICopy.m_LastMeepleTakenBackTileKey = m_LastMeepleTakenBackTileKey;
		aBoardAICopy.m_LastMeepleTakenBackType = m_LastMeepleTakenBackType;
		aBoardAICopy.m_CurTileIndex = m_CurTileIndex;
		aBoardAICopy.m_CurTileID = m_CurTileID;
		// Set last, so the LastTilePlaced assignment above counts references only when the reused
		// board was already flagged by an earlier copy.
		aBoardAICopy.IsDeepCopy = true;
		return aBoardAICopy;
	}

	/// <summary>
	/// Tears the board down. It returns markers to the pool, destroys the placed-tile components,
	/// drops reference counts and sets collections to null. Afterwards Initialize recreates only
	/// BoardState, TileDatas, m_FreePos and the deck.
	/// </summary>
	public void Clean()
	{
		// Markers go back to the pool only when both the GameManager and its pool exist. A missing
		// pool is only logged.
		if (MonoSingleton<GameManager>.Instance != null)
		{
			if (MonoSingleton<GameManager>.Instance.PoolCreatorGame != null)
			{
				for (int i = 0; i < m_MeepleSlotObjs.Count; i++)
				{
					if (m_MeepleSlotObjs[i] != null)
					{
						MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_MeepleSlotObjs[i]);
					}
				}
				for (int j = 0; j < m_SelectionObjs.Count; j++)
				{
					if (m_SelectionObjs[j] != null && m_SelectionObjs[j].gameObject != null)
					{
						MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_SelectionObjs[j].gameObject);
					}
				}
				for (int k = 0; k < m_DeadTileObjs.Count; k++)
				{
					if (m_DeadTileObjs[k] != null && m_DeadTileObjs[k].gameObject != null)
					{
						MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_DeadTileObjs[k].gameObject);
					}
				}
				for (int l = 0; l < m_TemporaryDeadTileObjs.Count; l++)
				{
					if (m_TemporaryDeadTileObjs[l] != null && m_TemporaryDeadTileObjs[l].gameObject != null)
					{
						MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_TemporaryDeadTileObjs[l].gameObject);
					}
				}
			}
			else
			{
				Debug.LogError("Board::Clean GameManager.Instance.PoolCreatorGame == null");
			}
		}
		if (m_LastRegion != null)
		{
			for (int m = 0; m < m_LastRegion.Count; m++)
			{
				m_LastRegion[m] = null;
			}
			m_LastRegion.Clear();
			m_LastRegion = null;
		}
		if (m_NewRegion != null)
		{
			for (int n = 0; n < m_NewRegion.Count; n++)
			{
				m_NewRegion[n] = null;
			}
			m_NewRegion.Clear();
			m_NewRegion = null;
		}
		if (m_MergeRegion != null)
		{
			for (int num = 0; num < m_MergeRegion.Count; num++)
			{
				m_MergeRegion[num] = null;
			}
			m_MergeRegion.Clear();
			m_MergeRegion = null;
		}
		if (PlacedAbbeyTile != null)
		{
			for (int num2 = 0; num2 < PlacedAbbeyTile.Count; num2++)
			{
				if (PlacedAbbeyTile[num2] != null)
				{
					if (!PlacedAbbeyTile[num2].gameObject.IsDestroyed())
					{
						UnityEngine.Object.Destroy(PlacedAbbeyTile[num2]);
					}
					PlacedAbbeyTile[num2] = null;
				}
			}
			PlacedAbbeyTile.Clear();
			PlacedAbbeyTile = null;
		}
		if (PlacedGardenTile != null)
		{
			for (int num3 = 0; num3 < PlacedGardenTile.Count; num3++)
			{
				if (PlacedGardenTile[num3] != null)
				{
					if (!PlacedGardenTile[num3].gameObject.IsDestroyed())
					{
						UnityEngine.Object.Destroy(PlacedGardenTile[num3]);
					}
					PlacedGardenTile[num3] = null;
				}
			}
			PlacedGardenTile.Clear();
			PlacedGardenTile = null;
		}
		if (PlacedRiverTile != null)
		{
			for (int num4 = 0; num4 < PlacedRiverTile.Count; num4++)
			{
				if (PlacedRiverTile[num4] != null)
				{
					if (!PlacedRiverTile[num4].gameObject.IsDestroyed())
					{
						UnityEngine.Object.Destroy(PlacedRiverTile[num4]);
					}
					PlacedRiverTile[num4] = null;
				}
			}
			PlacedRiverTile.Clear();
			PlacedRiverTile = null;
		}
		if (PlacedCastleTile != null)
		{
			for (int num5 = 0; num5 < PlacedCastleTile.Count; num5++)
			{
				if (PlacedCastleTile[num5] != null)
				{
					if (!PlacedCastleTile[num5].gameObject.IsDestroyed())
					{
						UnityEngine.Object.Destroy(PlacedCastleTile[num5]);
					}
					PlacedCastleTile[num5] = null;
				}
			}
			PlacedCastleTile.Clear();
			PlacedCastleTile = null;
		}
		if (PlacedRoadTile != null)
		{
			for (int num6 = 0; num6 < PlacedRoadTile.Count; num6++)
			{
				if (PlacedRoadTile[num6] != null)
				{
					if (!PlacedRoadTile[num6].gameObject.IsDestroyed())
					{
						UnityEngine.Object.Destroy(PlacedRoadTile[num6]);
					}
					PlacedRoadTile[num6] = null;
				}
			}
			PlacedRoadTile.Clear();
			PlacedRoadTile = null;
		}
		if (TileDatas != null)
		{
			// Iterates over a snapshot of the keys, because assigning null through the indexer
			// while enumerating the dictionary itself would throw. References are decremented but
			// never pooled here, unlike in Reset.
			List<int> list = new List<int>(TileDatas.Keys);
			for (int num7 = 0; num7 < list.Count; num7++)
			{
				TileDatas[list[num7]].m_RefCount--;
				TileDatas[list[num7]] = null;
			}
			list.Clear();
            list = null;
			TileDatas.Clear();
			TileDatas = null;
		}
		if (PlayedTiles != null)
		{
			PlayedTiles.Clear();
			PlayedTiles = null;
		}
		if (m_TileGrid != null)
		{
			List<BoardPosition> list2 = new List<BoardPosition>(m_TileGrid.Keys);
			for (int num8 = 0; num8 < list2.Count; num8++)
			{
				m_TileGrid[list2[num8]].m_RefCount--;
				m_TileGrid[list2[num8]] = null;
			}
			list2.Clear();
            list2 = null;
			m_TileGrid.Clear();
			m_TileGrid = null;
		}
		if (m_FreePos != null)
		{
			for (int num9 = 0; num9 < m_FreePos.Count; num9++)
			{
				m_FreePos[num9] = null;
			}
			m_FreePos.Clear();
			m_FreePos = null;
		}
		if (m_MeepleSlotObjs != null)
		{
			m_MeepleSlotObjs.Clear();
		}
		if (m_SelectionObjs != null)
		{
			m_SelectionObjs.Clear();
		}
		if (m_DeadTileObjs != null)
		{
			m_DeadTileObjs.Clear();
		}
		if (m_TemporaryDeadTileObjs != null)
		{
			m_TemporaryDeadTileObjs.Clear();
		}
		m_TileContainer = null;
		if (mPossibilitiesPerPosition != null)
		{
			mPossibilitiesPerPosition.Clear();
			mPossibilitiesPerPosition = null;
		}
		// Runs after TileDatas and m_TileGrid are null, so Reset skips them and counts are not
		// dropped twice. It still resets BoardState and leaves m_FreePos as a new empty list.
		Reset();
		if (m_Clouds != null)
		{
			UnityEngine.Object.Destroy(m_Clouds);
		}
	}

	/// <summary>
	/// flag is true when the player has the HUD-selected type, and flag2 is true when the agent
	/// holds a meeple with a scene object. A marker whose slot already has another child is hidden,
	/// unless it is a take-back marker. Otherwise it is shown when its mask accepts aMeepleType and
	/// either flag holds. No marker is hidden in that last case.
	/// </summary>
	public void UpdateMeepleSlotObj(CarcPlayer aPlayer, EMeepleType aMeepleType)
	{
		bool flag = aPlayer.HasMeepleTypeAvailable(MonoSingleton<GameManager>.Instance.Game.HUD.SelectedType);
		bool flag2 = ((CarcAgent)aPlayer.Agent).m_CurMeeple != null && ((CarcAgent)aPlayer.Agent).m_CurMeeple.MeepleObject != null;
		for (int i = 0; i < m_MeepleSlotObjs.Count; i++)
		{
			MeepleSlotObj component = m_MeepleSlotObjs[i].GetComponent<MeepleSlotObj>();
			if (m_MeepleSlotObjs[i].transform.parent.childCount > 1)
			{
				if (!component.mIsAMeepleTakeBack)
				{
					component.HideMesh();
				}
			}
			else if (component.MeepleMask.HasFlag((int)aMeepleType) && (flag || flag2))
			{
				component.ShowMesh();
			}
		}
	}

	public void HideAllMeepleSlotMesh()
	{
		for (int i = 0; i < m_MeepleSlotObjs.Count; i++)
		{
			MeepleSlotObj component = m_MeepleSlotObjs[i].GetComponent<MeepleSlotObj>();
			component.HideMesh();
		}
	}

	/// <summary>
	/// False with no meeples left. Otherwise it is true as soon as a free slot of the current tile,
	/// on the game's main board, accepts a meeple type the player still has. Types 0 through 17 are
	/// tried.
	/// </summary>
	public bool HasPossibleToPlaceMeeple(CarcPlayer aPlayer)
	{
		if (aPlayer.MeepleCountLeft <= 0)
		{
			return false;
		}
		List<MeepleSlot> freeMeepleSlot = Tile.GetFreeMeepleSlot(CurrentTile.m_TileData, MonoSingleton<GameManager>.Instance.Game.Board);
		for (int i = 0; i < freeMeepleSlot.Count; i++)
		{
			for (int j = 0; j < 18; j++)
			{
				if (aPlayer.MeeplesLeft.ContainsKey((EMeepleType)j) && freeMeepleSlot[i].MeepleType.HasFlag(j) && aPlayer.MeeplesLeft[(EMeepleType)j] > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Always clears the existing markers first, so showing twice does not stack a second set.
	/// </summary>
	public void SetActiveMeepleSlotObj(bool aShow, CarcPlayer aPlayer)
	{
		if (aShow)
		{
			HideMeepleSlots(aPlayer);
			ShowMeepleSlots(aPlayer);
		}
		else
		{
			HideMeepleSlots(aPlayer);
		}
	}

	/// <summary>
	/// The agent is cast to HumanAgent. When showing, one take-back marker is attached to the first
	/// free slot of the abbot's tile whose mask has flag 3 and that already has a child. When
	/// hiding, markers whose mask has flag 3 and whose nested ClickDetector is in TakeBackMeeple
	/// order go back to the pool.
	/// </summary>
	public void SetActiveAbbotTakeBack(bool aShow, CarcAgent aAgent)
	{
		if (((HumanAgent)aAgent).TileWithAbbot == null)
		{
			return;
		}
		if (aShow)
		{
			List<MeepleSlot> freeMeepleSlot = Tile.GetFreeMeepleSlot(((HumanAgent)aAgent).TileWithAbbot.m_TileData, MonoSingleton<GameManager>.Instance.Game.Board, EMeepleType.Abbot);
			for (int i = 0; i < freeMeepleSlot.Count; i++)
			{
				if (freeMeepleSlot[i].MeepleType.HasFlag(3) && freeMeepleSlot[i].transform.childCount != 0)
				{
					GameObject @object = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(EPooledObject.EMeepleTakeBack);
					MeepleSlotObj component = @object.GetComponent<MeepleSlotObj>();
					component.ShowMesh();
					component.MeepleMask = freeMeepleSlot[i].MeepleType;
					component.SetColor(((CarcPlayer)aAgent.Player).PlayerColor);
					component.mIsAMeepleTakeBack = true;
					@object.transform.SetParent(freeMeepleSlot[i].transform);
					@object.transform.localPosition = Vector3.zero;
					@object.transform.localRotation = Quaternion.identity;
					m_MeepleSlotObjs.Add(@object);
					break;
				}
			}
			return;
		}
		for (int j = 0; j < m_MeepleSlotObjs.Count; j++)
		{
			if (m_MeepleSlotObjs[j].GetComponent<MeepleSlotObj>().MeepleMask.HasFlag(3))
			{
				allalor.carcassonne.input.ClickDetector component2 = m_MeepleSlotObjs[j].transform.GetChild(0).transform.GetChild(0).GetComponent<allalor.carcassonne.input.ClickDetector>();
				if (component2 != null && component2.SelectionOrder == allalor.carcassonne.input.EInputSelectionOrder.TakeBackMeeple)
				{
					MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_MeepleSlotObjs[j]);
					m_MeepleSlotObjs.RemoveAt(j);
				}
			}
		}
	}

	/// <summary>
	/// Switches every marker to aMeepleType where its parent slot accepts that type, and hides it
	/// where the slot does not.
	/// </summary>
	public void ChangeMeepleSlots(EMeepleType aMeepleType)
	{
		for (int i = 0; i < m_MeepleSlotObjs.Count; i++)
		{
			MeepleSlot component = m_MeepleSlotObjs[i].transform.parent.GetComponent<MeepleSlot>();
			MeepleSlotObj component2 = m_MeepleSlotObjs[i].GetComponent<MeepleSlotObj>();
			if (!component.MeepleType.HasFlag((int)aMeepleType))
			{
				component2.HideMesh();
				continue;
			}
			component2.SetMeepleType(aMeepleType);
			component2.ShowMesh();
		}
	}

	/// <summary>
	/// Creates one pooled marker per free slot of the current tile. It is visible only when the
	/// slot accepts the HUD-selected type and the player has one. The slot mask is copied onto the
	/// marker so that later type changes can be decided without going back to the slot.
	/// </summary>
	private void ShowMeepleSlots(CarcPlayer aPlayer)
	{
		bool flag = aPlayer.HasMeepleTypeAvailable(MonoSingleton<GameManager>.Instance.Game.HUD.SelectedType);
		List<MeepleSlot> freeMeepleSlot = Tile.GetFreeMeepleSlot(CurrentTile.m_TileData, MonoSingleton<GameManager>.Instance.Game.Board);
		for (int i = 0; i < freeMeepleSlot.Count; i++)
		{
			GameObject @object = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(EPooledObject.EMeepleSlot);
			MeepleSlotObj component = @object.GetComponent<MeepleSlotObj>();
			if (freeMeepleSlot[i].MeepleType.HasFlag((int)MonoSingleton<GameManager>.Instance.Game.HUD.SelectedType) && flag)
			{
				component.ShowMesh();
				component.SetMeepleType(MonoSingleton<GameManager>.Instance.Game.HUD.SelectedType);
			}
			else
			{
				component.HideMesh();
			}
			component.MeepleMask = freeMeepleSlot[i].MeepleType;
			component.SetColor(aPlayer.PlayerColor);
			@object.transform.SetParent(freeMeepleSlot[i].transform);
			@object.transform.localPosition = Vector3.zero;
			@object.transform.localRotation = Quaternion.identity;
			m_MeepleSlotObjs.Add(@object);
		}
	}

	private void HideMeepleSlots(CarcPlayer aPlayer)
	{
		for (int i = 0; i < m_MeepleSlotObjs.Count; i++)
		{
			MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_MeepleSlotObjs[i]);
		}
		m_MeepleSlotObjs.Clear();
	}

	/// <summary>
	/// Places the square at x*right + y*forward plus 0.05 up, just above the tiles, and turns it 45
	/// degrees about Y. Example: cell (2,-1) lands at 2*right - forward + 0.05*up. Copy boards skip
	/// the placement.
	/// </summary>
	public void AddSelectionObj(BoardPosition aBoardPos)
	{
		GameObject @object = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(EPooledObject.ESelectionTile);
		@object.transform.SetParent(m_ParentPossiblePlaces);
		SelectionSquare component = @object.GetComponent<SelectionSquare>();
		component.Position = aBoardPos;
		if (!IsDeepCopy)
		{
			component.transform.position = (float)aBoardPos.x * base.transform.right + (float)aBoardPos.y * base.transform.forward + Vector3.up * 0.05f;
		}
		component.transform.rotation = Quaternion.Euler(new Vector3(0f, 45f, 0f));
		m_SelectionObjs.Add(component);
	}

	public void ShowAllSelectionObj()
	{
		for (int i = 0; i < m_SelectionObjs.Count; i++)
		{
			SelectionSquare selectionSquare = m_SelectionObjs[i];
			selectionSquare.gameObject.SetActive(true);
		}
	}

	public void ReturnAllSelectionObjsToPool()
	{
		for (int i = 0; i < m_SelectionObjs.Count; i++)
		{
			MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_SelectionObjs[i].gameObject);
		}
		m_SelectionObjs.Clear();
	}

	/// <summary>
	/// Matches by coordinates and returns the first hit. It logs an error and returns null when no
	/// square matches.
	/// </summary>
	public GameObject GetSelectionObj(BoardPosition aPos)
	{
		for (int i = 0; i < m_SelectionObjs.Count; i++)
		{
			SelectionSquare selectionSquare = m_SelectionObjs[i];
			if (selectionSquare.Position.x == aPos.x && selectionSquare.Position.y == aPos.y)
			{
				return m_SelectionObjs[i].gameObject;
			}
		}
		Debug.LogError("SelectionObj Not Found!");
		return null;
	}

	/// <summary>
	/// Removes the square from tracking only. The object is not returned to the pool here.
	/// </summary>
	public void RemoveSelectionObj(GameObject aObj)
	{
		SelectionSquare component = aObj.GetComponent<SelectionSquare>();
		if (m_SelectionObjs.Contains(component))
		{
			m_SelectionObjs.Remove(component);
		}
	}

	/// <summary>
	/// True when aTileData, placed on some free cell that touches a tile of aRegion, fits those
	/// region tiles in some rotation and reaches the region. Region types without a mapped section
	/// type return false. aTileData's Position and Rotation are left as last set.
	/// </summary>
	public static bool CanTileConnectToRegion(TileData aTileData, Board aBoard, Region aRegion, List<BoardPosition> aSpecificPositions = null)
	{
		ETileSectionType eTileSectionType = ETileSectionType.None;
		switch (aRegion.RegionType)
		{
		case ERegion.Abbey:
			eTileSectionType = ETileSectionType.Abbey;
			break;
		case ERegion.Castle:
			eTileSectionType = ETileSectionType.Castle;
			break;
		case ERegion.Road:
			eTileSectionType = ETileSectionType.Road;
			break;
		case ERegion.Field:
			eTileSectionType = ETileSectionType.Field;
			break;
		case ERegion.Garden:
			eTileSectionType = ETileSectionType.Garden;
			break;
		}
		if (eTileSectionType == ETileSectionType.None)
		{
			return false;
		}
		// Reused for every cell, since GetAdjacentSideTilesWithRegion clears it before filling it.
		List<TileData> list = new List<TileData>();
		for (int i = 0; i < aBoard.m_FreePos.Count; i++)
		{
			BoardPosition boardPosition = aBoard.m_FreePos[i];
			if (aSpecificPositions != null)
			{
				bool isSpecificPosition = false;
				// A cell passes the filter when any entry of aSpecificPositions has the same
				// coordinates. Without a filter, every free cell is tried.
				for (int j = 0; j < aSpecificPositions.Count; j++)
				{
					if (aSpecificPositions[j].x != boardPosition.x || aSpecificPositions[j].y != boardPosition.y)
					{
						continue;
					}
					isSpecificPosition = true;
				}
				if (!isSpecificPosition)
				{
					continue;
				}
			}
			GetAdjacentSideTilesWithRegion(list, boardPosition, aBoard, aRegion);
			if (list.Count <= 0)
			{
				continue;
			}
			// Rotations are tested only against the region's neighbouring tiles, not against every
			// neighbour of the cell.
			TileConnection tileConnection = GetTileConnection(boardPosition, aTileData, aBoard, list);
			if (tileConnection.m_Rotation.Count <= 0)
			{
				continue;
			}
			if (eTileSectionType == ETileSectionType.Abbey)
			{
				// GetTileConnection has already set Position to the free cell, so the distance is
				// measured from there. A distance of 1 or less from the middle tile counts.
				if (aTileData.Distance(((AbbeyRegion)aRegion).MiddleTile) <= 1)
				{
					return true;
				}
			}
			else if (eTileSectionType == ETileSectionType.Garden)
			{
				if (aTileData.Distance(((GardenRegion)aRegion).MiddleTile) <= 1)
				{
					return true;
				}
			}
			else
			{
				aTileData.Position = boardPosition;
				for (int k = 0; k < tileConnection.m_Rotation.Count; k++)
				{
					aTileData.Rotation = tileConnection.m_Rotation[k];
					List<MeepleSlot> meepleSlotsOfType = aTileData.GetMeepleSlotsOfType(eTileSectionType);
					for (int l = 0; l < meepleSlotsOfType.Count; l++)
					{
						if (Tile.HasAdjacentTileRegionWithGUID(aRegion.GUID, aTileData, meepleSlotsOfType[l], aBoard))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Tries four rotations at aPos and keeps each rotation that CanConnect accepts against every
	/// orthogonal neighbour. aTileData's Position stays set to aPos.
	/// </summary>
	public static TileConnection GetTileConnection(BoardPosition aPos, TileData aTileData, Board aBoard)
	{
		List<TileData> list = new List<TileData>();
		GetAdjacentSideTiles(list, aPos, aBoard);
		TileConnection tileConnection = new TileConnection(aPos);
		aTileData.Position = aPos;
		for (int i = 0; i < 4; i++)
		{
			bool flag = true;
			for (int j = 0; j < list.Count; j++)
			{
				if (!aTileData.CanConnect(list[j]))
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				tileConnection.m_Rotation.Add(aTileData.Rotation);
			}
			aTileData.Rotate();
		}
		return tileConnection;
	}

	/// <summary>
	/// Same rotation test as the overload above, but against a neighbour list the caller has
	/// already built.
	/// </summary>
	public static TileConnection GetTileConnection(BoardPosition aPos, TileData aTileData, Board aBoard, List<TileData> adjacentTiles)
	{
		TileConnection tileConnection = new TileConnection(aPos);
		aTileData.Position = aPos;
		for (int i = 0; i < 4; i++)
		{
			bool flag = true;
			for (int j = 0; j < adjacentTiles.Count; j++)
			{
				if (!aTileData.CanConnect(adjacentTiles[j]))
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				tileConnection.m_Rotation.Add(aTileData.Rotation);
			}
			aTileData.Rotate();
		}
		return tileConnection;
	}

	public void RemoveAllTemporaryDeadTileObjs()
	{
		for (int i = 0; i < m_TemporaryDeadTileObjs.Count; i++)
		{
			MonoSingleton<GameManager>.Instance.PoolCreatorGame.ReturnObject(m_TemporaryDeadTileObjs[i].gameObject);
		}
		m_TemporaryDeadTileObjs.Clear();
	}

	/// <summary>
	/// Fills the AI canvas with two lists. The first holds cells already marked dead on the main
	/// board, filled only when aAddExisting is true. The second holds cells that become dead
	/// counting from the tile after the current one, excluding the current tile's cell and cells
	/// already marked.
	/// </summary>
	public void CheckAIDeadTiles(NodeEditorFramework.AICanvas aAIcanvas, bool aAddExisting)
	{
		aAIcanvas.DeadTileList.Clear();
		aAIcanvas.ExistingDeadTileList.Clear();
		if (aAddExisting)
		{
			for (int i = 0; i < MonoSingleton<GameManager>.Instance.Game.Board.m_DeadTileObjs.Count; i++)
			{
				aAIcanvas.ExistingDeadTileList.Add(MonoSingleton<GameManager>.Instance.Game.Board.m_DeadTileObjs[i].Position);
			}
		}
		List<BoardPosition> dead_tile_list = GetDeadTilePosition(m_CurTileIndex + 1);
		for (int j = 0; j < dead_tile_list.Count; j++)
		{
			// The cast to bool uses UnityEngine.Object's conversion, which yields false when Find
			// returns no square.
			if (CurrentTileData.Position != dead_tile_list[j] && !(bool)MonoSingleton<GameManager>.Instance.Game.Board.m_DeadTileObjs.Find((SelectionSquare tPosition) => tPosition.Position.x == dead_tile_list[j].x && tPosition.Position.y == dead_tile_list[j].y))
			{
				aAIcanvas.DeadTileList.Add(dead_tile_list[j]);
			}
		}
	}

	/// <summary>
	/// Recomputes, from the next tile onward, the cells that those later tiles cannot fill,
	/// skipping the cell of the tile in play. While the last tile is in play, the search range is
	/// empty, so every unmarked free cell is marked.
	/// </summary>
	public void CheckTemporaryDeadTile()
	{
		if (TileLeftCount != 0)
		{
			RemoveAllTemporaryDeadTileObjs();
			List<BoardPosition> deadTilePosition = GetDeadTilePosition(m_CurTileIndex + 1);
			for (int i = 0; i < deadTilePosition.Count; i++)
			{
				if (CurrentTileData.Position != deadTilePosition[i])
				{
					AddTemporaryDeadTileObj(deadTilePosition[i]);
				}
			}
		}
	}

	/// <summary>
	/// Counts from the current index, so the tile in play is included. GetDeadTilePosition skips
	/// cells that are already marked, so markers are not duplicated.
	/// </summary>
	public void CheckDeadTile()
	{
		RemoveAllTemporaryDeadTileObjs();
		if (TileLeftCount != 0)
		{
			List<BoardPosition> deadTilePosition = GetDeadTilePosition(m_CurTileIndex);
			for (int i = 0; i < deadTilePosition.Count; i++)
			{
				AddDeadTileObj(deadTilePosition[i]);
			}
		}
	}

	/// <summary>
	/// Closed regions and field regions are never blocked. Otherwise it is true when any existing
	/// dead cell blocks the region.
	/// </summary>
	public bool IsRegionAlreadyBlocked(NodeEditorFramework.AICanvas aCanvas, Region aRegion)
	{
		if (!aRegion.IsRegionClosed() && !(aRegion is FieldRegion))
		{
			if (aCanvas.ExistingDeadTileList.Find((BoardPosition pos) => aRegion.IsBlockedBy(this, pos)) != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the AI player's open, non-field regions that at least one new dead cell blocks, each
	/// region once. Example: three owned open roads, two of them touching a dead cell, give 2 and
	/// true.
	/// </summary>
	public bool IsPlayerBlockedByDeadTile(NodeEditorFramework.AICanvas aCanvas, out int aNumberOfBlockedRegion)
	{
		aNumberOfBlockedRegion = 0;
		if (aCanvas.DeadTileList.Count > 0)
		{
			List<Region> regionsOwnedByPlayer = BoardState.GetRegionsOwnedByPlayer(aCanvas.AIPlayer, true);
			if (regionsOwnedByPlayer != null && regionsOwnedByPlayer.Count > 0)
			{
				for (int i = 0; i < regionsOwnedByPlayer.Count; i++)
				{
					if (regionsOwnedByPlayer[i].IsRegionClosed() || regionsOwnedByPlayer[i] is FieldRegion)
					{
						continue;
					}
					for (int j = 0; j < aCanvas.DeadTileList.Count; j++)
					{
						if (regionsOwnedByPlayer[i].IsBlockedBy(this, aCanvas.DeadTileList[j]))
						{
							aNumberOfBlockedRegion++;
							break;
						}
					}
				}
			}
		}
		return aNumberOfBlockedRegion > 0;
	}

	/// <summary>
	/// Lists the unmarked free cells where no deck tile from aCurTileIndex onward fits in any of
	/// the four rotations. The deck is read from the game's main board. Each tile's Position is
	/// restored afterwards, but its Rotation is left where the loop stopped.
	/// </summary>
	public List<BoardPosition> GetDeadTilePosition(int aCurTileIndex)
	{
		List<BoardPosition> list = new List<BoardPosition>();
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		Tile[] tileContainer = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer;
		for (int count = m_FreePos.Count, i = 0; i < count; i++)
		{
			BoardPosition boardPosition = m_FreePos[i];
			if (IsDeadTileExist(boardPosition))
			{
				continue;
			}
			// Neighbours are read from this board's grid, and a tile is never checked against its
			// own key.
			GetAdjacentSideTiles(listTileData, boardPosition);
			int num = tileContainer.Length;
			int num2 = 0;
			bool flag = true;
			for (int j = aCurTileIndex; j < num; j++)
			{
				TileData tileData = tileContainer[j].m_TileData;
				BoardPosition position = tileData.Position;
				tileData.Position = boardPosition;
				for (int k = 0; k < 4; k++)
				{
					bool flag2 = true;
					num2 = listTileData.Count;
					for (int l = 0; l < num2; l++)
					{
						if (tileData.m_Key == listTileData[l].m_Key)
						{
							continue;
						}
						bool flag3 = tileData.CanConnect(listTileData[l]);
						if (!flag3)
						{
							flag2 = false;
							break;
						}
					}
					// One fitting rotation is enough to clear the flag. Once it fits, the tile is
					// not rotated further.
					if (flag2)
					{
						flag = false;
						tileData.Position = position;
					}
					else
					{
						tileData.Rotate();
					}
				}
				tileData.Position = position;
			}
			if (flag)
			{
				list.Add(boardPosition);
			}
		}
		FastPoolUtil.Put(listTileData);
		return list;
	}

	public int GetPossibleTilesCount(BoardPosition aPosition)
	{
		if (mPossibilitiesPerPosition.ContainsKey(aPosition))
		{
			return mPossibilitiesPerPosition[aPosition].Count;
		}
		return 0;
	}

	public List<TileData> GetPossibleTilesList(BoardPosition aPosition)
	{
		if (mPossibilitiesPerPosition.ContainsKey(aPosition))
		{
			return mPossibilitiesPerPosition[aPosition];
		}
		return null;
	}

	/// <summary>
	/// Rebuilds mPossibilitiesPerPosition. Each free cell gets a list, and every deck tile from the
	/// current index that fits in some rotation is added once. Tiles matching tileToIgnore's key
	/// are skipped, and each tile's Position and Rotation are restored.
	/// </summary>
	public void GetTilePositionPossibilities(TileData tileToIgnore = null)
	{
		mPossibilitiesPerPosition.Clear();
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		for (int i = 0; i < m_FreePos.Count; i++)
		{
			BoardPosition boardPosition = m_FreePos[i];
			GetAdjacentSideTiles(listTileData, boardPosition);
			// Added before the dead check, so dead cells still get an empty entry. m_FreePos holds
			// no duplicates, so Add does not throw.
			mPossibilitiesPerPosition.Add(boardPosition, new List<TileData>());
			if (IsDeadTileExist(boardPosition))
			{
				continue;
			}
			for (int j = m_CurTileIndex; j < MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer.Length; j++)
			{
				TileData tileData = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer[j].m_TileData;
				if (tileToIgnore != null && tileData.m_Key == tileToIgnore.m_Key)
				{
					continue;
				}
				BoardPosition position = tileData.Position;
				ETileEdge rotation = tileData.Rotation;
				tileData.Position = boardPosition;
				for (int k = 0; k < 4; k++)
				{
					bool flag = true;
					for (int l = 0; l < listTileData.Count; l++)
					{
						if (tileData.m_Key != listTileData[l].m_Key && !tileData.CanConnect(listTileData[l]))
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						mPossibilitiesPerPosition[boardPosition].Add(tileData);
						break;
					}
					tileData.Rotate();
				}
				tileData.Position = position;
				tileData.Rotation = rotation;
			}
		}
		FastPoolUtil.Put(listTileData);
	}

	/// <summary>
	/// Counts the tiles after the current one that fit at the attack's free cell and link the
	/// origin and target edges for the attack's region type. Each such tile is appended to the
	/// attack's PossibleTileToMakeConnection list, which keeps entries from earlier calls.
	/// </summary>
	public int GetCountAllPosibleNextTileForAttack(AttackData aAttackData)
	{
		int num = 0;
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		GetAdjacentSideTiles(listTileData, aAttackData.NextTile);
		for (int i = m_CurTileIndex + 1; i < MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer.Length; i++)
		{
			TileData tileData = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer[i].m_TileData;
			BoardPosition position = tileData.Position;
			ETileEdge rotation = tileData.Rotation;
			tileData.Position = aAttackData.NextTile;
			for (int j = 0; j < 4; j++)
			{
				bool flag = true;
				for (int k = 0; k < listTileData.Count; k++)
				{
					if (tileData.m_Key != listTileData[k].m_Key && !tileData.CanConnect(listTileData[k]))
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					// The free tile's edge facing the origin is the opposite of the origin's
					// facing edge. (int)edge plus (int)Rotation, modulo 4, turns that board edge
					// into the tile's own edge for its current rotation.
					ETileEdge oppositeEdge = TileData.GetOppositeEdge(aAttackData.EdgeConnection.TileEdgeOrigine);
					ETileEdge oppositeEdge2 = TileData.GetOppositeEdge(aAttackData.EdgeConnection.TileEdgeTarget);
					oppositeEdge = (ETileEdge)(((int)oppositeEdge + (int)tileData.Rotation) % 4);
					oppositeEdge2 = (ETileEdge)(((int)oppositeEdge2 + (int)tileData.Rotation) % 4);
					if (tileData.CanEdgeConnect(oppositeEdge, oppositeEdge2, aAttackData.RegionType))
					{
						aAttackData.PossibleTileToMakeConnection.Add(tileData);
						num++;
						// Stops at the first rotation that links. A rotation that fits the
						// neighbours but does not link moves on to the next rotation.
						break;
					}
				}
				tileData.Rotate();
			}
			tileData.Position = position;
			tileData.Rotation = rotation;
		}
		FastPoolUtil.Put(listTileData);
		return num;
	}

	/// <summary>
	/// Counts deck tiles from the current index that fit at aPosition in at least one rotation.
	/// Each tile is counted once, and Position and Rotation are restored.
	/// </summary>
	public int GetCountAllPosibleNextTileAtPosition(BoardPosition aPosition)
	{
		int num = 0;
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		GetAdjacentSideTiles(listTileData, aPosition);
		for (int i = m_CurTileIndex; i < MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer.Length; i++)
		{
			TileData tileData = MonoSingleton<GameManager>.Instance.Game.Board.m_TileContainer[i].m_TileData;
			BoardPosition position = tileData.Position;
			ETileEdge rotation = tileData.Rotation;
			tileData.Position = aPosition;
			for (int j = 0; j < 4; j++)
			{
				bool flag = true;
				for (int k = 0; k < listTileData.Count; k++)
				{
					if (tileData.m_Key != listTileData[k].m_Key && !tileData.CanConnect(listTileData[k]))
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					num++;
					break;
				}
				tileData.Rotate();
			}
			tileData.Position = position;
			tileData.Rotation = rotation;
		}
		FastPoolUtil.Put(listTileData);
		return num;
	}

	private bool IsSelectioSquareExist(BoardPosition aPos)
	{
		for (int i = 0; i < m_SelectionObjs.Count; i++)
		{
			if (aPos.Equals(m_SelectionObjs[i].Position))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsDeadTileExist(BoardPosition aPos)
	{
		for (int i = 0; i < m_DeadTileObjs.Count; i++)
		{
			if (aPos.Equals(m_DeadTileObjs[i].Position))
			{
				return true;
			}
		}
		return false;
	}

	public void AddDeadTileObj(BoardPosition aBoardPos)
	{
		GameObject @object = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(EPooledObject.EDeadTile);
		@object.transform.SetParent(m_ParentPossiblePlaces);
		SelectionSquare component = @object.GetComponent<SelectionSquare>();
		component.Position = aBoardPos;
		if (!IsDeepCopy)
		{
			component.transform.position = (float)aBoardPos.x * base.transform.right + (float)aBoardPos.y * base.transform.forward + Vector3.up * 0.05f;
		}
		component.transform.rotation = Quaternion.Euler(new Vector3(0f, 45f, 0f));
		m_DeadTileObjs.Add(component);
	}

	public void AddTemporaryDeadTileObj(BoardPosition aBoardPos)
	{
		GameObject @object = MonoSingleton<GameManager>.Instance.PoolCreatorGame.GetObject(EPooledObject.EDeadTile);
		@object.transform.SetParent(m_ParentPossiblePlaces);
		SelectionSquare component = @object.GetComponent<SelectionSquare>();
		component.Position = aBoardPos;
		if (!IsDeepCopy)
		{
			component.transform.position = (float)aBoardPos.x * base.transform.right + (float)aBoardPos.y * base.transform.forward + Vector3.up * 0.05f;
		}
		component.transform.rotation = Quaternion.Euler(new Vector3(0f, 45f, 0f));
		m_TemporaryDeadTileObjs.Add(component);
	}

    /// <summary>
    /// Neighbour buffer reused on every HasPossibleConnection call to avoid allocating a new list
    /// each time.
    /// </summary>
    private List<TileData> m_HasPossibleConnectionListTileDataCache = new List<TileData>();
	/// <summary>
	/// True when aTileData fits some cell of aFreeList in some rotation, with the river-turn rule
	/// applied. Position and Rotation are restored on both the true and the false path.
	/// </summary>
	public bool HasPossibleConnection(TileData aTileData, List<BoardPosition> aFreeList)
	{
		if (aFreeList.Count > 0)
		{
			BoardPosition position = aTileData.Position;
			ETileEdge rotation = aTileData.Rotation;
			Tile lastRiverTurnPlaced = GetLastRiverTurnPlaced();
			int count = MonoSingleton<GameManager>.Instance.Game.Board.PlacedRiverTile.Count;
			int num = 0;
			if (count > 0)
			{
				num = MonoSingleton<GameManager>.Instance.Game.Board.PlacedRiverTile[count - 1].m_TileData.Position.y;
			}
            m_HasPossibleConnectionListTileDataCache.Clear();
            for (int i = aFreeList.Count, j = 0; j < i; j++)
            {
                BoardPosition boardPosition = aFreeList[j];
                GetAdjacentSideTiles(m_HasPossibleConnectionListTileDataCache, boardPosition);
                aTileData.Position = boardPosition;
                for (int k = 0; k < 4; k++)
                {
                    bool flag = true;
                    for (int l = m_HasPossibleConnectionListTileDataCache.Count, m = 0; m < l; m++)
                    {
                        if (aTileData.m_Key == m_HasPossibleConnectionListTileDataCache[m].m_Key)
                        {
                            continue;
                        }
                        if (!aTileData.CanConnect(m_HasPossibleConnectionListTileDataCache[m]))
                        {
                            flag = false;
                            break;
                        }
                    }
                    // The rule applies when a river turn has been placed, the candidate is a river
                    // turn, and the candidate's y is at or below the y of the last placed river
                    // tile. Example: last river tile at y=3, candidate at y=2 must pass
                    // CanConnectRiverTurn; at y=4 it need not.
                    if (lastRiverTurnPlaced != null && aTileData.IsRiverTurn() && count >= 1 && num >= aTileData.Position.y && !aTileData.CanConnectRiverTurn(lastRiverTurnPlaced.m_TileData))
                    {
                        flag = false;
                    }
                    if (flag)
                    {
                        aTileData.Position = position;
                        aTileData.Rotation = rotation;
                        return true;
                    }
                    aTileData.Rotate();
                }
            }
            aTileData.Position = position;
			aTileData.Rotation = rotation;
		}
		return false;
	}

	/// <summary>
	/// Lists every free cell where the tile in play fits, with all of its fitting rotations. It
	/// returns null once no tiles are left. Position is restored afterwards, but Rotation is not
	/// reset.
	/// </summary>
	public List<TileConnection> GetNextTileAvailableConnections()
	{
		if (TileLeftCount == 0)
		{
			return null;
		}
		TileData tileData = m_TileContainer[m_CurTileIndex].m_TileData;
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("DEBUG Board::GetNextTileAvailableConnections index: " + m_CurTileIndex + " tileName:" + tileData.m_Name);
		}
		BoardPosition position = tileData.Position;
		List<TileConnection> list = new List<TileConnection>();
		Tile lastRiverTurnPlaced = GetLastRiverTurnPlaced();
		int count = MonoSingleton<GameManager>.Instance.Game.Board.PlacedRiverTile.Count;
		int num = 0;
		if (count > 0)
		{
			num = MonoSingleton<GameManager>.Instance.Game.Board.PlacedRiverTile[count - 1].m_TileData.Position.y;
		}
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		for (int i = 0; i < m_FreePos.Count; i++)
		{
			BoardPosition boardPosition = m_FreePos[i];
			GetAdjacentSideTiles(listTileData, boardPosition);
			TileConnection tileConnection = new TileConnection(boardPosition);
			tileData.Position = boardPosition;
			for (int j = 0; j < 4; j++)
			{
				bool flag = true;
				for (int k = 0; k < listTileData.Count; k++)
				{
					if (tileData.m_Key != listTileData[k].m_Key && !tileData.CanConnect(listTileData[k]))
					{
						flag = false;
						break;
					}
				}
				if (lastRiverTurnPlaced != null && tileData.IsRiverTurn() && count >= 1 && num >= tileData.Position.y && !tileData.CanConnectRiverTurn(lastRiverTurnPlaced.m_TileData))
				{
					flag = false;
				}
				if (flag)
				{
					tileConnection.m_Rotation.Add(tileData.Rotation);
				}
				tileData.Rotate();
			}
			tileData.Position = position;
			if (tileConnection.m_Rotation.Count > 0)
			{
				list.Add(tileConnection);
			}
		}
		FastPoolUtil.Put(listTileData);
		// On the main thread a tile that fits nowhere is discarded and the search repeats with the
		// next tile. The recursion ends when a tile fits or when no tiles remain and it returns
		// null. Off the main thread an empty list is returned instead.
		if (list.Count == 0)
		{
			if (MonoSingleton<GameManager>.Instance.Game.IsMainThread)
			{
				// Deactivating the tile first makes ShowNextTile skip UpdateFreePos. The far-off
				// cell (9999,9999) therefore adds no free cells.
				m_TileContainer[m_CurTileIndex].gameObject.SetActive(false);
				SetCurrentTilePos(new BoardPosition(9999, 9999), ETileEdge.Top);
				ShowNextTile();
				return GetNextTileAvailableConnections();
			}
		}
		return list;
	}

	/// <summary>
	/// Same fitting and river-turn test as GetNextTileAvailableConnections, for one given tile and
	/// one given cell. It returns null for a null tile and restores Position.
	/// </summary>
	public TileConnection GetAvailableConnections(TileData aCurrent, BoardPosition aPosition)
	{
		if (aCurrent == null)
		{
			return null;
		}
		BoardPosition position = aCurrent.Position;
		TileConnection tileConnection = new TileConnection(aPosition);
		Tile lastRiverTurnPlaced = GetLastRiverTurnPlaced();
		int count = MonoSingleton<GameManager>.Instance.Game.Board.PlacedRiverTile.Count;
		int num = 0;
		if (count > 0)
		{
			num = MonoSingleton<GameManager>.Instance.Game.Board.PlacedRiverTile[count - 1].m_TileData.Position.y;
		}
		List<TileData> listTileData = FastPoolUtil.GetListTileData();
		GetAdjacentSideTiles(listTileData, aPosition);
		aCurrent.Position = aPosition;
		for (int i = 0; i < 4; i++)
		{
			bool flag = true;
			for (int j = 0; j < listTileData.Count; j++)
			{
				if (aCurrent.m_Key != listTileData[j].m_Key && !aCurrent.CanConnect(listTileData[j]))
				{
					flag = false;
					break;
				}
			}
			if (lastRiverTurnPlaced != null && aCurrent.IsRiverTurn() && count >= 1 && num >= aCurrent.Position.y && !aCurrent.CanConnectRiverTurn(lastRiverTurnPlaced.m_TileData))
			{
				flag = false;
			}
			if (flag)
			{
				tileConnection.m_Rotation.Add(aCurrent.Rotation);
			}
			aCurrent.Rotate();
		}
		aCurrent.Position = position;
		return tileConnection;
	}

	/// <summary>
	/// Moves a tile within the grid without animation and without calling Tile.PlaceTile. The entry
	/// at its old cell is removed first. On the live board, the scene instance is also moved to
	/// x*right + y*forward.
	/// </summary>
	public void HypotheticalSetCurrentTilePos(TileData aTileToPlace, BoardPosition aPos)
	{
		if (aTileToPlace.Position != null)
		{
			m_TileGrid.Remove(aTileToPlace.Position);
		}
		m_TileGrid[aPos] = aTileToPlace;
		m_TileGrid[aPos].Position = aPos;
		if (!IsDeepCopy)
		{
			MonoSingleton<TileManager>.Instance.GetTileInstance(m_TileGrid[aPos].m_Key).transform.position = (float)aPos.x * base.transform.right + (float)aPos.y * base.transform.forward;
		}
	}

	/// <summary>
	/// Removes only the grid entry and clears Position. Free cells and regions are left untouched.
	/// </summary>
	public void RemoveTileFromBoard(TileData aTileToRemove)
	{
		if (aTileToRemove.Position != null)
		{
			m_TileGrid.Remove(aTileToRemove.Position);
			aTileToRemove.Position = null;
		}
	}

	/// <summary>
	/// When GameVersions has flag 2, the classic starting tile is removed and the river start and
	/// end tiles are positioned. Otherwise only the starting tile is moved to the front. The checks
	/// then log errors if index 0 is not a starting tile, or if the last river slot does not hold
	/// the end tile.
	/// </summary>
	private void SetStartingAndEndTile()
	{
		List<Tile> list = m_TileContainer.ToList();
		if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(2))
		{
			RemoveBasicStartingTile(list);
			SetRiverStartingAndEndingTiles(list);
		}
		else
		{
			SetBasicStartingAndEndingTiles(list);
		}
		EditorUseCustomOrder(list);
		if (!list[0].m_TileData.IsStartingTile)
		{
			Debug.LogError("DEBUG Board::SetStartingAndEndTile no starting tile is found");
		}
		if (MonoSingleton<GameManager>.Instance.GameInfo.GameVersions.HasFlag(2) && !list[MonoSingleton<TileManager>.Instance._TileMaps.Find((TileMap x) => x._SelectionGameVersion == EGameVersion.River)._Tiles.Count - 1].m_TileData.IsEndTile)
		{
			Debug.LogError("Board::SetStartingAndEndTile no river end tile is found");
		}
		m_TileContainer = list.ToArray();
	}

	private void EditorUseCustomOrder(List<Tile> aTileList)
	{
	}

	/// <summary>
	/// Moves the first river starting tile to index 0 and the first river end tile to the river
	/// tile map's count minus one. With a 12-tile river map, the end tile goes to index 11.
	/// </summary>
	private void SetRiverStartingAndEndingTiles(List<Tile> aTileList)
	{
		for (int i = 0; i < aTileList.Count; i++)
		{
			if (aTileList[i].m_TileData.GameVersion == EGameVersion.River && aTileList[i].m_TileData.IsStartingTile)
			{
				aTileList.SwapItem(0, i);
				break;
			}
		}
		for (int j = 0; j < aTileList.Count; j++)
		{
			if (aTileList[j].m_TileData.GameVersion == EGameVersion.River && aTileList[j].m_TileData.IsEndTile)
			{
				int aIndex = MonoSingleton<TileManager>.Instance._TileMaps.Find((TileMap x) => x._SelectionGameVersion == EGameVersion.River)._Tiles.Count - 1;
				aTileList.SwapItem(j, aIndex);
				break;
			}
		}
	}

	private void SetBasicStartingAndEndingTiles(List<Tile> aTileList)
	{
		for (int i = 0; i < aTileList.Count; i++)
		{
			if (aTileList[i].m_TileData.IsStartingTile)
			{
				aTileList.SwapItem(0, i);
				break;
			}
		}
	}

	/// <summary>
	/// Removes only the first classic starting tile found, and tells the TileManager about the
	/// removal.
	/// </summary>
	private void RemoveBasicStartingTile(List<Tile> aTileList)
	{
		bool flag = false;
		int index = -1;
		for (int i = 0; i < aTileList.Count; i++)
		{
			if (aTileList[i].m_TileData.GameVersion == EGameVersion.Classic && aTileList[i].m_TileData.IsStartingTile)
			{
				index = i;
				flag = true;
				break;
			}
		}
		if (flag)
		{
			aTileList.RemoveAt(index);
			MonoSingleton<TileManager>.Instance.RemoveStartTileBase();
		}
	}

	/// <summary>
	/// The condition |i| != |j| selects exactly the four orthogonal offsets: (-1,0), (0,-1), (0,1)
	/// and (1,0). aResult is cleared first so callers can reuse one list. The scratch position goes
	/// back to the pool at the end.
	/// </summary>
	public void GetAdjacentSideTiles(List<TileData> aResult, BoardPosition aPos)
	{
		BoardPosition boardPosition = FastPoolUtil.GetBoardPosition();
		aResult.Clear();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) != Mathf.Abs(j))
				{
					boardPosition.x = aPos.x + i;
					boardPosition.y = aPos.y + j;
					if (m_TileGrid.ContainsKey(boardPosition))
					{
						aResult.Add(m_TileGrid[boardPosition]);
					}
				}
			}
		}
		FastPoolUtil.Put(boardPosition);
	}

	public static void GetAdjacentSideTiles(List<TileData> aResult, BoardPosition aPos, Board aBoard)
	{
		BoardPosition boardPosition = FastPoolUtil.GetBoardPosition();
		aResult.Clear();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) != Mathf.Abs(j))
				{
					boardPosition.x = aPos.x + i;
					boardPosition.y = aPos.y + j;
					if (aBoard.m_TileGrid.ContainsKey(boardPosition))
					{
						aResult.Add(aBoard.m_TileGrid[boardPosition]);
					}
				}
			}
		}
		FastPoolUtil.Put(boardPosition);
	}

	/// <summary>
	/// Keeps only those orthogonal neighbours whose key appears among aRegion's _TileRegionData
	/// entries.
	/// </summary>
	public static void GetAdjacentSideTilesWithRegion(List<TileData> aResult, BoardPosition aPos, Board aBoard, Region aRegion)
	{
		BoardPosition boardPosition = FastPoolUtil.GetBoardPosition();
		aResult.Clear();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) != Mathf.Abs(j))
				{
					boardPosition.x = aPos.x + i;
					boardPosition.y = aPos.y + j;
					if (!aBoard.m_TileGrid.ContainsKey(boardPosition))
					{
						continue;
					}
					for (int k = 0; k < aRegion._TileRegionData.Count; k++)
					{
						if (aRegion._TileRegionData[k].m_TileDataKey == aBoard.m_TileGrid[boardPosition].m_Key)
						{
							aResult.Add(aBoard.m_TileGrid[boardPosition]);
							break;
						}
					}
				}
			}
		}
		FastPoolUtil.Put(boardPosition);
	}

	/// <summary>
	/// Scans a square of side 2*aRange+1 without its centre: range 1 covers 8 cells and range 2
	/// covers 24. Range 0 or below yields nothing.
	/// </summary>
	public void GetAllAdjacentTileData(List<TileData> aResult, BoardPosition aPos, int aRange)
	{
		BoardPosition boardPosition = FastPoolUtil.GetBoardPosition();
		aResult.Clear();
		for (int i = -aRange; i <= aRange; i++)
		{
			for (int j = -aRange; j <= aRange; j++)
			{
				if (i != 0 || j != 0)
				{
					boardPosition.x = aPos.x + i;
					boardPosition.y = aPos.y + j;
					if (m_TileGrid.ContainsKey(boardPosition))
					{
						aResult.Add(m_TileGrid[boardPosition]);
					}
				}
			}
		}
		FastPoolUtil.Put(boardPosition);
	}

	/// <summary>
	/// Top adds 1 to y, Bottom subtracts 1 from y, Right adds 1 to x and Left subtracts 1 from x.
	/// Any other edge value leaves the position unchanged, so the tile at aPos itself is looked up.
	/// </summary>
	public TileData GetAdjacentTile(BoardPosition aPos, ETileEdge aEdge)
	{
		if (aPos == null)
		{
			return null;
		}
		TileData result = null;
		BoardPosition boardPosition = FastPoolUtil.GetBoardPosition();
		boardPosition.x = aPos.x;
		boardPosition.y = aPos.y;
		switch (aEdge)
		{
		case ETileEdge.Top:
			boardPosition.y++;
			break;
		case ETileEdge.Bottom:
			boardPosition.y--;
			break;
		case ETileEdge.Right:
			boardPosition.x++;
			break;
		case ETileEdge.Left:
			boardPosition.x--;
			break;
		}
		if (m_TileGrid.ContainsKey(boardPosition))
		{
			result = m_TileGrid[boardPosition];
		}
		FastPoolUtil.Put(boardPosition);
		return result;
	}

	public void ShowRotationObj(bool aShow)
	{
		// While a tutorial is running and its current step is not free play, the handle is left as
		// it is.
		if ((bool)LorvaTor.TutorialModule.LHTutorialManager.Instance && !LorvaTor.TutorialModule.LHTutorialManager.Instance.CurrentTutorial.CurrentStep.IsFreePlay)
		{
			return;
		}
		m_RotateTileObj.SetActive(aShow);
		if (aShow)
		{
			if (CurrentTile != null)
			{
				m_RotateTileObj.transform.SetParent(CurrentTile.transform);
				m_RotateTileObj.transform.localPosition = Vector3.up * 0.1f;
			}
			else
			{
				Debug.LogError("Board::ShowCurrentTile CurrentTile == null");
				MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
			}
		}
	}

	/// <summary>
	/// Reads m_TileGrid[aPos] right after SetCurrentTilePos, so it relies on that call having
	/// stored the tile at aPos. The camera call passes no callback.
	/// </summary>
	public void TryToPlaceTile(BoardPosition aPos, ETileEdge aRotation, Action aCallback = null)
	{
		SetCurrentTilePos(aPos, aRotation, aCallback);
		Tile tileInstance = MonoSingleton<TileManager>.Instance.GetTileInstance(m_TileGrid[aPos].m_Key);
		if (tileInstance == null)
		{
			Debug.LogError("Board :: TryToPlaceTile : m_TileGrid[aPos].m_Key " + m_TileGrid[aPos].m_Key + " doesn't contains a valid Tile!");
		}
		MoveCameraToTryPlaceTile(tileInstance, null);
	}

	/// <summary>
	/// Re-registers the tile in play at aPos, then chains the camera move, the drop animation,
	/// Tile.PlaceTile and aCallback. A NullReferenceException at any stage is reported through
	/// ProcessErrorDuringMatch instead of being thrown. Other exception types are not caught.
	/// </summary>
	public void SetCurrentTilePos(BoardPosition aPos, ETileEdge aRotation, Action aCallback = null, bool aForceToDropTile = false)
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "Board::SetCurrentTilePos");
			if (aPos == null)
			{
				Debug.LogError(Time.frameCount + " SetCurrentTilePos aPos == null");
			}
			if (aCallback == null)
			{
				Debug.LogWarning(Time.frameCount + " SetCurrentTilePos aCallback == null");
			}
			if (m_TileContainer[m_CurTileIndex].m_TileData == null)
			{
				Debug.LogError(Time.frameCount + " SetCurrentTilePos m_TileContainer[m_CurTileIndex].m_TileData == null");
			}
			if (MonoSingleton<GameManager>.Instance.Game.Board == null)
			{
				Debug.LogError(Time.frameCount + " SetCurrentTilePos GameManager.Instance.Game.Board == null");
			}
			if (m_TileContainer[m_CurTileIndex] == null)
			{
				Debug.LogError(Time.frameCount + " SetCurrentTilePos m_TileContainer[m_CurTileIndex] == null");
			}
		}
		if (m_CurTileIndex >= m_TileContainer.Length)
		{
			Debug.Log(Time.frameCount + " Board::SetCurrentTilePos m_CurTileIndex >= m_TileContainer.Length");
			return;
		}
		// Any earlier placement of the tile is undone before it is stored at its new cell.
		Tile.RemoveTile(m_TileContainer[m_CurTileIndex].m_TileData, MonoSingleton<GameManager>.Instance.Game.Board);
		BoardPosition position = m_TileContainer[m_CurTileIndex].m_TileData.Position;
		if (position != null && m_TileGrid.ContainsKey(position))
		{
			m_TileGrid.Remove(position);
		}
		m_TileContainer[m_CurTileIndex].transform.SetParent(m_TileParent);
		// Shrinks the tile to 0.05 scale and resets its local position and rotation under
		// m_TileParent before placing it at its grid cell.
		m_TileContainer[m_CurTileIndex].transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
		m_TileContainer[m_CurTileIndex].transform.localPosition = new Vector3(0f, 0f, 0f);
		m_TileContainer[m_CurTileIndex].transform.localRotation = Quaternion.identity;
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + " Board::SetCurrentTilePos put tile " + m_TileContainer[m_CurTileIndex].m_TileData.m_Name + " on position " + aPos.x + ":" + aPos.y + " index: " + m_CurTileIndex);
		}
		m_TileGrid[aPos] = m_TileContainer[m_CurTileIndex].m_TileData;
		m_TileGrid[aPos].Position = aPos;
		m_TileContainer[m_CurTileIndex].SetRotation(aRotation, false);
		Tile tileInstance = MonoSingleton<TileManager>.Instance.GetTileInstance(m_TileGrid[aPos].m_Key);
		// Tiles sit at x*right + y*forward with no vertical lift, unlike the 0.05 lift used for
		// markers.
		tileInstance.transform.position = (float)aPos.x * base.transform.right + (float)aPos.y * base.transform.forward;
		if (tileInstance == null && ApplicationManager.useDebugLog)
		{
			Debug.LogError(Time.frameCount + " SetCurrentTilePos tile == null");
		}
		try
		{
			MoveCameraToNextTile(tileInstance, delegate
			{
				try
				{
					if (ApplicationManager.useDebugLog)
					{
						Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "Board::SetCurrentTilePos MoveCameraToNextTile callback");
						if (tileInstance == null)
						{
							Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos MoveCameraToNextTile tile == null");
						}
						if (aPos == null)
						{
							Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos MoveCameraToNextTile aPos == null");
						}
						if (m_TileGrid[aPos] == null)
						{
							Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos MoveCameraToNextTile m_TileGrid[aPos] == null");
						}
					}
					// The instance is fetched again by key when the callback runs, rather than
					// reusing the one captured earlier.
					Tile tileInstance2 = MonoSingleton<TileManager>.Instance.GetTileInstance(m_TileGrid[aPos].m_Key);
					if (tileInstance2 == null && ApplicationManager.useDebugLog)
					{
						Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos MoveCameraToNextTile tNewRefTile == null");
					}
					tileInstance2.DropTile(delegate
					{
						try
						{
							if (ApplicationManager.useDebugLog)
							{
								Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "Board::SetCurrentTilePos DropTile callback");
								if (tileInstance == null)
								{
									Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos DropTile tile == null");
								}
								if (aPos == null)
								{
									Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos DropTile aPos == null");
								}
								if (m_TileGrid[aPos] == null)
								{
									Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos DropTile m_TileGrid[aPos] == null");
								}
							}
							Tile tileInstance3 = MonoSingleton<TileManager>.Instance.GetTileInstance(m_TileGrid[aPos].m_Key);
							if (tileInstance3 == null && ApplicationManager.useDebugLog)
							{
								Debug.LogError(Time.frameCount + " Board::SetCurrentTilePos DropTile tNewRefTile2 == null");
							}
							OnTileDropAnimCompleted(tileInstance3);
							if (aCallback != null)
							{
								aCallback();
							}
						}
						catch (NullReferenceException ex3)
						{
							if (ApplicationManager.useDebugLog)
							{
								Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "Board::SetCurrentTilePos DropTile exception caught " + ex3.Message + " Stack:" + ex3.StackTrace);
							}
							MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
						}
					}, aForceToDropTile);
				}
				catch (NullReferenceException ex2)
				{
					if (ApplicationManager.useDebugLog)
					{
						Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "Board::SetCurrentTilePos MoveCameraToNextTile exception caught " + ex2.Message + " Stack:" + ex2.StackTrace);
					}
					MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
				}
			});
		}
		catch (NullReferenceException ex)
		{
			if (ApplicationManager.useDebugLog)
			{
				Debug.Log(Time.frameCount + MonoSingleton<GameManager>.Instance.GetGameID() + "Board::SetCurrentTilePos exception caught " + ex.Message + " Stack:" + ex.StackTrace);
			}
			MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
		}
	}

	private void OnTileDropAnimCompleted(Tile aTile)
	{
		if (aTile == null && ApplicationManager.useDebugLog)
		{
			Debug.LogError(Time.frameCount + " OnTileDropAnimCompleted aTile == null");
		}
		if (!(aTile == null))
		{
			Tile.PlaceTile(aTile.m_TileData, MonoSingleton<GameManager>.Instance.Game.Board);
		}
	}

	/// <summary>
	/// Animates the camera only on the main thread, outside loading, with a current player, and
	/// when the turn is another side's or the local turn is played by AI. In every other case the
	/// callback runs at once, so a local human's own placement does not move the camera.
	/// </summary>
	private void MoveCameraToNextTile(Tile aTile, Action aCallback)
	{
		if (aTile == null && ApplicationManager.useDebugLog)
		{
			Debug.LogError(Time.frameCount + " MoveCameraToNextTile aTile == null");
		}
		if (aCallback == null && ApplicationManager.useDebugLog)
		{
			Debug.LogError(Time.frameCount + " MoveCameraToNextTile aCallback == null");
		}
		if (MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer == null && ApplicationManager.useDebugLog)
		{
			Debug.LogError(Time.frameCount + " MoveCameraToNextTile GameManager.Instance.GameInfo.CurrentPlayer == null");
		}
		if (MonoSingleton<GameManager>.Instance.Game.IsMainThread && !MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsLoading && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer != null && ((MonoSingleton<GameManager>.Instance.GameInfo.MyTurn && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent.PlayerType == EPlayerType.AI) || !MonoSingleton<GameManager>.Instance.GameInfo.MyTurn))
		{
			if (aTile.m_TileData == null && ApplicationManager.useDebugLog)
			{
				Debug.LogError(Time.frameCount + " MoveCameraToNextTile aTile.m_TileData == null");
			}
			Tile.StartCamMovement(aTile.m_TileData, aCallback);
		}
		else
		{
			aCallback.SafeInvoke();
		}
	}

	private void MoveCameraToTryPlaceTile(Tile aTile, Action aCallback)
	{
		// The reverse of the condition in MoveCameraToNextTile: only a local human player's turn
		// gets the fast move to the tile.
		if (MonoSingleton<GameManager>.Instance.Game.IsMainThread && !MonoSingleton<GameManager>.Instance.GameInfo.GameState.IsLoading && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer != null && MonoSingleton<GameManager>.Instance.GameInfo.MyTurn && MonoSingleton<GameManager>.Instance.GameInfo.CurrentPlayer.Agent.PlayerType != EPlayerType.AI)
		{
			MonoSingleton<GameManager>.Instance.CamTarget.StartAutoMoveFast(MonoSingleton<TileManager>.Instance.GetTileInstance(aTile.m_TileData.m_Key).transform.position, aCallback);
		}
		else
		{
			aCallback.SafeInvoke();
		}
	}

	/// <summary>
	/// Advances to the next tile and then runs the connection search, which discards tiles that fit
	/// nowhere. The returned list is not kept.
	/// </summary>
	public void TryShowNextTile()
	{
		ShowNextTile();
		GetNextTileAvailableConnections();
	}

	/// <summary>
	/// Opens free cells around the tile just played, if it is still active, then advances the index
	/// and parks the new tile under m_NextTileParent. When the index passes the deck end, it
	/// returns before m_CurTileID changes.
	/// </summary>
	private void ShowNextTile()
	{
		if (ApplicationManager.useDebugLog)
		{
			Debug.Log("Board::ShowNextTile m_CurTileIndex:" + m_CurTileIndex + +1);
		}
		if (CurrentTile != null)
		{
			if (MonoSingleton<GameManager>.Instance.Game.IsMainThread)
			{
				MonoSingleton<TileManager>.Instance.m_VegetationMeshCombinerRuntime.Combine(CurrentTile.m_VegetationObj);
			}
			if (CurrentTile.gameObject.activeSelf)
			{
				UpdateFreePos(CurrentTile.m_TileData);
			}
			m_CurTileIndex++;
			// Shows the tiles after the new current one. With 72 tiles and the index now at 5,
			// TileLeftCount is 67 and the HUD shows 66.
			MonoSingleton<GameManager>.Instance.Game.HUD.SetRemainingNumberOfTiles(Math.Max(TileLeftCount - 1, 0));
			if (m_CurTileIndex >= m_TileContainer.Length)
			{
				if (ApplicationManager.useDebugLog)
				{
					Debug.Log("Board::ShowNextTile m_CurTileIndex out of the array");
				}
				return;
			}
			if (CurrentTile.m_TileData == null)
			{
				Debug.LogError("Board::ShowNextTile CurrentTile.m_TileData == null");
			}
			else if (ApplicationManager.useDebugLog)
			{
				Debug.Log("Board::ShowNextTile TileData Key " + CurrentTile.m_TileData.m_Key);
			}
			m_CurTileID = CurrentTile.m_TileData.m_Key;
			if (m_NextTileParent == null)
			{
				Debug.LogError("Board::ShowNextTile m_NextTileParent == null");
			}
			if (m_NextTileParent.childCount > 0 && ApplicationManager.useDebugLog)
			{
				Debug.Log("Board::ShowNextTile WTF..... m_NextTileParent.childCount > 0 ????????");
			}
			if (m_TileContainer == null)
			{
				Debug.LogError("Board::ShowNextTile m_TileContainer == null");
			}
			if (m_TileContainer[m_CurTileIndex] == null)
			{
				Debug.LogError("Board::ShowNextTile m_TileContainer[m_CurTileIndex] == null");
			}
			m_TileContainer[m_CurTileIndex].transform.SetParent(m_NextTileParent);
			// A far-off local position keeps the parked tile out of view.
			m_TileContainer[m_CurTileIndex].transform.localPosition = new Vector3(99999f, 9999f, 99999f);
			m_TileContainer[m_CurTileIndex].gameObject.SetActive(true);
			m_TileContainer[m_CurTileIndex].SetCastleInConstructionMode();
			MonoSingleton<GameManager>.Instance.Game.HUD.PlaceUITile(m_TileContainer[m_CurTileIndex].m_TileData.m_Key, true);
			MonoSingleton<TileManager>.Instance.UpdateTileLeft(CurrentTile);
		}
		else
		{
			Debug.LogError("Board::ShowCurrentTile CurrentTile == null");
			MonoSingleton<GameManager>.Instance.ProcessErrorDuringMatch();
		}
	}

	/// <summary>
	/// Removes the tile's own cell from m_FreePos, then adds each orthogonal neighbour that is
	/// neither free already nor occupied. For a lone first tile at (0,0), this adds (-1,0), (0,-1),
	/// (0,1) and (1,0).
	/// </summary>
	public void UpdateFreePos(TileData aLastTilePlaced)
	{
		BoardPosition position = aLastTilePlaced.Position;
		if (position == null)
		{
			return;
		}
		if (m_FreePos.Contains(position))
		{
			m_FreePos.Remove(position);
		}
		BoardPosition boardPosition = FastPoolUtil.GetBoardPosition();
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (Mathf.Abs(i) != Mathf.Abs(j))
				{
					boardPosition.x = position.x + i;
					boardPosition.y = position.y + j;
					if (!m_FreePos.Contains(boardPosition) && !m_TileGrid.ContainsKey(boardPosition))
					{
						// The scratch object itself goes into the list, so a new one is taken from
						// the pool. Only the last, unused scratch object is returned at the end.
						m_FreePos.Add(boardPosition);
						boardPosition = FastPoolUtil.GetBoardPosition();
					}
				}
			}
		}
		FastPoolUtil.Put(boardPosition);
	}

	/// <summary>
	/// Scans from the most recently placed river tile backwards and returns the first river turn
	/// found, or null.
	/// </summary>
	private Tile GetLastRiverTurnPlaced()
	{
		for (int num = PlacedRiverTile.Count - 1; num >= 0; num--)
		{
			if (PlacedRiverTile[num].m_TileData.IsRiverTurn())
			{
				return PlacedRiverTile[num];
			}
		}
		return null;
	}

	/// <summary>
	/// The null checks cover the state after Clean, which sets these lists to null.
	/// </summary>
	public bool HasPlayedRoad()
	{
		return PlacedRoadTile != null && PlacedRoadTile.Count > 0;
	}

	public bool HasPlayedGarden()
	{
		return PlacedGardenTile != null && PlacedGardenTile.Count > 0;
	}

	public bool HasPlayedCastle()
	{
		return PlacedCastleTile != null && PlacedCastleTile.Count > 0;
	}

	public bool HasPlayedAbbey()
	{
		return PlacedAbbeyTile != null && PlacedAbbeyTile.Count > 0;
	}
}
