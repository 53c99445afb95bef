/*
 * Keeps one board tile's scene behaviour together with the static rule logic that builds regions
 * from tiles on a Board. Every TileData is a grid of TileSections stamped with its tile's owner
 * id; flood fills walk same-type sections of one tile and cross tile borders through
 * GetAdjacentSections to find neighbouring regions, touched castles and open or closed edges.
 * PlaceTile uses those walks to create, join or merge regions and fills the Board's per-placement
 * lists, RemoveTile reads those lists to roll the placement back, and ConfirmTilePlacement commits
 * it and clears them. PlaceMeeple and RemoveLastMeeple depend on m_LastRegion staying
 * index-aligned with the tile's meeple slots. The instance side drops, hovers, shakes and trims
 * tile objects with LeanTween and Unity animations, and StartCamMovement must precede ActivateTile
 * because the two share static state across all tiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using LorvaTor.TutorialModule;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Each instance sits on one tile object in the scene and acts on its own m_TileData. The static
/// methods take a TileData and a Board as arguments, so PlaceTile and RemoveTile run the same way
/// on the real board and on board copies (IsDeepCopy), and several steps with scene or sound
/// effects check IsMainThread first.
/// </summary>
public class Tile : MonoBehaviour
{
    /// <summary>
    /// Holds the section grid and meeple slots that this tile's rules work on; Awake writes the
    /// object name, the unique id as key, and that same id as the Owner of every section into it.
    /// </summary>
    public TileData m_TileData;
    /// <summary>
    /// Hover animation found in Awake on this object or a child. StopTileHover destroys it and sets
    /// the field to null, after which PlayHoverAnim and StopTileHover do nothing for this tile.
    /// </summary>
    private Animation m_tileHoveAnimation;
    [SerializeField]
    private int m_dropTileAnimId = -1;
    [HideInInspector]
    public List<Animation> WallAnims = new List<Animation> ();
    [HideInInspector]
    public List<Animation> HouseAnims = new List<Animation> ();
    [HideInInspector]
    public List<GameObject> FXs = new List<GameObject> ();
	[HideInInspector]
    public List<Animation> ConstructionAnims = new List<Animation> ();
    [HideInInspector]
    public List<Renderer> RoadRenderers = new List<Renderer> ();
    [HideInInspector]
    public List<GameObject> GeneralFXs = new List<GameObject> ();
    /// <summary>
    /// Root whose child renderers TrimVegetation may destroy; while it is null, TrimVegetation
    /// removes nothing. FindVegetationObject assigns it from the first descendant named Vegetation.
    /// </summary>
    public GameObject m_VegetationObj;
    /// <summary>
    /// When assigned, SetRotation asks the OrientTowardsCam found under this tile to refresh on the
    /// next frame after the tile turns.
    /// </summary>
    public GameObject m_ShieldCastle;
    /// <summary>
    /// True from the start of a drop or hover move until its completion handler runs, or only for
    /// the instant of the call when full in-game animation is off.
    /// </summary>
    public bool m_IsDropingToGround;
    /// <summary>
    /// Selects the long drop height and time until the first tween starts; GetMoveTileToPosAnim
    /// clears it, and so does the instant path of TileToHover.
    /// </summary>
    private bool m_isFirstDrop = true;

	/// <summary>
	/// Static, so shared by every tile: StartCamMovement adds callbacks with +=, and ActivateTile
	/// invokes all that have gathered and then clears the event.
	/// </summary>
	private static event Action m_CamMovementDoneCallback;

    /// <summary>
    /// Static slot holding the one tile hidden by DeactivateTile until ActivateTile shows it again;
    /// a later DeactivateTile before activation replaces it.
    /// </summary>
    private static TileData m_CurrentTileData = null;

    /// <summary>
    /// Stays -1 until Awake asks TileManager for an id matching this object's name.
    /// </summary>
    private int m_TileUniqueId = -1;

    /// <summary>
    /// Turns the rotation enum into a Y angle in degrees: 90 times its integer value plus 45, so an
    /// enum value of 1 gives 135 and 3 gives 315. SetRotation applies it directly to the transform.
    /// </summary>
    public float CurrentRotation {
        get {
            return (90f * (int)m_TileData.Rotation) + 45f;
        }
    }

    public int TileUniqueId {
        get {
            return m_TileUniqueId;
        }
        set {
            m_TileUniqueId = value;
        }
    }

    /// <summary>
    /// Stamps identity into the tile's data before any rule code runs. The flood fills below
    /// compare section Owner values to tell this tile's sections from a neighbour's, so every
    /// section must carry this tile's id.
    /// </summary>
    void Awake ()
    {
        TileUniqueId = TileManager.GetUniqueTileId (gameObject.name);

        m_TileData.m_Name = gameObject.name;
        m_TileData.m_Key = TileUniqueId;

        // Walks every row (m_TileGrid) and every column within it (m_TileLine), so no section
        // keeps an owner value from before.
        for (int i = 0; i < m_TileData.m_TileGrid.Length; ++i) {
            for (int j = 0; j < m_TileData.m_TileGrid [i].m_TileLine.Length; ++j) {
                m_TileData.m_TileGrid [i].m_TileLine [j].Owner = TileUniqueId;
            }
        }

        // Construction pieces start hidden; BeginCastleConstructionAnimation or
        // SetCastleInConstructionMode turns them on later.
        foreach (Animation anim in ConstructionAnims) {
            anim.gameObject.SetActive (false);
        }

        // GetComponentInChildren checks this object first and then its children, so an Animation
        // on the tile root itself is picked. Without one the error is logged, and the hover calls
        // later quietly skip.
        m_tileHoveAnimation = transform.GetComponentInChildren<Animation> ();

        if (m_tileHoveAnimation == null) {
            Debug.LogError ("Tile::Awake - Hover animation not found on tile children");
            return;
        }



    }

    /// <summary>
    /// Thins the tile's decoration according to quality level. For a HUD tile it first destroys the
    /// meeple slot objects and turns off shadow casting and receiving on every renderer, inactive
    /// ones included.
    /// </summary>
    public void OptimizeVisual (bool aIsHudTile)
    {
        if (aIsHudTile) {           
            MeepleSlot[] arrayOfMeepleSlots = gameObject.GetComponentsInChildren<MeepleSlot> (true);
            for (int i = 0; i < arrayOfMeepleSlots.Length; ++i) {
                Destroy (arrayOfMeepleSlots [i].gameObject);
            }

            Renderer[] arrayOfRenderers = gameObject.GetComponentsInChildren<Renderer> (true);
            for (int i = 0; i < arrayOfRenderers.Length; ++i) {
				arrayOfRenderers [i].shadowCastingMode = ShadowCastingMode.Off;
                arrayOfRenderers [i].receiveShadows = false;
            }
        }
		// Trimming runs for board tiles and HUD tiles alike.
		TrimVegetation (aIsHudTile);
		TrimConstruction(aIsHudTile);
    }

    /// <summary>
    /// Searches this tile's whole hierarchy, inactive objects included, and keeps the first
    /// transform named Vegetation; if none matches, m_VegetationObj keeps its previous value.
    /// </summary>
    void FindVegetationObject (GameObject aGameObject)
    {
        Transform[] array = gameObject.GetComponentsInChildren<Transform> (true);
        for (int i = 0; i < array.Length; ++i) {
            if (array [i].gameObject.name == "Vegetation") {
                m_VegetationObj = array [i].gameObject;
                break;
            }
        }
    }

    /// <summary>
    /// Destroys the objects of renderers under m_VegetationObj at random, with a chance set by the
    /// current quality level.
    /// </summary>
    public void TrimVegetation(bool aIsHudTile)
    {
		float percentTrimmed = 1f;
		// Quality levels 0, 1 and 2 give destroy chances of 0.5, 0.35 and 0.2; any other level
		// keeps the starting value of 1.
		switch (QualitySettings.GetQualityLevel()) {
		case 0: 
			percentTrimmed = 0.5f;
			break;
		case 1:
			percentTrimmed = 0.35f;
			break;
		case 2:
			percentTrimmed = 0.2f;
			break;
		}
		if(m_VegetationObj != null)
		{
			Renderer[] vegetations = m_VegetationObj.GetComponentsInChildren<Renderer>(true);
			int nVegetations = vegetations.Length;
			for(int i = 0; i < nVegetations; i++)
			{
				// Each renderer is tested on its own, so the number removed varies: with 40
				// renderers at level 1 about 14 are destroyed on average. Unity's Destroy takes
				// effect at the end of the frame, so the array stays usable inside the loop.
				if(UnityEngine.Random.Range(0f, 1f) < percentTrimmed)
				{
					Destroy(vegetations[i].gameObject);
				}
			}
		}
    }

	/// <summary>
	/// Uses the same quality-based chances as TrimVegetation, applied to renderers under the first
	/// descendant named Construction.
	/// </summary>
	public void TrimConstruction(bool aIsHudTile)
	{
		float percentTrimmed = 1f;
		switch (QualitySettings.GetQualityLevel()) {
		case 0: 
			percentTrimmed = 0.5f;
			break;
		case 1:
			percentTrimmed = 0.35f;
			break;
		case 2:
			percentTrimmed = 0.2f;
			break;
		}

		Transform[] array = gameObject.GetComponentsInChildren<Transform> (true);
		for (int i = 0; i < array.Length; ++i) {
			if (array [i].gameObject.name == "Construction") {
				Renderer[] constructions = array [i].GetComponentsInChildren<Renderer> (true);
				int nConstructions = constructions.Length;
				for(int j = 0; j < nConstructions; j++)
				{
					if(UnityEngine.Random.Range(0f, 1f) < percentTrimmed)
					{
						Destroy(constructions[j].gameObject);
					}
				}
				// Only the first object named Construction is trimmed; later ones with the same
				// name are left as they are.
				break;
			}
		}
	}

	/// <summary>
	/// Board tiles only: every descendant whose name contains p_flag gets a uniform local scale of
	/// 2.5. The scale is set rather than multiplied, so calling this again gives the same result.
	/// </summary>
	public void ScaleFlags(bool aIsHudTile)
	{
		if (aIsHudTile) return;
        Transform[] array = gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < array.Length; ++i) {
			if (array [i].gameObject.name.Contains ("p_flag")) {
				array [i].gameObject.transform.localScale = Vector3.one*2.5f;
			}
		}			
	}


    /// <summary>
    /// Turns the tile to aRotation. With aPlaceTile true, the tile's region bookkeeping on the main
    /// board is undone first and redone after the turn, so regions, edges and meeple slots are
    /// rebuilt from the rotated section grid; RemoveTile has to run before the rotation changes,
    /// while the board still holds the state the previous PlaceTile left.
    /// </summary>
    public void SetRotation (ETileEdge aRotation, bool aPlaceTile = true)
    {
        if (aPlaceTile) {
            RemoveTile (m_TileData, GameManager.Instance.Game.Board);
        }
        m_TileData.Rotation = aRotation;
        // The angle is set absolutely from CurrentRotation, not added to the current one.
        transform.rotation = Quaternion.Euler (new Vector3 (0, CurrentRotation, 0));

        // The tutorial event fires only while a TutorialManager instance exists.
        if (TutorialManager.Instance != null) {
            GenericEventManager.Instance.Dispatch (EGlobalEvent.OnTutorialRotateTile);
        }

        if(m_ShieldCastle != null)
        {
            OrientTowardsCam ot = GetComponentInChildren<OrientTowardsCam>(true);
            ot.ForceUpdateNextFrame();
        }

        if (aPlaceTile) {
            PlaceTile (m_TileData, GameManager.Instance.Game.Board);
        }
    }

    /// <summary>
    /// Returns the meeple slots of aTileData whose feature does not reach an occupied region on a
    /// neighbouring tile. An empty neighbour list, for example when no placed tile touches the
    /// feature, counts as free.
    /// </summary>
    public static List<MeepleSlot> GetFreeMeepleSlot (TileData aTileData, Board aBoard)
    {
        List<MeepleSlot> result = new List<MeepleSlot> ();
        for (int i = 0; i < aTileData.m_MeepleSlot.Length; ++i) {

            // Field slots are skipped entirely when the Fields option is off, so they never appear
            // in the result.
            if (aTileData.m_MeepleSlot [i].MeepleSlotType == EMeepleSlotType.Field && !GameManager.Instance.GameInfo.IsOptionEnabled (EGameOption.Fields)) {
                continue;
            }

            Vector2 meepleSlotPosition = aTileData.m_MeepleSlot [i].m_AssociatedRegion;
            TileSection meepleSlotSection = (GetSection (aTileData, meepleSlotPosition));
            List<int> adjacantRegion = FastPoolUtil.GetListInt();
            List<TileSection> adjacantVisited = FastPoolUtil.GetListTileSection();
            List<int> adjacantCastle = FastPoolUtil.GetListInt();

            // The walk gathers region ids only from sections on other tiles, so adjacantRegion
            // lists the neighbouring regions this slot's feature would join.
            GetAdjacentTileRegion (aTileData, aBoard, meepleSlotSection, meepleSlotSection, ref adjacantRegion, ref adjacantCastle, null, null, ref adjacantVisited);

            // Despite its name, this flag is true while no adjacent region is occupied; the first
            // occupied one clears it and ends the scan.
            bool hasRegionOccupied = true;
            for (int j = 0; j < adjacantRegion.Count; ++j) {
                if (aBoard.BoardState.IsRegionOccupied (adjacantRegion [j])) {
                    hasRegionOccupied = false;
                    break;
                }
            }

            if (hasRegionOccupied) {
                result.Add (aTileData.m_MeepleSlot [i]);
            }

            // The three lists come from FastPoolUtil and go back once per slot, after the walk no
            // longer needs them.
            FastPoolUtil.Put(adjacantRegion);
            FastPoolUtil.Put(adjacantVisited);
            FastPoolUtil.Put(adjacantCastle);
        }
        return result;
    }
    /// <summary>
    /// Same test as the overload above, but slots are filtered by whether their MeepleType flags
    /// include aMeepleType instead of by the Fields option.
    /// </summary>
    public static List<MeepleSlot> GetFreeMeepleSlot (TileData aTileData, Board aBoard, EMeepleType aMeepleType)
    {
        List<MeepleSlot> result = new List<MeepleSlot> ();
        for (int i = 0; i < aTileData.m_MeepleSlot.Length; ++i) {
            if (aTileData.m_MeepleSlot [i].MeepleType.HasFlag ((int)aMeepleType) == false) {
                continue;
            }
            Vector2 meepleSlotPosition = aTileData.m_MeepleSlot [i].m_AssociatedRegion;
            TileSection meepleSlotSection = (GetSection (aTileData, meepleSlotPosition));

            List<int> adjacantRegion = FastPoolUtil.GetListInt();
            List<TileSection> adjacantVisited = FastPoolUtil.GetListTileSection();
            List<int> adjacantCastle = FastPoolUtil.GetListInt();

            GetAdjacentTileRegion (aTileData, aBoard, meepleSlotSection, meepleSlotSection, ref adjacantRegion, ref adjacantCastle, null, null, ref adjacantVisited);

            bool hasRegionOccupied = true;
            for (int j = 0; j < adjacantRegion.Count; ++j) {
                if (aBoard.BoardState.IsRegionOccupied (adjacantRegion [j])) {
                    hasRegionOccupied = false;
                    break;
                }
            }
            if (hasRegionOccupied) {
                result.Add (aTileData.m_MeepleSlot [i]);
            }

            FastPoolUtil.Put(adjacantRegion);
            FastPoolUtil.Put(adjacantVisited);
            FastPoolUtil.Put(adjacantCastle);
        }

        return result;
    }

    /// <summary>
    /// Fills aResult with the ids of regions on neighbouring tiles that the slot's feature touches.
    /// aResult is appended to and not cleared, so the caller decides whether to clear it first.
    /// </summary>
    public static void GetAdjacentRegion (ref List<int> aResult, TileData aTileData, MeepleSlot aMeepleSlot, Board aBoard)
    {
        Vector2 meepleSlotPosition = aMeepleSlot.m_AssociatedRegion;
        TileSection meepleSlotSection = (GetSection (aTileData, meepleSlotPosition));

        List<TileSection> visited = FastPoolUtil.GetListTileSection();
        List<int> castle = FastPoolUtil.GetListInt();

        GetAdjacentTileRegion (aTileData, aBoard, meepleSlotSection, meepleSlotSection, ref aResult, ref castle, null, null, ref visited);

        FastPoolUtil.Put(castle);
        FastPoolUtil.Put(visited);
    }

    /// <summary>
    /// Reports whether the slot's feature reaches a section whose RegionId equals aGuid. The search
    /// starts with the value -1, which is also its not-found result, so passing an aGuid of -1
    /// gives false.
    /// </summary>
    public static bool HasAdjacentTileRegionWithGUID (int aGuid, TileData aTileData, MeepleSlot aMeepleSlot, Board aBoard)
    {
        Vector2 meepleSlotPosition = aMeepleSlot.m_AssociatedRegion;
        TileSection meepleSlotSection = GetSection (aTileData, meepleSlotPosition);

        List<int> adjacantRegion = FastPoolUtil.GetListInt();
        List<TileSection> visited = FastPoolUtil.GetListTileSection();
        List<int> castle = FastPoolUtil.GetListInt();

        int guid;
        guid = CheckAdjacentTileRegionWithGUID (aGuid, -1, aTileData, aBoard, meepleSlotSection, meepleSlotSection, ref adjacantRegion, ref castle, ref visited);

        FastPoolUtil.Put(castle);
        FastPoolUtil.Put(adjacantRegion);
        FastPoolUtil.Put(visited);

        return (guid != -1);
    }

    /// <summary>
    /// Depth-first walk like GetAdjacentTileRegion that stops at the first match. aValue is the
    /// RegionId of the section just reached, and it is compared before the type and owner filters,
    /// so a match on any reached neighbour counts whatever its tile or type; -1 returned up the
    /// chain means no match on that branch.
    /// </summary>
    private static int CheckAdjacentTileRegionWithGUID (int aSearchValue, int aValue, TileData aTileData, Board aBoard, TileSection aFirstSection, TileSection aCurSection, ref List<int> aAdjacentRegion, ref List<int> aAdjacentCastle, ref List<TileSection> aVisited)
    {
        if (aValue == aSearchValue) {
            return aValue;
        }
        // On this tile, a section sharing no type bit with the start ends the branch without being
        // marked visited; sections on other tiles pass straight on to the owner test.
        if (aCurSection.Owner == aFirstSection.Owner) {
            if ((aCurSection.m_TileSectionType & aFirstSection.m_TileSectionType) == 0) {
                return -1;
            }
        }

        if (aVisited.Contains (aCurSection)) {
            return -1;
        }

        aVisited.Add (aCurSection);

        // Sections on other tiles are marked visited, but the walk does not continue into them.
        if (aCurSection.Owner != aFirstSection.Owner) {
            return -1;
        }

        List<TileSection> adjacantSection = FastPoolUtil.GetListTileSection();
        GetAdjacentSections (ref adjacantSection, aTileData, aBoard, aCurSection, null, null);
        for (int i = 0; i < adjacantSection.Count; ++i) {
            int guid = CheckAdjacentTileRegionWithGUID (aSearchValue, adjacantSection [i].RegionId, aTileData, aBoard, aFirstSection, adjacantSection [i], ref aAdjacentRegion, ref aAdjacentCastle, ref aVisited);
            if (guid != -1) {
                return guid;
            }
        }

        FastPoolUtil.Put(adjacantSection);
        return -1;
    }

    /// <summary>
    /// Flood fill from aFirstSection over this tile's sections that share at least one type bit
    /// with it. It never steps into another tile: a neighbouring tile's section is checked and
    /// recorded, then the branch ends. It collects, without duplicates, the ids of existing regions
    /// on neighbouring tiles and of castle regions touching a field start, and through
    /// GetAdjacentSections the open and closed edges. Callers clear aVisited first, because any
    /// section already in it is skipped.
    /// </summary>
    public static void GetAdjacentTileRegion (TileData aTileData, Board aBoard, TileSection aFirstSection, TileSection aCurSection, ref List<int> aAdjacentRegion, ref List<int> aAdjacentCastle, List<EdgeData> aOpenEdge, List<EdgeData> aCloseEdge, ref List<TileSection> aVisited)
    {
        if (aVisited.Contains (aCurSection)) {
            return;
        }

        // Checked before the type filter, so castle sections next to a field are recorded even
        // though the field walk does not enter them; this holds for castles on this tile and on
        // neighbours alike.
        if (MaskFlag.HasFlag (aFirstSection.m_TileSectionType, (int)ETileSectionType.Field) && MaskFlag.HasFlag (aCurSection.m_TileSectionType, (int)ETileSectionType.Castle)) {
            if (aBoard.BoardState.GetRegion (aCurSection.RegionId) != null && !aAdjacentCastle.Contains (aCurSection.RegionId)) {
                aAdjacentCastle.Add (aCurSection.RegionId);
            }
        }

        // On this tile, a section with no shared type bit ends the branch without being marked
        // visited, so another path may test it again. On another tile no type test is made: a
        // section with a real id whose region still exists on the board is recorded.
        if (aCurSection.Owner == aFirstSection.Owner) {
            if ((aCurSection.m_TileSectionType & aFirstSection.m_TileSectionType) == 0) {
                return;
            }
        } else if (aCurSection.RegionId != -1 && !aAdjacentRegion.Contains (aCurSection.RegionId) && aBoard.BoardState.GetRegion (aCurSection.RegionId) != null) {
            aAdjacentRegion.Add (aCurSection.RegionId);
        }

        aVisited.Add (aCurSection);

        // The walk stops at the tile border; only this tile's sections are expanded.
        if (aCurSection.Owner != aFirstSection.Owner) {
            return;
        }
        List<TileSection> adjacantSection = FastPoolUtil.GetListTileSection();
        GetAdjacentSections (ref adjacantSection, aTileData, aBoard, aCurSection, aOpenEdge, aCloseEdge);
        for (int i = 0; i < adjacantSection.Count; ++i) {
            GetAdjacentTileRegion (aTileData, aBoard, aFirstSection, adjacantSection [i], ref aAdjacentRegion, ref aAdjacentCastle, aOpenEdge, aCloseEdge, ref aVisited);
        }

        FastPoolUtil.Put(adjacantSection);
    }

    /// <summary>
    /// Undoes the last PlaceTile for aTileData: takes back the pending meeple, detaches the tile
    /// from every region it joined, rolls back shield, cathedral, inn, abbey, garden, field-castle
    /// and edge counts, and finally drops the regions that placement created or merged. It relies
    /// on m_LastRegion still holding the regions PlaceTile added; once ConfirmTilePlacement has
    /// cleared that list, the slot loop does nothing.
    /// </summary>
    public static void RemoveTile (TileData aTileData, Board aBoard)
    {
        int oldtilecount = aBoard.m_LastRegion.Count;
        RemoveLastMeeple (aBoard);
        // Slots and regions are both reordered field-first. When slot i lies on a field exactly
        // when region i is a field region, the two swap passes make the same moves, so index i of
        // m_MeepleSlot still pairs with index i of m_LastRegion, which the loop below depends on.
        OrderMeepleSlot (aTileData, ETileSectionType.Field);
        OrderRegionsBySection (aBoard.m_LastRegion, ERegion.Field);

        if (aBoard.m_LastRegion.Count > 0) {
           
            List<int> adjacantRegion = FastPoolUtil.GetListInt();
            List<int> adjacantCastle = FastPoolUtil.GetListInt();
            List<int> adjacantAbbey = FastPoolUtil.GetListInt();      
            List<TileSection> adjacantVisited = FastPoolUtil.GetListTileSection();
            List<EdgeData> adjacantOpenEdge = FastPoolUtil.GetListEdgeData();
            List<EdgeData> adjacantCloseEdge = FastPoolUtil.GetListEdgeData();

            for (int i = 0; i < aBoard.m_LastRegion.Count; ++i) {
                // A count mismatch means that pairing cannot hold; the error is logged and the
                // index is skipped, which happens for every index in the list.
                if (aBoard.m_LastRegion.Count != aTileData.m_MeepleSlot.Length) {
                    Debug.LogError ("A bug in the LastregionTile as occur, this patch lets you play, ask Jordan " + aBoard.m_LastRegion [i]._TileRegionData [0].m_TileDataKey + " " + aTileData.m_Name);
                } else {

                    // The tile is detached from the region first, so the walks below see the
                    // region without it.
                    aBoard.m_LastRegion [i].RemoveTileFromRegion (aBoard.LastTilePlaced.m_Key, aTileData.m_MeepleSlot [i]);

                    Region currentRegion = aBoard.m_LastRegion [i];
                    Vector2 meepleSlotPosition = aTileData.m_MeepleSlot [i].m_AssociatedRegion;
                    TileSection meepleSlotSection = (GetSection (aTileData, meepleSlotPosition));
                    adjacantRegion.Clear ();
                    adjacantCastle.Clear ();
                    adjacantVisited.Clear ();
                    adjacantOpenEdge.Clear ();
                    adjacantCloseEdge.Clear ();
                    // Resets RegionId to -1 on this tile's sections of the slot's feature, so they
                    // no longer point at the region they had joined.
                    SetRegionGuid (aTileData, aBoard, meepleSlotSection, meepleSlotSection, -1, ref adjacantVisited);
                    adjacantVisited.Clear ();
                    // Re-walks the feature to gather the castles and the open and closed edges
                    // this tile contributed, for the rollback steps below.
                    GetAdjacentTileRegion (aTileData, aBoard, meepleSlotSection, meepleSlotSection, ref adjacantRegion, ref adjacantCastle, adjacantOpenEdge, adjacantCloseEdge, ref adjacantVisited);

					// Reduce Castle Shield
					if(MaskFlag.HasFlag(meepleSlotSection.m_TileSectionType, (int)ETileSectionType.CastleShield) && currentRegion is CastleRegion)
					{
						// Rolls back the shield count PlaceTile added for a shield section.
						CastleRegion aTempRegion = currentRegion as CastleRegion;
						aTempRegion.DecrementCastleRegionShield();
						aTempRegion = null;
					}

					// Cathedral on Castle
					if(MaskFlag.HasFlag(meepleSlotSection.m_TileSectionType, (int)ETileSectionType.Cathedral) && currentRegion is CastleRegion) {
						((CastleRegion) currentRegion).RemoveCathedralOnCastle();
					}

					// Inn on Road
					if(MaskFlag.HasFlag(meepleSlotSection.m_TileSectionType, (int)ETileSectionType.Inn) && currentRegion is RoadRegion) {
						((RoadRegion) currentRegion).RemoveInnOnRoad();
					}

					// Abbey
                    adjacantAbbey.Clear ();
                    adjacantVisited.Clear ();
                    // Each abbey slot on the surrounding tiles names an abbey region that
                    // PlaceTile added this tile to; each such region drops it again, and a missing
                    // one is only logged.
                    adjacantAbbey = GetAdjacent8Tiles (aTileData, aBoard, EMeepleSlotType.Abbey);
                    for (int j = 0; j < adjacantAbbey.Count; ++j) {
						AbbeyRegion abbeyRegion = (AbbeyRegion)aBoard.BoardState.GetRegion (adjacantAbbey [j]);
						if (abbeyRegion != null) {
							abbeyRegion.RemoveTileFromRegion (aTileData.m_Key, null);
						} else {
							Debug.LogWarning ("Tile::RemoveTile abbey adjacent is null WIERD!!!");
						}
                    }

					// Garden
					if(GameManager.Instance.GameInfo.GameVersions.HasFlag((int)EGameVersionFlags.Inns_Cathedrals)) 
					{
                        adjacantAbbey.Clear();
                        adjacantVisited.Clear();
                        // Garden regions are rolled back only when the game version flags include
                        // Inns_Cathedrals.
                        adjacantAbbey = GetAdjacent8Tiles(aTileData, aBoard, EMeepleSlotType.Garden);
                        for (int j = 0; j < adjacantAbbey.Count; ++j)
                        {
							GardenRegion gardenRegion = (GardenRegion)aBoard.BoardState.GetRegion(adjacantAbbey[j]);
							if(gardenRegion != null)
							{
                            	gardenRegion.RemoveTileFromRegion(aTileData.m_Key, null);
							}
                        }
					}				

					// Remove Castle from Field
                    if (currentRegion is FieldRegion && adjacantCastle.Count > 0) {
                        // The field keeps the castles still touched by any of its remaining tiles;
                        // the others are removed below.
                        if (currentRegion._TileRegionData.Count > 0 && ApplicationManager.useDebugLog) {
                            Debug.LogWarning ("FieldRegion guid:" + currentRegion.GUID + " has tile data");
                        }

                        // Rebuilds the castle list from every tile still in the field, walking
                        // each tile's field from its slot section.
                        List<int> adjacanCastleToTest = new List<int> ();
                        for (int j = 0; j < currentRegion._TileRegionData.Count; ++j) {
                            TileData tData = aBoard.GetTileDataByID (currentRegion._TileRegionData [j].m_TileDataKey);
                            meepleSlotPosition = currentRegion._TileRegionData [j].m_MeepleSlot.m_AssociatedRegion;
                            meepleSlotSection = (GetSection (tData, meepleSlotPosition));
                            adjacantVisited.Clear ();
                            GetAdjacentCastles (tData, aBoard, meepleSlotSection, meepleSlotSection, ref adjacanCastleToTest, ref adjacantVisited);

                        }
                        FieldRegion fieldRegion = (FieldRegion)currentRegion;
                        // A castle touched by the removed tile but by none of the remaining ones
                        // is taken off the field; for example, touched castles {4, 9} with
                        // remaining castles {9} remove only castle 4.
                        for (int z = 0; z < adjacantCastle.Count; ++z) {
                            if (adjacanCastleToTest.Contains (adjacantCastle [z])==false) {
                                fieldRegion.RemoveCastleToField ((CastleRegion)aBoard.BoardState.GetRegion (adjacantCastle [z]));
                            }
                        }
                    }

					// Mirror of PlaceTile's edge step: the open-edge count it added is subtracted
					// and the closed-edge count added back, edges it closed are opened again, and
					// edges it left open are closed.
					if(currentRegion is MergeableRegion) {
						((MergeableRegion) currentRegion).DecrementNumberOfEdges(adjacantOpenEdge.Count);
						((MergeableRegion) currentRegion).IncrementNumberOfEdges(adjacantCloseEdge.Count);
						((MergeableRegion) currentRegion).OpenEdges(adjacantCloseEdge);
						((MergeableRegion) currentRegion).CloseEdges(adjacantOpenEdge);
					}
                }
            }

            FastPoolUtil.Put(adjacantRegion);
            FastPoolUtil.Put(adjacantVisited);
            FastPoolUtil.Put(adjacantCastle);
            FastPoolUtil.Put(adjacantOpenEdge);
            FastPoolUtil.Put(adjacantCloseEdge);
            FastPoolUtil.Put(adjacantAbbey);
        }
        // Regions created or merged by this placement are removed from the board state only after
        // the loop, once no step above reads them.
        aBoard.BoardState.RemoveRegionList (aBoard.m_NewRegion);
       	aBoard.BoardState.RemoveRegionList (aBoard.m_MergeRegion);
    }

    /// <summary>
    /// Same walk as GetAdjacentTileRegion, reduced to collecting the ids of existing castle regions
    /// next to a field start, without duplicates; RemoveTile uses it to see which castles a field's
    /// remaining tiles still touch.
    /// </summary>
    private static void GetAdjacentCastles (TileData aTileData, Board aBoard, TileSection aFirstSection, TileSection aCurSection, ref List<int> aAdjacentCastle, ref List<TileSection> aVisited)
    {
        if (aVisited.Contains (aCurSection)) {
            return;
        }

        if (MaskFlag.HasFlag (aFirstSection.m_TileSectionType, (int)ETileSectionType.Field) && MaskFlag.HasFlag (aCurSection.m_TileSectionType, (int)ETileSectionType.Castle)) {
            if (aBoard.BoardState.GetRegion (aCurSection.RegionId) != null && !aAdjacentCastle.Contains (aCurSection.RegionId)) {
                aAdjacentCastle.Add (aCurSection.RegionId);
            }
        }

        if (aCurSection.Owner == aFirstSection.Owner) {
            if ((aCurSection.m_TileSectionType & aFirstSection.m_TileSectionType) == 0) {
                return;
            }
        }

        aVisited.Add (aCurSection);

        if (aCurSection.Owner != aFirstSection.Owner) {
            return;
        }

        List<TileSection> adjacantSection = FastPoolUtil.GetListTileSection();
        GetAdjacentSections (ref adjacantSection, aTileData, aBoard, aCurSection, null, null);
        for (int i = 0; i < adjacantSection.Count; ++i) {
            GetAdjacentCastles (aTileData, aBoard, aFirstSection, adjacantSection [i], ref aAdjacentCastle, ref aVisited);
        }
        FastPoolUtil.Put(adjacantSection);
    }

    /// <summary>
    /// Adds aTileData to the board's regions. For each meeple slot it walks the slot's feature,
    /// then starts a new region, joins the one neighbouring region or merges several, and updates
    /// counters, abbey and garden neighbours, field castles and edges. m_LastRegion ends up with
    /// one region per slot in slot order, the pairing that RemoveTile and PlaceMeeple rely on.
    /// </summary>
    public static void PlaceTile (TileData aTileData, Board aBoard)
    {     
        // Logging only: flags a real tile placed on a board copy or a copy placed on the real
        // board, and traces AI and human moves.
        if (ApplicationManager.useDebugLog) {
            if (aBoard.IsDeepCopy) {
                if (!aTileData.IsCopy && ApplicationManager.useDebugLog)
                    Debug.LogError ("Tile::PlaceTile try to place a real tile on the board copy");
            } else {
                if (aTileData.IsCopy && ApplicationManager.useDebugLog)
                    Debug.LogError ("Tile::PlaceTile try to place a tile copy on the real board");
            }
            if (GameManager.Instance.GameInfo.CurrentPlayer != null) {
                if (MonoSingleton<ApplicationManager>.Instance.Configuration.UseDebugLogAI && GameManager.Instance.GameInfo.CurrentPlayer.Agent.PlayerType == EPlayerType.AI) {
                    if (!aBoard.IsDeepCopy && !aTileData.IsCopy) {
                        Debug.Log ("Tile::PlaceTile AI " + GameManager.Instance.GameInfo.CurrentPlayer.Name + " place " + aTileData.m_Name + " on the board --ONLINE:" + GameManager.Instance.GameInfo.IsOnline);
                    }
                    if (aBoard.IsDeepCopy && aTileData.IsCopy) {
                        Debug.Log ("Tile::PlaceTile AI " + GameManager.Instance.GameInfo.CurrentPlayer.Name + " try move " + aTileData.m_Name + " on the board copy --ONLINE:" + GameManager.Instance.GameInfo.IsOnline);
                    }
                }
                if (GameManager.Instance.GameInfo.CurrentPlayer.Agent.PlayerType == EPlayerType.Human) {
                    Debug.Log ("Tile::PlaceTile " + GameManager.Instance.GameInfo.CurrentPlayer.Name + " place " + aTileData.m_Name + " on the board --ONLINE:" + GameManager.Instance.GameInfo.IsOnline);
                }

            } else {
                if (ApplicationManager.useDebugLog) {
                    Debug.Log (Time.frameCount + GameManager.Instance.GetGameID() +  " Tile::PlaceTile First Tile " + aTileData.m_Name + " place on the board --ONLINE:" + GameManager.Instance.GameInfo.IsOnline);
                }
            }
        }
        // The per-placement lists start empty, so a later RemoveTile undoes only this call.
        aBoard.m_MergeRegion.Clear ();
        aBoard.m_NewRegion.Clear ();
        aBoard.m_LastRegion.Clear ();
        aBoard.LastTilePlaced = aTileData;
        // Castle slots are moved to the front. m_LastRegion was just cleared, so reordering it
        // does nothing here.
        OrderMeepleSlot (aTileData, ETileSectionType.Castle);
        OrderRegionsBySection (aBoard.m_LastRegion, ERegion.Castle);
        if (aTileData.m_MeepleSlot.Length > 0) {
            TileSection meepleSlotSection;
            List<int> adjacantRegion = FastPoolUtil.GetListInt();
            List<int> adjacantCastle = FastPoolUtil.GetListInt();
            List<TileSection> adjacantVisited = FastPoolUtil.GetListTileSection();
            List<EdgeData> adjacantOpenEdge = FastPoolUtil.GetListEdgeData();
            List<EdgeData> adjacantCloseEdge = FastPoolUtil.GetListEdgeData();
            List<TileData> adjacentTile = FastPoolUtil.GetListTileData();

            int regionGuid = -1;
            for (int i = 0, n = aTileData.m_MeepleSlot.Length; i < n; ++i) {
                meepleSlotSection = (GetSection (aTileData, aTileData.m_MeepleSlot [i].m_AssociatedRegion));
                adjacantRegion.Clear ();
                adjacantCastle.Clear ();
                adjacantVisited.Clear ();
                adjacantOpenEdge.Clear ();
                adjacantCloseEdge.Clear ();
                GetAdjacentTileRegion (aTileData, aBoard, meepleSlotSection, meepleSlotSection, ref adjacantRegion, ref adjacantCastle, adjacantOpenEdge, adjacantCloseEdge, ref adjacantVisited);
                // Gathers the tiles within distance 1 of this position into adjacentTile for the
                // abbey and garden steps.
                aBoard.GetAllAdjacentTileData (adjacentTile, aTileData.Position, 1);

                // No neighbouring region means a new one is created from the section type. A new
                // abbey or garden region takes in the surrounding tiles already placed and records
                // this tile as its middle.
                if (adjacantRegion.Count == 0) {
                    regionGuid = aBoard.BoardState.CreateNewRegion (meepleSlotSection.m_TileSectionType, aBoard).GUID;
                    Region newRegion = aBoard.BoardState.GetRegion (regionGuid);
                    aBoard.m_NewRegion.Add (newRegion);
                    // Add All 8 Adjacent Tile Data
                    if (newRegion is AbbeyRegion || newRegion is GardenRegion) {
                        // AddTileListToRegion runs only when at least one surrounding tile exists.
                        if (adjacentTile.Count > 0)
                            newRegion.AddTileListToRegion (adjacentTile);
                        newRegion.SetMiddleTile (aTileData);
                    }
                } else {
                    // Several neighbouring regions are merged into one, and the merged result is
                    // remembered for ConfirmTilePlacement unless this is an end tile. In either
                    // case the first id in adjacantRegion becomes this slot's region.
                    if (adjacantRegion.Count > 1) {
                        Region region = aBoard.BoardState.MergeRegions (aBoard, adjacantRegion);
                        if (region != null && !aTileData.IsEndTile) {
                            aBoard.m_MergeRegion.Add (region);
                        }

                    }
                    regionGuid = adjacantRegion [0];
                }

                Region currentRegion = aBoard.BoardState.GetRegion (regionGuid);
                // Adding in slot order keeps m_LastRegion index-aligned with m_MeepleSlot.
                aBoard.m_LastRegion.Add (currentRegion);
                // Joins the tile to the region. The casts that follow assume shield and cathedral
                // sections belong to castle regions and inn sections to road regions.
                currentRegion.AddTileToRegion (aTileData.m_Key, aTileData.m_MeepleSlot [i]);

				// Castle Shield
				if(MaskFlag.HasFlag(meepleSlotSection.m_TileSectionType, (int)ETileSectionType.CastleShield))
				{
					((CastleRegion)currentRegion).IncrementCastleRegionShield();
				}

				// Cathedral
				if(MaskFlag.HasFlag(meepleSlotSection.m_TileSectionType, (int)ETileSectionType.Cathedral)) {
					((CastleRegion) currentRegion).AddCathedralOnCastle();
				}

				// Inn
				if(MaskFlag.HasFlag(meepleSlotSection.m_TileSectionType, (int)ETileSectionType.Inn)) {
					((RoadRegion) currentRegion).AddInnOnRoad();
				}

                // Each surrounding tile that carries an abbey or garden slot adds this tile to
                // that slot's abbey or garden regions; because of the break, only its first such
                // slot is used.
                int nbAdjacentTile = adjacentTile.Count;
                int nbMeeple = 0;
                int nbAdjacantCurrentRegion = 0;
                for (int j = 0; j < nbAdjacentTile; ++j) {
                    nbMeeple = adjacentTile [j].m_MeepleSlot.Length;
                    for (int z = 0; z < nbMeeple; ++z) {
                        if (adjacentTile [j].m_MeepleSlot [z].MeepleSlotType == EMeepleSlotType.Abbey 
                        	|| adjacentTile [j].m_MeepleSlot [z].MeepleSlotType == EMeepleSlotType.Garden) {
                            List<Region> regionList = aBoard.BoardState.GetRegionByTile (adjacentTile [j].m_Key, adjacentTile [j].m_MeepleSlot [z]);
                            nbAdjacantCurrentRegion = regionList.Count;
                            for (int a = 0; a < nbAdjacantCurrentRegion; ++a) {                                
                                if (regionList [a] is AbbeyRegion || regionList [a] is GardenRegion) {
                                    regionList [a].AddTileToRegion (aTileData.m_Key, null);
                                }
                            }
                            break;
                        }
                    }
                }

                // A field records every castle region its walk touched; an id whose region is
                // missing or is not a castle is logged instead.
                if (currentRegion is FieldRegion) {
                    FieldRegion fieldRegion = (FieldRegion)currentRegion;
                    CastleRegion castleRegion;
                    for (int z = 0; z < adjacantCastle.Count; ++z) {
                        castleRegion = aBoard.BoardState.GetRegion (adjacantCastle [z]) as CastleRegion;
                        if (castleRegion != null) {
                            fieldRegion.AddCastleToField (castleRegion);
                        } else {
                            Debug.LogError ("Castle is null");

                        }
                    }
                }

				// Open edges raise and closed edges lower the region's edge count, the total is
				// set from both, and the edges themselves are stored on the region.
				if(currentRegion is MergeableRegion) {
					((MergeableRegion) currentRegion).IncrementNumberOfEdges(adjacantOpenEdge.Count);
					((MergeableRegion) currentRegion).DecrementNumberOfEdges(adjacantCloseEdge.Count);
					((MergeableRegion) currentRegion).SetTotalEdge(adjacantCloseEdge.Count + adjacantOpenEdge.Count);
					((MergeableRegion) currentRegion).OpenEdges(adjacantOpenEdge);
					((MergeableRegion) currentRegion).CloseEdges(adjacantCloseEdge);
				}

                adjacantVisited.Clear ();
                // Stamps the region id onto this tile's sections of the feature after all other
                // steps, so later placements next to this tile find the region through those
                // sections. The walks in later iterations record ids only from other tiles, so
                // they are not affected.
                SetRegionGuid (aTileData, aBoard, meepleSlotSection, meepleSlotSection, regionGuid, ref adjacantVisited);
            }
            FastPoolUtil.Put(adjacentTile);
            FastPoolUtil.Put(adjacantRegion);
            FastPoolUtil.Put(adjacantVisited);
            FastPoolUtil.Put(adjacantCastle);
            FastPoolUtil.Put(adjacantOpenEdge);
            FastPoolUtil.Put(adjacantCloseEdge);
        }

        // Refreshes the region display once per placement.
        GameManager.Instance.Game.RefreshRegionViewer (false);

    }

    //FX 
    public void SetCastleInConstructionMode ()
    {
        // Shows only the construction pieces, hiding the walls, houses and city FX of every city
        // on the tile.
        foreach (Animation anim in WallAnims) {
            anim.gameObject.SetActive (false);
        }

        foreach (Animation anim in ConstructionAnims) {
            anim.gameObject.SetActive (true);
        }

        foreach (GameObject fx in FXs) {
            fx.SetActive (false);
        }

        foreach (Animation anim in HouseAnims) {
            anim.gameObject.SetActive (false);
        }
    }

	/// <summary>
	/// Hides aGO after aWaitTime seconds; it is started per construction animation, so each piece
	/// disappears once its clip length has passed.
	/// </summary>
	private IEnumerator WaitAndHide(GameObject aGO, float aWaitTime)
	{
		yield return new WaitForSeconds(aWaitTime);
		aGO.SetActive(false);
	}

    /// <summary>
    /// Raises the city for meepleSlotObj: walls and houses play a_cityrise forward, construction
    /// pieces play it backwards and are hidden after the clip length, and FX are switched on. When
    /// the slot names a city transform, only objects parented to that transform are touched; when
    /// it names none, every object in the lists is.
    /// </summary>
    public void BeginCastleConstructionAnimation (MeepleSlot meepleSlotObj)
    {
        foreach (Animation anim in WallAnims) {
            if(meepleSlotObj.AssociatedCityTransform && meepleSlotObj.AssociatedCityTransform != anim.transform.parent)
            {
                continue;
            }
            anim.gameObject.SetActive (true);
            anim.Play ("a_cityrise");
            // With full in-game animation off, the clip time jumps to its end, so walls show fully
            // raised at once.
            if (!IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
                anim ["a_cityrise"].time = anim ["a_cityrise"].length;
            }
        }

        foreach (Animation anim in ConstructionAnims) {
            if(meepleSlotObj.AssociatedCityTransform && meepleSlotObj.AssociatedCityTransform != anim.transform.parent)
            {
                continue;
            }
            anim.gameObject.SetActive (true);
            // Speed -1 plays the construction clip backwards while walls and houses play it
            // forwards.
            anim ["a_cityrise"].speed = -1.0f;
            anim.Play ("a_cityrise");
            if (!IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
                anim ["a_cityrise"].time = anim ["a_cityrise"].length;
            }
			StartCoroutine(WaitAndHide(anim.gameObject, anim["a_cityrise"].length));
        }



        foreach (GameObject fx in FXs) {
            if(meepleSlotObj.AssociatedCityTransform && meepleSlotObj.AssociatedCityTransform != fx.transform.parent)
            {
                continue;
            }
            fx.SetActive (true);
        }

        foreach (Animation anim in HouseAnims) {
            if(meepleSlotObj.AssociatedCityTransform && meepleSlotObj.AssociatedCityTransform != anim.transform.parent)
            {
                continue;
            }
            anim.gameObject.SetActive (true);
            anim.Play ("a_cityrise");
            if (!IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
                anim ["a_cityrise"].time = anim ["a_cityrise"].length;
            }
        }


    }
	
    /// <summary>
    /// Turns on road renderers for meepleSlotObj; with a road transform set, only the renderer on
    /// that transform is enabled, otherwise all of them are.
    /// </summary>
    public void BeingRoadConstruction (MeepleSlot meepleSlotObj)
    {
        foreach (Renderer renderer in RoadRenderers) {
            if(meepleSlotObj.AssociatedRoadTransform && meepleSlotObj.AssociatedRoadTransform != renderer.transform)
            {
                continue;
            }
            renderer.gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Entry point for landing a tile. Off the main thread or while loading, the callback runs at
    /// once with no movement. Otherwise, on the local player's turn and when not forced, the tile
    /// rises to hover height; in every other case it drops straight to the ground.
    /// </summary>
    public void DropTile (Action aCallback = null, bool aForceToDropTile = false)
    {

        if (this == null && ApplicationManager.useDebugLog)
           Debug.LogError (Time.frameCount + " DropTile this == null");
		if(aCallback == null && ApplicationManager.useDebugLog)
			Debug.LogError(Time.frameCount + " DropTile aCallback == null");
        if (!GameManager.Instance.Game.IsMainThread || GameManager.Instance.GameInfo.GameState.IsLoading) {
            if (aCallback != null) {
                aCallback ();
            }
            return;
        }
        if(GameManager.Instance.GameInfo.CurrentPlayer == null && ApplicationManager.useDebugLog){
			Debug.LogError(Time.frameCount + " DropTile GameManager.Instance.GameInfo.CurrentPlayer == null");
		}
        // A null current player always takes the ground path.
        if (!aForceToDropTile && GameManager.Instance.GameInfo.CurrentPlayer != null && GameManager.Instance.GameInfo.IsMyPlayerTurn())
        {
            TileToHover(null, aCallback);
        }
		else
        {
            DropTileToGround(aCallback);
        }

    }

    /// <summary>
    /// Teleports the tile up to drop height, tweens it to y = 0 and lands it with HoverToGround;
    /// the callback runs after landing, or at once when full animation is off.
    /// </summary>
    private void DropTileToGround (Action aCallback = null)
    {
		if(this == null && ApplicationManager.useDebugLog)
			Debug.LogError(Time.frameCount + " DropTileToGround this == null");
        if(TileManager.Instance._TileDropAnimParam == null && ApplicationManager.useDebugLog){
			Debug.LogError(Time.frameCount + " DropTileToGround TileManager.Instance._TileDropAnimParam == null");
		}
        TileDropAnimParam animData = TileManager.Instance._TileDropAnimParam;
		if(animData == null && ApplicationManager.useDebugLog){
			Debug.LogError(Time.frameCount + " DropTileToGround animData == null");
		}
		if(gameObject == null && ApplicationManager.useDebugLog){
			Debug.LogError(Time.frameCount + " DropTileToGround gameObject == null");
		}
		if(transform == null && ApplicationManager.useDebugLog){
			Debug.LogError(Time.frameCount + " DropTileToGround transform == null");
		}
        Vector3 highPos = transform.position;
        // The first drop starts from the long height, later drops from the short one.
        highPos.y = m_isFirstDrop ? animData._LongDropHeight : animData._ShortDropHeight;
        m_IsDropingToGround = true;
        gameObject.transform.position = highPos;

        Vector3 tilePos = transform.position;
        tilePos.y = 0;
		if(IglooSaveGameManager.Instance.DataSettings == null){
			Debug.LogError(Time.frameCount + " DropTileToGround IglooSaveGameManager.Instance.DataSettings == null");
		}
        // The tween duration follows the same first-drop rule as the height.
        if (IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
            GetMoveTileToPosAnim (tilePos, m_isFirstDrop ? animData._LongDropTime : animData._ShortDropTime).setOnComplete (() => {
                m_IsDropingToGround = false;
                HoverToGround ();
                if (aCallback != null) {
                    aCallback ();
                }

            });
        } else {
            // Without full animation the tile lands at once; HoverToGround puts it at y = 0, since
            // no tween moved it there.
            m_IsDropingToGround = false;
            HoverToGround ();
            if (aCallback != null) {
                aCallback ();
            }
        }
    }

    /// <summary>
    /// Moves the tile to hover height along the hover curve and starts the hover animation.
    /// startPos, when given, replaces the whole starting position instead of only its height.
    /// </summary>
    private void TileToHover (Vector3? startPos = null, Action aCallback = null)
    {
        TileDropAnimParam animData = TileManager.Instance._TileDropAnimParam;
        Vector3 highPos = transform.position;
        if (startPos != null) {
            highPos = (Vector3)startPos;
        } else {
            highPos.y = m_isFirstDrop ? animData._LongDropHeight : animData._ShortDropHeight;
        }
        gameObject.transform.position = highPos;

        Vector3 hoverPos = transform.position;
        hoverPos.y = animData._HoverHeight;
        m_IsDropingToGround = true;
        if (IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
            // The completion handler starts the hover loop and then runs the callback.
            GetMoveTileToPosAnim (hoverPos, m_isFirstDrop ? animData._LongDropTime : animData._ShortDropTime, TileManager.Instance._TileDropAnimParam._HoverCurve).setOnComplete (() => {
                m_IsDropingToGround = false;
                PlayHoverAnim ();
                if (aCallback != null) {
                    aCallback ();
                }

            });
        } else {
            // Without full animation the tile jumps to hover height; m_isFirstDrop is cleared here
            // because no tween goes through GetMoveTileToPosAnim.
            gameObject.transform.position = hoverPos;
            m_isFirstDrop = false;
            m_IsDropingToGround = false;
            PlayHoverAnim ();
            if (aCallback != null) {
                aCallback ();
            }
        }

    }

    /// <summary>
    /// Starts a LeanTween move to endPos over time seconds, first stopping the tracked move when
    /// its id is above 0. The drop curve is used when no curve is given, and starting any move ends
    /// the first-drop state.
    /// </summary>
    private LTDescr GetMoveTileToPosAnim (Vector3 endPos, float time, AnimationCurve curve = null)
    {
        if (m_dropTileAnimId > 0) {
            StopDropTileToPosAnim ();
        }
        if (curve == null) {
            curve = TileManager.Instance._TileDropAnimParam._TileDropCurve;
        }
        // The id is stored before returning, so a later call or StopDropTileToPosAnim can cancel
        // this tween.
        LTDescr result = LeanTween.move (gameObject, endPos, time).setEase (curve);
        m_dropTileAnimId = result.id;
        m_isFirstDrop = false;
        return result;
    }

    /// <summary>
    /// Does nothing when no move was started or when LeanTween no longer knows the id; otherwise it
    /// pauses the tween and cancels it on this object.
    /// </summary>
    public void StopDropTileToPosAnim ()
    {
        if (m_dropTileAnimId < 0) {
            return;
        }
        LTDescr animObj = LeanTween.descr (m_dropTileAnimId);
        if (animObj == null) {
            return;
        }
        animObj.pause ();
        LeanTween.cancel (gameObject, m_dropTileAnimId);
    }

    /// <summary>
    /// Moves the single particle system held by TileManager to this tile and plays it; a missing
    /// setup is logged and skipped.
    /// </summary>
    private void PlayDropTileFX ()
    {
        ParticleSystem particuleSys = TileManager.Instance._TileDropAnimParam._TileDropFX;
        if (particuleSys == null) {
            Debug.LogError ("Drop tile particule system not set in TileManager");
            return;
        }

        particuleSys.transform.position = transform.position;

        particuleSys.Play ();
    }

    /// <summary>
    /// Starts the hover loop unless it was destroyed or is already playing, so repeated calls do
    /// not restart it.
    /// </summary>
    private void PlayHoverAnim ()
    {

        if (m_tileHoveAnimation == null) {
            return;
        }
        if (m_tileHoveAnimation.isPlaying) {
            return;
        }
        m_tileHoveAnimation.Play ();

    }

    /// <summary>
    /// Ends hovering for good: the Animation component is destroyed, so later PlayHoverAnim and
    /// GroundToHover calls on this tile do not animate. The animated object's local rotation is
    /// reset so it does not stay at the angle the clip left it in.
    /// </summary>
    public void StopTileHover ()
    {
        if (ApplicationManager.useDebugLog) {
            Debug.Log ("DEBUG Tile::StopTileHover");
        }

        if (m_tileHoveAnimation == null) {
            return;
        }

        m_tileHoveAnimation.Stop ();
        m_tileHoveAnimation.transform.localRotation = Quaternion.identity;
        Destroy (m_tileHoveAnimation);
        m_tileHoveAnimation = null;

        Vector3 pos = transform.position;
        // Leaves the tile just above y = 0; HoverToGround then sets y to exactly 0.
        pos.y = 0.0005f;
        transform.position = pos;
    }

    /// <summary>
    /// Lands the tile: it stops hovering, sets y to 0, and with full animation plays the drop FX
    /// and a shake that fades out; the placed sound plays unless the game state is loading.
    /// </summary>
    public void HoverToGround ()
    {
        if (ApplicationManager.useDebugLog) {
            Debug.Log ("DEBUG Tile::HoverToGround");
        }

        StopTileHover ();

        Vector3 pos = transform.position;
        // Setting y to 0 overrides the small lift StopTileHover leaves.
        pos.y = 0;
        transform.position = pos;

        if (IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
            TileDropAnimParam animData = TileManager.Instance._TileDropAnimParam;
            PlayDropTileFX ();

            // LeanTween counts val from 1 down to 0 over _ShakeTime. The landed position is passed
            // as the update and completion parameter, so each update offsets from it and
            // completion restores it exactly.
            LeanTween.value (gameObject, 1.0f, 0f, animData._ShakeTime)
                .setOnCompleteParam (pos)
                .setOnUpdateParam (pos)
                .setOnUpdate ((float val, object originalPos) => {
                var startPos = (Vector3)originalPos;
                // The tile moves only on every _FrameBetweenShake-th frame and keeps its last
                // offset in between.
                if (Time.frameCount % animData._FrameBetweenShake != 0) {
                    return;
                }

                // The offset has a random direction in the XZ plane and a length of _ShakeRadius
                // times val, so halfway through (val 0.5) the tile moves by half the radius.
                var newOffsetCircle = UnityEngine.Random.insideUnitCircle.normalized * animData._ShakeRadius * val;
                transform.position = new Vector3 (startPos.x + newOffsetCircle.x, startPos.y, startPos.z + newOffsetCircle.y);
            })
                .setOnComplete ((object finalPos) => transform.position = (Vector3)finalPos);
        }

        if (SoundManager.IsInstantiated && !GameManager.Instance.GameInfo.CarcGameState.IsLoading) {
            SoundManager.Instance.PlaySound (ESFXs.TilePlaced);
        }
    }

    /// <summary>
    /// Lifts the tile straight to hover height without a tween and tries to start the hover loop.
    /// </summary>
    public void GroundToHover ()
    {
        Vector3 pos = transform.position;
        pos.y = TileManager.Instance._TileDropAnimParam._HoverHeight;
        transform.position = pos;

        PlayHoverAnim ();
    }

    /// <summary>
    /// Takes back the meeple set by PlaceMeeple for the last placed tile, only when both the
    /// last-slot and last-meeple fields are set. The region is found by slot index in m_LastRegion,
    /// so this has to run before that list is cleared.
    /// </summary>
    public static void RemoveLastMeeple (Board aBoard)
    {
        if (aBoard.m_LastMeepleSlotPlaced == null || aBoard.m_LastMeeplePlaced == null) {
            return;
        }

        // GetMeepleSlotIndex searches LastTilePlaced, so the slot must belong to the tile placed
        // last.
        aBoard.m_LastRegion [GetMeepleSlotIndex (aBoard.m_LastMeepleSlotPlaced, aBoard)].RemoveMeepleFromRegion (aBoard.m_LastMeeplePlaced);
        aBoard.m_LastMeepleSlotPlaced = null;
        aBoard.m_LastMeeplePlaced = null;

        GameManager.Instance.Game.RefreshRegionViewer (false);
    }

    /// <summary>
    /// Puts aMeeple on the slot and replaces any meeple placed earlier for the same tile, so at
    /// most one pending meeple exists. The slot's index among LastTilePlaced's slots selects its
    /// region in m_LastRegion.
    /// </summary>
    public static void PlaceMeeple (MeepleSlot aMeepleSlot, MeepleData aMeeple, Board aBoard)
    {
        if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread) {
            Debug.Log ("DEBUG Tile::PlaceMeeple Slot:" + GetMeepleSlotIndex (aMeepleSlot, aBoard) + " X:" + aMeepleSlot.m_AssociatedRegion.x + " Y:" + aMeepleSlot.m_AssociatedRegion.y);
        }
        RemoveLastMeeple (aBoard);
        aBoard.m_LastMeepleSlotPlaced = aMeepleSlot;
        aBoard.m_LastMeeplePlaced = aMeeple;
        aBoard.m_LastRegion [GetMeepleSlotIndex (aMeepleSlot, aBoard)].AddMeepleToRegion (aMeeple);
        aMeeple.MeepleSlot = aMeepleSlot;
        aMeeple.MeepleColor = aMeeple.Owner.PlayerColor;


        if (SoundManager.IsInstantiated && !GameManager.Instance.GameInfo.CarcGameState.IsLoading) {
            if (GameManager.Instance.Game.IsMainThread)//no need to play meeple place sound if base game is in another thread
                SoundManager.Instance.PlaySound (ESFXs.MeeplePlaced);
        }

        GameManager.Instance.Game.RefreshRegionViewer (false);
    }

    /// <summary>
    /// Commits the current placement: records the tile in the board's played and per-feature lists,
    /// hooks region-closed callbacks onto new and merged regions, updates meeple animation, closes
    /// finished regions, queues turn events for the local player, and clears the per-placement
    /// state.
    /// </summary>
    public static void ConfirmTilePlacement (TileData aTileData, Board aBoard, MeepleSlot aMeepleSlotTaken, MeepleData aMeeple, Action<Region> aRegionClosedCallback, bool aForcePlaceTile = false)
    {
        if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread) {
            Debug.Log (Time.frameCount + GameManager.Instance.GetGameID() + " DEBUG Tile::ConfirmTilePlacement " + aTileData.m_Name);
        }
        aBoard.PlayedTiles.Add (aTileData.m_Key);

        //Update tile genre
        if (Tile.HasSectionOfType (ETileSectionType.Abbey, aTileData)) {
            // A tile is added to every list whose feature it contains, so one tile can appear in
            // several lists.
            aBoard.PlacedAbbeyTile.Add (TileManager.Instance.GetTileInstance (aTileData.m_Key));
        }
        if (Tile.HasSectionOfType (ETileSectionType.Garden, aTileData)) {
            aBoard.PlacedGardenTile.Add(TileManager.Instance.GetTileInstance (aTileData.m_Key));
        }
        if (Tile.HasSectionOfType (ETileSectionType.River, aTileData)) {
            aBoard.PlacedRiverTile.Add (TileManager.Instance.GetTileInstance (aTileData.m_Key));
        }
        // Castle tiles include shield and cathedral sections, and road tiles include inns.
        if (Tile.HasSectionOfType (ETileSectionType.Castle, aTileData) || Tile.HasSectionOfType (ETileSectionType.CastleShield, aTileData) || Tile.HasSectionOfType(ETileSectionType.Cathedral, aTileData)) {
            aBoard.PlacedCastleTile.Add (TileManager.Instance.GetTileInstance (aTileData.m_Key));
        }
        if (Tile.HasSectionOfType (ETileSectionType.Road, aTileData) || Tile.HasSectionOfType (ETileSectionType.Inn, aTileData)) {
            aBoard.PlacedRoadTile.Add (TileManager.Instance.GetTileInstance (aTileData.m_Key));
        }

        int nRegionNew = aBoard.m_NewRegion.Count;
        int nRegionMerge = aBoard.m_MergeRegion.Count;
        //Update RegionClose Callback
        for (int i = 0; i < nRegionNew; i++) {
            // Only the new and merged regions of this placement get aRegionClosedCallback.
            aBoard.m_NewRegion [i].OnRegionClosed = aRegionClosedCallback;
        }
        for (int i = 0; i < nRegionMerge; i++) {
            aBoard.m_MergeRegion [i].OnRegionClosed = aRegionClosedCallback;
        }
        //Send RegionShared Event
        if(nRegionMerge > 0 && GameManager.Instance.Game.IsMainThread)
        {
            for(int i = 0; i < nRegionMerge; i++)
            {
                // OnRegionShared is dispatched once for each merged region with more than one
                // owner, and only on the main thread.
                if(aBoard.m_MergeRegion[i].GetRegionOwners().Count > 1)
                {
                    GenericEventManager.Instance.Dispatch(EGlobalEvent.OnRegionShared);
                }
            }
        }
        //Update Meepleslot State
        if (aBoard.IsDeepCopy == false && aBoard.m_LastMeepleSlotPlaced != null && aMeeple != null) {
            // Search for Meeple slots that are now forbidden due to the meeple placed before
            if (LHTutorialManager.Instance != null)
                LHTutorialManager.Instance.CurrentTutorial.CurrentStep.ShowPossibleMeepleSlots ();

            // The meeple animation bookkeeping runs only on the real board and only when a meeple
            // was placed this turn.
            MeepleBounce mb = aMeeple.MeepleObject.gameObject.GetComponent<MeepleBounce> ();
            mb.ResetStartValues ();
            // Reset Horn Call
            GameManager.Instance.Game.GetComponent<MeepleAnimManager> ().ResetBounce ();
            // Remove Meeple from Bounce list
            if (aMeeple.MeepleObject.gameObject != null) {
                GameManager.Instance.Game.GetComponent<MeepleAnimManager> ().SetActiveAnimator (aMeeple.MeepleObject.gameObject.GetComponent<MeepleBounce> (), true);
                // Meeple Add On Board
                GameManager.Instance.Game.GetComponent<MeepleAnimManager> ().AddMeepleOnBoard (aMeeple.MeepleObject.gameObject.GetComponent<MeepleBounce> ());
                // Meeple Add from Bounce list
                GameManager.Instance.Game.GetComponent<MeepleAnimManager> ().AddMeepleToBounceList (aMeeple.MeepleObject.gameObject.GetComponent<MeepleBounce> ());
            }

            GenericEventManager.Instance.Dispatch (EGlobalEvent.OnMeeplePlacedConfirmed);
        }
        //TileClose Region
        aBoard.BoardState.CloseRegions ();

        //STEP4 : Test Meeple => CurrentPlayer Dont send state during simulation
        if (GameManager.Instance.GameInfo.CurrentPlayer != null) {
            // Intermediary steps for nodes that are not the current one
            if (GameManager.Instance.Game.IsMainThread == true && !aTileData.IsEndTile) {
                if(TileManager.Instance.GetTileInstance(aTileData.m_Key) == null){
					Debug.LogError(Time.frameCount + GameManager.Instance.GetGameID() + "Tile::ConfirmTilePlacement Tile instance of " + aTileData.m_Name + " is null");
				}
                ((CarcPlayer)GameManager.Instance.GameInfo.CurrentPlayer).TilePlaced (TileManager.Instance.GetTileInstance(aTileData.m_Key).transform);
            }

            // does not wait for ack
            if (GameManager.Instance.GameInfo.MyTurn) {
                // Turn events are queued only on the local player's turn, in the confirm state or
                // when forced: first the tile, then either the placed meeple or, if there is none,
                // a recorded abbot take-back.
                if (GameManager.Instance.Game.GameFlow.GetGameState()  == GAMEFLOW_STATE.CONFIRMTURN || aForcePlaceTile) {
                    GameManager.Instance.GameInfo.CarcGameState.AddPlaceTileEvent (GameManager.Instance.GameInfo.CurrentPlayer.LocalPlayerID, GameManager.Instance.GameInfo.GetPlayingPlayerLocalId(),  aTileData.Position, aTileData.Rotation, false);
                    if (aBoard.m_LastMeepleSlotPlaced != null) {
                        GameManager.Instance.GameInfo.CarcGameState.AddPlaceMeepleEvent (GameManager.Instance.GameInfo.CurrentPlayer.LocalPlayerID, GameManager.Instance.GameInfo.GetPlayingPlayerLocalId(),  aBoard.m_LastMeepleSlotPlaced.m_AssociatedRegion.x, aBoard.m_LastMeepleSlotPlaced.m_AssociatedRegion.y, aMeeple.MeepleType, false);
                    } else if (aBoard.m_LastMeepleTakenBackTileKey != -1) {
                        GameManager.Instance.GameInfo.CarcGameState.AddTakeBackMeepleEvent (GameManager.Instance.GameInfo.CurrentPlayer.LocalPlayerID, GameManager.Instance.GameInfo.GetPlayingPlayerLocalId(), aBoard.m_LastMeepleTakenBackTileKey, aBoard.m_LastMeepleTakenBackType);
                    }
                }

            }
        }

        // After this clearing, RemoveTile and RemoveLastMeeple find nothing left to undo.
        aBoard.m_MergeRegion.Clear ();
        aBoard.m_NewRegion.Clear ();
        aBoard.m_LastRegion.Clear ();
        aBoard.m_LastMeepleSlotPlaced = null;
        aBoard.m_LastMeepleTakenBackTileKey = -1;
        aBoard.m_LastMeepleTakenBackType = EMeepleType.None;

    }


    /// <summary>
    /// Records the take-back on the board, so ConfirmTilePlacement sends it when no meeple is
    /// placed, then force-closes the region FindRegionWithAbbot finds.
    /// </summary>
    public static void TakeBackAbbot (Board aBoard, TileData aData)
    {
        aBoard.m_LastMeepleTakenBackTileKey = aData.m_Key;
        aBoard.m_LastMeepleTakenBackType = EMeepleType.Abbot;
        Region region = FindRegionWithAbbot (aBoard, aData);

        if (region != null) {
            region.ForceCloseRegion ();
        } else {
            Debug.Log ("Region is null");
        }
        GameManager.Instance.Game.RefreshRegionViewer (false);
    }

    /// <summary>
    /// Looks up regions by the tile and its used slot. A single match is returned as it is; with
    /// several, the first open abbey or garden region whose entry has the same slot and tile key
    /// wins; otherwise the result is null.
    /// </summary>
    public static Region FindRegionWithAbbot (Board aBoard, TileData aData)
    {
        MeepleSlot slot = aData.GetMeepleSlotUsed ();

        List<Region> listRegion = aBoard.BoardState.GetRegionByTile(aData.m_Key, slot);
        if (listRegion.Count == 1) {
            return listRegion [0];
        } else {
            for (int j = 0; j < listRegion.Count; ++j) {
                if (listRegion [j].RegionType == ERegion.Abbey || listRegion [j].RegionType == ERegion.Garden) {
                    for (int i = 0; i < listRegion [j]._TileRegionData.Count; ++i) {
                        if (listRegion [j]._TileRegionData [i].m_MeepleSlot == slot && aData.m_Key == listRegion [j]._TileRegionData [i].m_TileDataKey && listRegion[j].IsRegionClosed() == false) {
                            return listRegion [j];
                        }
                    }
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Finds the slot by exact float comparison of its coordinates; returns null when none matches.
    /// </summary>
    public MeepleSlot GetMeepleSlotByCoords (float aX, float aY)
    {
        for (int i = 0, n = m_TileData.m_MeepleSlot.Length; i < n; ++i) {
            if (m_TileData.m_MeepleSlot [i].m_AssociatedRegion.x != aX || m_TileData.m_MeepleSlot [i].m_AssociatedRegion.y != aY) {
                continue;
            }
            return m_TileData.m_MeepleSlot [i];
        }
        return null;
    }

    /// <summary>
    /// Returns the index of the slot with the same coordinates in LastTilePlaced, which is also the
    /// index into m_LastRegion. Returns -1 with an error when the slot is absent.
    /// </summary>
    public static int GetMeepleSlotIndex (MeepleSlot aMeepleSlot, Board aBoard)
    {
        int n = aBoard.LastTilePlaced.m_MeepleSlot.Length;
        for (int i = 0; i < n; ++i) {
            if (aBoard.LastTilePlaced.m_MeepleSlot [i].m_AssociatedRegion.x != aMeepleSlot.m_AssociatedRegion.x || aBoard.LastTilePlaced.m_MeepleSlot [i].m_AssociatedRegion.y != aMeepleSlot.m_AssociatedRegion.y) {
                continue;
            }
            return i;
        }
        Debug.LogError ("DEBUG Tile::GetMeepleSlotIndex returned value -1 We did not find the meeple slot: TO INVESTIGATE");

        return -1;
    }

    //STEP2 : Move Camera To new Tile
    public static void StartCamMovement (TileData aTileData, Action aCallback)
    {
		// Hides the tile, then moves the camera to it; ActivateTile shows the tile again and runs
		// the callbacks once the camera reports the move done.
		if(aTileData == null)
			Debug.LogError(Time.frameCount + " StartCamMovement aTileData == null");
		if(aCallback == null)
			Debug.LogError(Time.frameCount + " StartCamMovement aCallback == null");
        if (ApplicationManager.useDebugLog) {
            Debug.Log ("DEBUG Tile::StartCamMovement");
            if (aCallback != null)
                Debug.Log ("DEBUG Tile::StartCamMovement has " + aCallback.Method.Name);
            else
                Debug.Log ("DEBUG Tile::StartCamMovement has not Callback");
        }
        // Callbacks accumulate, so several calls made before the camera finishes all run in
        // ActivateTile.
        m_CamMovementDoneCallback += aCallback;
        DeactivateTile (aTileData);
		if(TileManager.Instance.GetTileInstance(aTileData.m_Key) == null){
			Debug.LogError(Time.frameCount + " StartCamMovement TileManager.Instance.GetTileInstance(aTileData.Key) == null");
		}
        // ActivateTile is subscribed for this move and unsubscribes itself when called.
        GameManager.Instance.CamTarget.OnAutoMoveDone += ActivateTile;
        GameManager.Instance.CamTarget.StartAutoMove (TileManager.Instance.GetTileInstance(aTileData.m_Key).transform.position,null);
    }
    //STEP2-Bis : Camera has moved, Active tile
    private static void ActivateTile ()
    {
        if (ApplicationManager.useDebugLog) {
            Debug.Log (Time.frameCount + "DEBUG Tile::ActivateTile");
        }
        // Unsubscribing first keeps later camera moves from calling this handler again.
        GameManager.Instance.CamTarget.OnAutoMoveDone -= ActivateTile;

        GameManager.Instance.Game.RefreshRegionViewer (false);

		if(m_CurrentTileData == null)
			Debug.LogError(Time.frameCount + " ActivateTile m_CurrentTileData == null");

        // A null m_CurrentTileData is logged and skipped; the callbacks still run.
        if (m_CurrentTileData != null) {
            Tile tileToActivate = TileManager.Instance.GetTileInstance(m_CurrentTileData.m_Key);
            // In online games an end tile unblocks the event queue held for the river.
            if (GameManager.Instance.GameInfo.IsOnline && tileToActivate.m_TileData.IsEndTile == true) {
                if (ApplicationManager.useDebugLog) {
                    Debug.Log ("ONLINE Tile::ActivateTile unlock queue");
                }
                GameManager.Instance.GameInfo.GameState.m_IsEventQueueBlockedForRiver = false;
            }
            tileToActivate.gameObject.SetActive (true);

            // Clearing frees the slot for the next DeactivateTile.
            m_CurrentTileData = null;
        }

        if (ApplicationManager.useDebugLog) {
            Debug.Log ("ONLINE Tile::ActivateTile call callback");
        }


		if(m_CamMovementDoneCallback == null)
			Debug.LogError(Time.frameCount + " ActivateTile m_CamMovementDoneCallback == null");
        // All gathered callbacks run together and the event is then cleared, so each one runs
        // once.
        m_CamMovementDoneCallback.SafeInvoke ();
        m_CamMovementDoneCallback = null;
    }

    /// <summary>
    /// Remembers aTileData as the tile ActivateTile will show and hides its scene instance.
    /// </summary>
    private static void DeactivateTile (TileData aTileData)
    {
		if(aTileData == null)
			Debug.LogError(Time.frameCount + " DeactivateTile aTileData == null");
        m_CurrentTileData = aTileData;
		if(TileManager.Instance.GetTileInstance(aTileData.m_Key) == null){
			Debug.LogError(Time.frameCount + " DeactivateTile TileManager.Instance.GetTileInstance(aTileData.Key) == null");
		}
        TileManager.Instance.GetTileInstance(aTileData.m_Key).gameObject.SetActive (false);
    }


    /// <summary>
    /// Appends to aResult the up to four orthogonal neighbours of aSection. Inside the grid they
    /// come from the same tile; past the border the matching section on the adjacent board tile is
    /// used, with rotation handled on both sides. A border crossing also records a closed edge when
    /// a tile is there, or an open edge with the empty board position when there is none.
    /// </summary>
    public static void GetAdjacentSections (ref List<TileSection> aResult, TileData aTileData, Board aBoard, TileSection aSection, List<EdgeData> aOpenEdge = null, List<EdgeData> aCloseEdge = null)
    {
        Vector2 sectionLocalPosition = GetPos (aTileData, aSection);
        Vector2 adjacantLocalPosition;
        adjacantLocalPosition = new Vector2 ();
        TileSection adjacantSection = null;
        bool isAdjacantTended = false;
        for (int i = -1; i <= 1; ++i) {
            for (int j = -1; j <= 1; ++j) {
                // Skips the centre and the diagonals, leaving offsets (-1,0), (1,0), (0,-1) and
                // (0,1).
                if (Mathf.Abs (i) == Mathf.Abs (j)) {
                    continue;
                }
                adjacantSection = null;
                adjacantLocalPosition.x = sectionLocalPosition.x + i;
                adjacantLocalPosition.y = sectionLocalPosition.y + j;

                isAdjacantTended = false;
                // Clamping brings an outside position back to the section's own border cell, whose
                // side after rotation names the board neighbour to look at.
                if (adjacantLocalPosition.x < 0 || adjacantLocalPosition.x >= GameRule.GridSizeX || adjacantLocalPosition.y < 0 || adjacantLocalPosition.y >= GameRule.GridSizeY) {
                    isAdjacantTended = true;
                    adjacantLocalPosition.x = Mathf.Clamp (adjacantLocalPosition.x, 0, GameRule.GridSizeX - 1);
                    adjacantLocalPosition.y = Mathf.Clamp (adjacantLocalPosition.y, 0, GameRule.GridSizeY - 1);
                }
                if (isAdjacantTended) {
                    // Corner cells have no neighbour across the tile edge.
                    if (IsPosInCorner (sectionLocalPosition)) {
                        continue;
                    }
                    // The position is turned into world orientation before GetSide, so the side is
                    // a board direction rather than a tile-local one.
                    adjacantLocalPosition = RotateToWorldPos (aTileData, adjacantLocalPosition);
                    ETileEdge adjacantSide = GetSide (adjacantLocalPosition);
                    // The neighbour's cell lies on its opposite edge: leaving by the left enters
                    // at column GridSizeX - 1, and leaving by the top enters at row GridSizeY - 1.
                    if (adjacantSide == ETileEdge.Left) {
                        adjacantLocalPosition.x = GameRule.GridSizeX - 1;
                    } else if (adjacantSide == ETileEdge.Right) {
                        adjacantLocalPosition.x = 0;
                    } else if (adjacantSide == ETileEdge.Top) {
                        adjacantLocalPosition.y = GameRule.GridSizeY - 1;
                    } else if (adjacantSide == ETileEdge.Bottom) {
                        adjacantLocalPosition.y = 0;
                    }
                    // GetAdjacentTile gives the tile, if any, next to this one on that board side.
                    TileData adjacantTileData = aBoard.GetAdjacentTile (aTileData.Position, adjacantSide);
                    if (adjacantTileData != null) {
                        // The world position is turned back into the neighbour tile's own frame
                        // before its section is read.
                        Vector2 tmpPos = RotateToLocalPos (adjacantTileData, adjacantLocalPosition);
                        ETileEdge oppositeAdjacantSide = GetSide (tmpPos);

                        adjacantSection = GetSection (adjacantTileData, tmpPos);
                        // A closed edge records the side seen from the neighbour, this section,
                        // the neighbour's key, this tile's position and the board side.
                        if (aCloseEdge != null) {
                            if (!EdgeData.ContainsSide (aCloseEdge, adjacantSide)) {
                                EdgeData closeEdge = EdgeData.Create (oppositeAdjacantSide, aSection, adjacantTileData.m_Key, aTileData.Position, adjacantSide);
                                aCloseEdge.Add (closeEdge);
                            }
                        }

                    } else if (aOpenEdge != null) {
                        // An open edge records the board side, this section, this tile's key and
                        // the empty board position next to it.
                        if (!EdgeData.ContainsEdge (aOpenEdge, adjacantSide)) {
                            BoardPosition posInBoard = GetAdjacentPositionOnSide (aTileData.Position, adjacantSide);
                            EdgeData openEdge = EdgeData.Create (adjacantSide, aSection, aTileData.m_Key, posInBoard);
                            aOpenEdge.Add (openEdge);
                        }
                    }
                } else {
                    // Inside the grid the neighbour is a section of the same tile.
                    adjacantSection = GetSection (aTileData, adjacantLocalPosition);
                }

                if (adjacantSection != null) {
                    aResult.Add (adjacantSection);
                }
            }
        }
    }

    /// <summary>
    /// Gives the board position one step from aPosition: Top raises y, Bottom lowers it, Right
    /// raises x and Left lowers it; any other side gives an unchanged copy. A null input reports a
    /// match error and returns null.
    /// </summary>
    public static BoardPosition GetAdjacentPositionOnSide (BoardPosition aPosition, ETileEdge aSide)
    {
        if (aPosition == null) {            
            GameManager.Instance.ProcessErrorDuringMatch();
            return null;
        }
        BoardPosition result = new BoardPosition (aPosition.x,aPosition.y);
        if (result == null) {
            GameManager.Instance.ProcessErrorDuringMatch();
            return null;
        }
        switch (aSide) {
        case ETileEdge.Top:
            result.y++;
            break;
        case ETileEdge.Bottom:
            result.y--;
            break;
        case ETileEdge.Right:
            result.x++;
            break;
        case ETileEdge.Left:
            result.x--;
            break;
        }

        return result;
    }

    /// <summary>
    /// Pairs Top with Bottom and Left with Right; any other value gives None.
    /// </summary>
    private static ETileEdge GetOppositeEdge (ETileEdge aSide)
    {
        if (aSide == ETileEdge.Top) {
            return ETileEdge.Bottom;
        } else if (aSide == ETileEdge.Bottom) {
            return ETileEdge.Top;
        } else if (aSide == ETileEdge.Right) {
            return ETileEdge.Left;
        } else if (aSide == ETileEdge.Left) {
            return ETileEdge.Right;
        }
        return ETileEdge.None;
    }

    /// <summary>
    /// Classifies a grid position by the edge it lies on, testing Left, Right, Top and Bottom in
    /// that order, so a corner such as (0,0) reports Left; interior cells give None.
    /// </summary>
    private static ETileEdge GetSide (Vector2 aPosition)
    {
        if (aPosition.x <= 0) {
            return ETileEdge.Left;
        }
        if (aPosition.x >= GameRule.GridSizeX - 1) {
            return ETileEdge.Right;
        }
        if (aPosition.y <= 0) {
            return ETileEdge.Top;
        }
        if (aPosition.y >= GameRule.GridSizeY - 1) {
            return ETileEdge.Bottom;
        }
        return ETileEdge.None;
    }

    /// <summary>
    /// Moves slots whose section has the aFirstTileSecton bit to the front by swapping. The moved
    /// slots keep their order but the others may not: Field, Castle, Road, Castle with Castle first
    /// becomes Castle, Castle, Road, Field.
    /// </summary>
    private static void OrderMeepleSlot (TileData aTileData, ETileSectionType aFirstTileSecton)
    {
        int orderedMeepleSlot = 0;
        for (int i = 0, n = aTileData.m_MeepleSlot.Length; i < n; ++i) {
            Vector2 meepleSlotPosition = aTileData.m_MeepleSlot [i].m_AssociatedRegion;
            TileSection meepleSlotSection = (GetSection (aTileData, meepleSlotPosition));
            if (!MaskFlag.HasFlag (meepleSlotSection.m_TileSectionType, (int)aFirstTileSecton)) {
                continue;
            }
            MeepleSlot tmp = aTileData.m_MeepleSlot [orderedMeepleSlot];
            aTileData.m_MeepleSlot [orderedMeepleSlot] = aTileData.m_MeepleSlot [i];
            aTileData.m_MeepleSlot [i] = tmp;
            orderedMeepleSlot++;
        }
    }

    /// <summary>
    /// Same swap pass over the regions, moving those of type aFirstRegion to the front.
    /// </summary>
    private static void OrderRegionsBySection (List<Region> aRegions, ERegion aFirstRegion)
    {
        int orderedRegions = 0;
        for (int j = 0; j < aRegions.Count; ++j) {
            if (aRegions [j].RegionType != aFirstRegion) {
                continue;
            }
            Region tmp = aRegions [orderedRegions];
            aRegions [orderedRegions] = aRegions [j];
            aRegions [j] = tmp;
            orderedRegions++;
        }
    }

    /// <summary>
    /// Depth-first search from aFirstSection over cells of the same type and owner, collecting the
    /// grid corners it reaches. The corner test comes before the type test, so a corner cell next
    /// to the region is listed even when it is of another type, although the search does not spread
    /// from it.
    /// </summary>
    public void GetTileRegionAdjacentCorner (TileSection aFirstSection, out List<TileSection> aCorners)
    {
        aCorners = new List<TileSection> ();
        Stack<Vector2> stack = new Stack<Vector2>();
        stack.Push (GetPos (m_TileData, aFirstSection));
        bool[,] isVisited = new bool[GameRule.GridSizeX,GameRule.GridSizeY];
        while (stack.Count > 0) {
            Vector2 curPos = stack.Pop ();
            if (curPos.x == (GameRule.GridSizeX - 1) || curPos.x == 0) {
                if (curPos.y == (GameRule.GridSizeY - 1) || curPos.y == 0) {
                    aCorners.Add (m_TileData.m_TileGrid [(int)curPos.y].m_TileLine [(int)curPos.x]);
                }
            }
            if ((aFirstSection.m_TileSectionType & m_TileData.m_TileGrid [(int)curPos.y].m_TileLine [(int)curPos.x].m_TileSectionType) == 0) {
                continue;
            }
            if (aFirstSection.Owner != m_TileData.m_TileGrid [(int)curPos.y].m_TileLine [(int)curPos.x].Owner) {
                continue;
            }
            // Neighbours are pushed only after the current cell passes both tests.
            AddPosToStack ((int)curPos.x, (int)curPos.y + 1, ref stack, ref isVisited);
            AddPosToStack ((int)curPos.x - 1, (int)curPos.y, ref stack, ref isVisited);
            AddPosToStack ((int)curPos.x + 1, (int)curPos.y, ref stack, ref isVisited);
            AddPosToStack ((int)curPos.x, (int)curPos.y - 1, ref stack, ref isVisited);
        }
    }

    /// <summary>
    /// Pushes a cell only if it lies on the grid and has not been pushed before; marking on push
    /// keeps a cell from entering the stack twice.
    /// </summary>
    private void AddPosToStack (int aXPos, int aYPos, ref Stack<Vector2> aStack, ref bool[,] aIsVisited)
    {
        if (aXPos >= GameRule.GridSizeX || aYPos >= GameRule.GridSizeY) {
            return;
        }
        if (aXPos < 0 || aYPos < 0) {
            return;
        }
        if (aIsVisited [aXPos, aYPos]) {
            return;
        }
        aIsVisited [aXPos, aYPos] = true;
        aStack.Push (new Vector2 (aXPos, aYPos));

    }

    /// <summary>
    /// Places a tower at aCorner if it is a grid corner and at least one of its in-grid neighbours,
    /// diagonals included, lacks the castle bit. The board-wide point from ToGridCornerPos goes
    /// into m_towers, so tiles sharing a corner spawn one tower between them.
    /// </summary>
    public void TrySpawnTower (TileSection aCorner)
    {
        Vector2 tmp = GetPos (m_TileData, aCorner);
        if (tmp.x != 0 && tmp.x != (GameRule.GridSizeX - 1)) {
            return;
        }
        if (tmp.y != 0 && tmp.y != (GameRule.GridSizeY - 1)) {
            return;
        }

        // The first neighbour without the castle bit triggers the spawn attempt, and the method
        // returns after it whether or not a tower was spawned.
        for (int i = -1; i <= 1; ++i) {
            for (int j = -1; j <= 1; ++j) {
                if (i == 0 && j == 0) {
                    continue;
                }
                int xPos = (int)tmp.x + i;
                int yPos = (int)tmp.y + j;
                if (xPos < 0 || xPos >= GameRule.GridSizeX) {
                    continue;
                }
                if (yPos < 0 || yPos >= GameRule.GridSizeY) {
                    continue;
                }
                if (!MaskFlag.HasFlag (m_TileData.m_TileGrid [yPos].m_TileLine [xPos].m_TileSectionType, (int)ETileSectionType.Castle)) {
                    Vector2 towerPos = ToGridCornerPos (tmp);
                    // When Add reports the point as already present, the method stops without
                    // spawning.
                    if (!GameManager.Instance.Game.Board.m_towers.Add (towerPos)) {
                        return;
                    }
                    GameObject objInstance;
                    objInstance = GameManager.Instance.PoolCreatorGame.GetObject (EPooledObject.ECastleTower);
                    objInstance.transform.localScale = Vector3.one * TileManager.Instance._TileDropAnimParam._CornerTowerScale;
                    // Local offset toward the corner: column 0 gives -0.5 and a last column of 2
                    // or more gives 0.5; z is negated, so row 0 gives +0.5.
                    float spriteOrientationX = (Mathf.Min (2.0f, tmp.x) - 1.0f) * 0.5f;
                    float spriteOrientationZ = -(Mathf.Min (2.0f, tmp.y) - 1.0f) * 0.5f;
                    objInstance.transform.SetParent (transform);
                    objInstance.transform.localPosition = new Vector3 (spriteOrientationX, TileManager.Instance._TileDropAnimParam._CornerTowerHeight, spriteOrientationZ);
                    Animation a = objInstance.GetComponentInChildren<Animation> ();
                    a.Play ("a_cityrise");
                    if (!IglooSaveGameManager.Instance.DataSettings.m_FullInGameAnim) {
                        a ["a_cityrise"].time = a ["a_cityrise"].length;
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Converts a corner cell of this tile to a board grid point that the up to four tiles meeting
    /// at that corner share.
    /// </summary>
    private Vector2 ToGridCornerPos (Vector2 cornerPos)
    {
        // Corner indices become -0.5 or 0.5, centring the corner on the tile.
        cornerPos.x = Mathf.Min (1f, cornerPos.x) - 0.5f;
        cornerPos.y = Mathf.Min (1f, cornerPos.y) - 0.5f;
        // Rotates by 90 degrees for each step of the rotation value.
        float angle = (Mathf.PI / 2.0f) * (int)m_TileData.Rotation;
        float cosa = Mathf.Cos (angle);
        float sina = Mathf.Sin (angle);
        float nx = cornerPos.x * cosa - cornerPos.y * sina;
        float ny = cornerPos.x * sina + cornerPos.y * cosa;
        // Adding 0.5 and rounding maps -0.5 to 0 and 0.5 to 1, and y is flipped after. With
        // rotation 0 and the tile at (x, y), corner (0,0) gives board point (x, y+1) and the
        // opposite corner gives (x+1, y).
        nx = Mathf.RoundToInt (nx + 0.5f);
        ny = Mathf.RoundToInt (ny + 0.5f);
        ny = 1 - ny;
        int xPos = (m_TileData.Position.x) + (int)nx;
        int yPos = (m_TileData.Position.y) + (int)ny;
        return new Vector2 (xPos, yPos);

    }


    /// <summary>
    /// True when any scanned cell's section type has the aType bit.
    /// </summary>
    public static bool HasSectionOfType (ETileSectionType aType, TileData aTileData)
    {
        TileLine[] tileGrid = aTileData.m_TileGrid;
        for (int i = 0; i < GameRule.GridSizeX; ++i) {
            for (int j = 0; j < GameRule.GridSizeX; ++j) {
                if (MaskFlag.HasFlag (tileGrid [i].m_TileLine [j].m_TileSectionType, (int)aType)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the region ids of the aType slots on all tiles around aTileData, one per matching
    /// slot; the ids are not checked, so callers look each one up and handle a missing region.
    /// </summary>
    private static List<int> GetAdjacent8Tiles (TileData aTileData, Board aBoard, EMeepleSlotType aType)
    {
        List<TileData> allAdjacentTile = Board.GetAllAdjacentTiles (aBoard, aTileData.Position);

        List<int> adjacantRegionGuid = new List<int> ();
        for (int i = 0; i < allAdjacentTile.Count; ++i) {
            for (int j = 0; j < allAdjacentTile [i].m_MeepleSlot.Length; ++j) {
                if (allAdjacentTile [i].m_MeepleSlot [j].MeepleSlotType == aType) {
                    Vector2 meepleSlotPosition = allAdjacentTile [i].m_MeepleSlot [j].m_AssociatedRegion;
                    TileSection meepleSlotSection = (GetSection (allAdjacentTile [i], meepleSlotPosition));
                    adjacantRegionGuid.Add(meepleSlotSection.RegionId);
                }
            }
        }

        return adjacantRegionGuid;
    }

    /// <summary>
    /// Writes aRegionGuid to every section of aFirstSection's feature on this tile; sections on
    /// other tiles have a different owner and stop the fill. Callers clear aVisited first.
    /// </summary>
    private static void SetRegionGuid (TileData aTileData, Board aBoard, TileSection aFirstSection, TileSection aCurSection, int aRegionGuid, ref List<TileSection> aVisited)
    {
        if (aVisited.Contains (aCurSection)) {
            return;
        }
        // The type test comes before the owner test, and neither marks the section visited.
        if ((aCurSection.m_TileSectionType & aFirstSection.m_TileSectionType) == 0) {
            return;
        }

        if (aCurSection.Owner != aFirstSection.Owner) {
            return;
        }

        // The id is written before recursing, and the visited list stops cycles through the
        // four-way neighbours.
        aCurSection.RegionId = aRegionGuid;
        aVisited.Add (aCurSection);

        List<TileSection> adjacantSection = FastPoolUtil.GetListTileSection();
        GetAdjacentSections (ref adjacantSection, aTileData, aBoard, aCurSection, null, null);
        for (int i = 0; i < adjacantSection.Count; ++i) {
            SetRegionGuid (aTileData, aBoard, aFirstSection, adjacantSection [i], aRegionGuid, ref aVisited);
        }
        FastPoolUtil.Put (adjacantSection);
    }

    /// <summary>
    /// The row index is y and the column index is x; positions are truncated to int.
    /// </summary>
    public static TileSection GetSection (TileData aTileData, Vector2 aPos)
    {
        return aTileData.m_TileGrid [(int)aPos.y].m_TileLine [(int)aPos.x];
    }

    /// <summary>
    /// Finds the section's cell by reference and returns (column, row); an unknown section is
    /// logged and gives (0,0).
    /// </summary>
    private static Vector2 GetPos (TileData aTileData, TileSection aSection)
    {
        for (int i = 0; i < aTileData.m_TileGrid.Length; ++i) {
            for (int j = 0; j < aTileData.m_TileGrid [i].m_TileLine.Length; ++j) {
                if (aSection != aTileData.m_TileGrid [i].m_TileLine [j]) {
                    continue;
                }
                return new Vector2 (j, i);
            }
        }
        Debug.LogError ("Tile Section Not Found");
        return Vector2.zero;
    }

    /// <summary>
    /// Left and Right are shifted two enum steps before rotating; other rotations are passed on
    /// unchanged.
    /// </summary>
    private static Vector2 RotateToLocalPos (TileData aTileData, Vector2 aPos)
    {
        ETileEdge direction = aTileData.Rotation;
        if (direction == ETileEdge.Left || direction == ETileEdge.Right) {
            direction = (ETileEdge)(((int)direction + 2) % 4);
        }
        return RotatePos (aPos, direction);
    }

    /// <summary>
    /// Applies the tile's rotation to a grid position.
    /// </summary>
    private static Vector2 RotateToWorldPos (TileData aTileData, Vector2 aPos)
    {

        return RotatePos (aPos, aTileData.Rotation);
    }

    /// <summary>
    /// Rotates a grid position in a square grid of side N, N being GridSizeX. Left maps (x, y) to
    /// (N-1-y, x), Right to (y, N-1-x) and Bottom to (N-1-x, N-1-y); any other value leaves it
    /// unchanged. With N = 3, Left turns (0,1) into (1,0).
    /// </summary>
    private static Vector2 RotatePos (Vector2 aPos, ETileEdge aDir)
    {
        switch (aDir) {
        case ETileEdge.Left:
            {
                float y = aPos.y;
                aPos.y = aPos.x;
                aPos.x = GameRule.GridSizeX - 1 - y;
                break;
            }
        case ETileEdge.Right:
            {
                float x = aPos.x;
                aPos.x = aPos.y;
                aPos.y = GameRule.GridSizeX - 1 - x;
                break;
            }
        case ETileEdge.Bottom:
            {
                aPos.x = GameRule.GridSizeX - 1 - aPos.x;
                aPos.y = GameRule.GridSizeX - 1 - aPos.y;
                break;
            }
        }
        return aPos;
    }

    /// <summary>
    /// True for the four cells (0,0), (0,N-1), (N-1,0) and (N-1,N-1), using GridSizeX for both
    /// axes.
    /// </summary>
    private static bool IsPosInCorner (Vector2 aPos)
    {
        int maxIndex = GameRule.GridSizeX - 1;
        int x = (int)aPos.x;
        int y = (int)aPos.y;
        return (x == maxIndex && y == maxIndex) || (x == 0 && y == maxIndex) || (x == maxIndex && y == 0) || (x == 0 && y == 0);
    }

    /// <summary>
    /// Region-closed handler that runs once per region, because it unhooks itself first. Regions
    /// merged into a parent and field regions stop there. Otherwise each meeple is counted and
    /// either returned to its owner at once while loading or queued for the close animation, and
    /// castle and road regions then run their own close step.
    /// </summary>
    public static void OnRegionClose (Region aRegion)
    {
        if (ApplicationManager.useDebugLog) {
            Debug.Log ("ROBIN_MEEPLE_BUG Tile::OnRegionClose RegionID: " + aRegion.GUID);
        }
        if (ApplicationManager.useDebugLog) {
            if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread) {
                Debug.Log ("DEBUG Tile::OnRegionClose " + aRegion.GUID);
            }
        }
        aRegion.OnRegionClosed = null;
        //TEST if region has a merge region, wait it to be close
        if (aRegion is MergeableRegion && ((MergeableRegion)aRegion).ParentRegion != null) {
            return;
        }
        // Field regions are not closed here.
        if (aRegion.RegionType == ERegion.Field) {
            return;
        }

        for (int i = 0, n = aRegion._Meeples.Count; i < n; ++i) {
            if (ApplicationManager.useDebugLog && GameManager.Instance.Game.IsMainThread) {
                Debug.Log ("DEBUG Tile::OnRegionClose guid:" + aRegion.GUID + " -meeple:" + i);
            }
            MeepleData meeple = aRegion._Meeples [i];
            GameManager.Instance.Game.m_NbRegionClose_Temps++;
            // During loading no animation plays: the meeple goes straight back to its owner and
            // its object back to the pool.
            if (GameManager.Instance.GameInfo.CarcGameState.IsLoading) {
                meeple.Owner.ReturnMeepleToPlayer (meeple);
                GameManager.Instance.PoolCreatorGame.ReturnObject (meeple.MeepleObject.gameObject);
            } else {
                GameManager.Instance.Game.AddRegionToAnimClose (meeple, aRegion);
            }
        }

        if (aRegion is CastleRegion) {
            ((CastleRegion)aRegion).CloseCastleRegion ();
        }
        if (aRegion is RoadRegion) {
            ((RoadRegion)aRegion).CloseRoadRegion ();
        }
    }

    /// <summary>
    /// Runs HideAndShowLastTileFX as a coroutine on this tile.
    /// </summary>
    public void StartHideAndShowFX ()
    {
        StartCoroutine (HideAndShowLastTileFX ());
    }

    /// <summary>
    /// Hides every player's last-played marker for 2 seconds and then shows them again; players
    /// without a marker are skipped.
    /// </summary>
    private IEnumerator HideAndShowLastTileFX ()
    {
        foreach (CarcPlayer player in GameManager.Instance.GameInfo.PlayersBySlotIndex.Values) {
            if(player.m_LastPlayedFX != null)  player.m_LastPlayedFX.SetActive (false);
        }

        yield return new WaitForSeconds (2.0f);
        foreach (CarcPlayer player in GameManager.Instance.GameInfo.PlayersBySlotIndex.Values) {
            if (player.m_LastPlayedFX != null) player.m_LastPlayedFX.SetActive (true);
        }
    }

    /// <summary>
    /// Shows a glow on this tile after scoring, only on the main thread and with at least one
    /// owner. A single owner tints it with that player's colour and shared scores use white; it
    /// sits higher in bird view and returns to the pool after 2 seconds.
    /// </summary>
    public void ShowScoreFeedback (List<CarcPlayer> m_Owners)
    {
        if (GameManager.Instance.Game.IsMainThread && m_Owners.Count > 0) {

            StartHideAndShowFX ();

            GameObject fx = GameManager.Instance.PoolCreatorGame.GetObject (EPooledObject.ETileGlow);
            Color ownerColor = Color.white;
            if (m_Owners.Count == 1) {
                ownerColor = m_Owners [0].PlayerColor;
            }

            fx.transform.SetParent (transform);
            fx.GetComponent<MeshRenderer> ().material.SetColor ("_TintColor", ownerColor);
            if (GameManager.Instance.CamTarget.IsBirdView) {
                fx.transform.localPosition = Vector3.up * 0.5f;
            } else {
                fx.transform.localPosition = Vector3.up * 0.1f;
            }
            fx.transform.localRotation = Quaternion.Euler (new Vector3 (-90, 0, -90));
            fx.GetComponent<AutoReturnToPool> ().Init (2.0f);
        }
    }

    public void SpawPointFX ()
    {
    }
}
