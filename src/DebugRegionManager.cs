/*
 * Draws debug overlays of the board's regions in debug builds: every 30th frame it recycles its
 * line objects and, for each field region, draws lines from field tiles to the field's root region
 * and from castles owned by a field tree to that tree's root field. Line objects come from
 * m_PoolLine, are parented under m_ParentsLines and are named from the shared m_NameLine builder
 * and the m_IndexLine counter, which ClearParentLine resets each refresh. Separate Draw and Clean
 * coroutine pairs place text labels showing region GUIDs, with one parent transform per region
 * kind, and each draw clears that parent before adding labels. All board data is read through
 * GameManager's Game.Board.BoardState.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

public class DebugRegionManager : MonoSingleton<DebugRegionManager>
{
	/// <summary>
	/// Kind of debug line; its name is written into each line object's name together with
	/// m_IndexLine.
	/// </summary>
	public enum ETypeDebugLine
	{
		CastleToField,
		FieldToParentField
	}

	[SerializeField]
	private Transform m_ParentsLines;

	/// <summary>
	/// Line objects reused across refreshes: ClearParentLine puts every child of m_ParentsLines
	/// back with Put, and the draw methods take objects out with Get.
	/// </summary>
	public FastPool<GameObject> m_PoolLine = new FastPool<GameObject>();

	/// <summary>
	/// Shared builder for line names; each use clears it completely first, so the initial "Line_"
	/// text is dropped and names read like "FieldToParentField_3".
	/// </summary>
	private StringBuilder m_NameLine = new StringBuilder("Line_");

	[SerializeField]
	private Transform m_ParentCastleGuids;

	[SerializeField]
	private Transform m_ParentFieldGuids;

	[SerializeField]
	private Transform m_ParentRoadGuids;

	[SerializeField]
	private Transform m_ParentAbbeyGuids;

	[SerializeField]
	private Transform m_ParentGardenGuids;

	[SerializeField]
	private Material m_MaterialLine;

	[SerializeField]
	private Material m_MaterialText;

	/// <summary>
	/// World height given to both ends of field-to-field lines and to every GUID label;
	/// castle-to-field lines keep the meeple slots' own heights.
	/// </summary>
	[SerializeField]
	private float m_YOffSetLine;

	[SerializeField]
	private float m_WidthLine;

	[SerializeField]
	private float m_GuidSize;

	/// <summary>
	/// Colour written to lines emptied by ClearParentLine.
	/// </summary>
	[SerializeField]
	[Header("Colors of lines")]
	private Color m_None;

	/// <summary>
	/// Used when the castle region reports IsRegionClosed; m_CastleOpenToField is used otherwise.
	/// </summary>
	[SerializeField]
	private Color m_CastleCloseToField;

	[SerializeField]
	private Color m_CastleOpenToField;

	[SerializeField]
	private Color m_FieldToParentField;

	[Header("Colors of Guids")]
	[SerializeField]
	private Color m_ColorFieldGuids;

	[SerializeField]
	private Color m_ColorCastleGuids;

	[SerializeField]
	private Color m_ColorRoadGuids;

	[SerializeField]
	private Color m_ColorAbbeyGuids;

	[SerializeField]
	private Color m_ColorGardenGuids;

	/// <summary>
	/// Toggles for the two line kinds, read by DrawLine_Field; both are forced off in non-debug
	/// builds.
	/// </summary>
	[SerializeField]
	[Header("Active lines")]
	private bool m_ActiveCastleToField;

	[SerializeField]
	private bool m_ActiveFieldToParentField;

	/// <summary>
	/// Running count of lines drawn since the last ClearParentLine, used to number line names.
	/// </summary>
	private int m_IndexLine;

	/// <summary>
	/// Set by Cheat_StepByStep and forced off outside debug builds once the startup wait ends.
	/// </summary>
	public bool m_Cheat_StepByStep;

	protected override void Init()
	{
		// Runs the readiness wait as a coroutine, so the debug-build check below happens only
		// after the base wait has finished.
		StartCoroutine(WaitAllManagerIsReady());
	}

	protected override IEnumerator WaitAllManagerIsReady()
	{
		yield return base.WaitAllManagerIsReady();
		// Outside debug builds the line toggles and the step flag are reset; Update also returns
		// early there.
		if (!Debug.isDebugBuild)
		{
			m_ActiveCastleToField = false;
			m_ActiveFieldToParentField = false;
			m_Cheat_StepByStep = false;
		}
	}

	protected override void OnDestroy()
	{
		// Lines are queued for removal before the base singleton teardown runs.
		ResetImmediate();
		base.OnDestroy();
	}

	/// <summary>
	/// Starts three independent coroutines that clear lines, castle labels and field labels at the
	/// same time; road, abbey and garden labels are left in place.
	/// </summary>
	public void Reset()
	{
		StartCoroutine(Internal_ResetLines());
		StartCoroutine(Internal_CleanCastleGuids());
		StartCoroutine(Internal_CleanFieldGuids());
	}

	private IEnumerator Internal_ResetLines()
	{
		// Removes one child per pass and waits until childCount drops below the remembered value
		// before the next; DestroyImmediate detaches the child at once, so the inner wait only
		// yields when the count has not changed yet.
		int previusChildCount = m_ParentsLines.childCount;
		while (m_ParentsLines.childCount > 0)
		{
			Object.DestroyImmediate(m_ParentsLines.GetChild(0).gameObject);
			while (m_ParentsLines.childCount == previusChildCount)
			{
				yield return null;
			}
			previusChildCount = m_ParentsLines.childCount;
		}
	}

	private void ResetImmediate()
	{
		// Queues every line child for destruction in one pass; Object.Destroy takes effect at the
		// end of the frame, so the child indices stay valid during the loop.
		int childCount = m_ParentsLines.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Object.Destroy(m_ParentsLines.GetChild(i).gameObject);
		}
	}

	public void SetActiveLines_CastleToField(bool aLineIsActive)
	{
		m_ActiveCastleToField = aLineIsActive;
	}

	public void SetActiveLines_FieldToParentField(bool aLineIsActive)
	{
		m_ActiveFieldToParentField = aLineIsActive;
	}

	/// <summary>
	/// Asks each FieldRegion on the board to log its own stats; other region kinds are skipped.
	/// </summary>
	public void LogFieldRegionStats()
	{
		foreach (Region allRegion in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (allRegion is FieldRegion)
			{
				((FieldRegion)allRegion).LogRegionsStats();
			}
		}
	}

	private void Update()
	{
		// Each guard stops the refresh until a game with a board state exists and has started.
		if (!Debug.isDebugBuild)
		{
			return;
		}
		if (MonoSingleton<GameManager>.Instance.Game == null)
		{
			return;
		}
		if (MonoSingleton<GameManager>.Instance.Game.Board == null)
		{
			return;
		}
		if (MonoSingleton<GameManager>.Instance.Game.Board.BoardState == null)
		{
			return;
		}
		if (!MonoSingleton<GameManager>.Instance.Game.GameStarted)
		{
			return;
		}
		// Redraws only when the frame count is a multiple of 30, e.g. frames 30, 60 and 90, so
		// lines are rebuilt every 30 frames rather than every frame.
		if (Time.frameCount % 30 != 0)
		{
			return;
		}
		// All previous lines go back to the pool before any new line is drawn, which also restarts
		// m_IndexLine at zero.
		ClearParentLine();
		int num = 0;
		foreach (Region allRegion in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (allRegion is FieldRegion)
			{
				DrawLine_Field((FieldRegion)allRegion, num);
				num++;
			}
		}
	}

	/// <summary>
	/// Empties each line child by collapsing both points to the origin and colouring it m_None,
	/// then hands its GameObject to m_PoolLine with Put; the objects stay parented under
	/// m_ParentsLines and are reused by later Get calls.
	/// </summary>
	private void ClearParentLine()
	{
		int childCount = m_ParentsLines.childCount;
		LineRenderer lineRenderer = null;
		Transform transform = null;
		for (int i = 0; i < childCount; i++)
		{
			transform = null;
			lineRenderer = null;
			transform = m_ParentsLines.GetChild(i);
			if (transform != null)
			{
				lineRenderer = transform.GetComponent<LineRenderer>();
				if (lineRenderer != null)
				{
					lineRenderer.SetPosition(1, Vector3.zero);
					lineRenderer.SetPosition(0, Vector3.zero);
					lineRenderer.startColor = m_None;
					lineRenderer.endColor = m_None;
				}
				m_PoolLine.Put(transform.gameObject);
			}
		}
		m_IndexLine = 0;
	}

	/// <summary>
	/// Finds the root of the field's parent chain, then draws whichever line kinds are switched on
	/// for this field.
	/// </summary>
	private void DrawLine_Field(FieldRegion aFieldRegion, int aIndexGuidRegion)
	{
		FieldRegion fieldRegion = null;
		if (aFieldRegion.ParentRegion != null)
		{
			// A field whose parent points back to it forms a two-region loop; this is logged and
			// the root stays null.
			if (aFieldRegion.ParentRegion.ParentRegion == aFieldRegion)
			{
				Debug.LogError("DebugRegionManager::Update inceste entre les regions " + aFieldRegion.GUID + " et " + aFieldRegion.ParentRegion.GUID);
			}
			else
			{
				bool flag = true;
				fieldRegion = aFieldRegion;
				// Walks up ParentRegion links until it reaches a region without a parent; if that
				// top region is the starting field itself, the result is reset to null. Example:
				// field 5 with parent 3, whose parent is 1 with no parent, yields region 1.
				do
				{
					fieldRegion = (FieldRegion)fieldRegion.ParentRegion;
					flag = fieldRegion.ParentRegion != null;
					if (!flag && fieldRegion == aFieldRegion)
					{
						fieldRegion = null;
					}
				}
				while (flag);
			}
		}
		// Regions without tile data have no meeple slot to anchor a line, so nothing is drawn for
		// them.
		if (aFieldRegion._TileRegionData == null || aFieldRegion._TileRegionData.Count <= 0)
		{
			return;
		}
		if (m_ActiveFieldToParentField)
		{
			DrawLine_FieldChildToParent(fieldRegion, aFieldRegion);
		}
		if (m_ActiveCastleToField)
		{
			DrawLine_CastleToFieldParent(fieldRegion, aFieldRegion);
		}
	}

	/// <summary>
	/// Reuses the child at aIndexRegion of m_ParentCastleGuids, or creates a new one when the index
	/// is past the end, then writes the field's GUID as its name and text.
	/// </summary>
	private void DrawGui_Field(FieldRegion aFieldRegion, int aIndexRegion)
	{
		GameObject gameObject;
		if (aIndexRegion >= m_ParentCastleGuids.childCount)
		{
			gameObject = new GameObject();
			gameObject.transform.Rotate(new Vector3(60f, 180f, 0f));
			gameObject.transform.parent = m_ParentCastleGuids;
		}
		else
		{
			gameObject = m_ParentCastleGuids.GetChild(aIndexRegion).gameObject;
		}
		gameObject.name = aFieldRegion.GUID.ToString();
		TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
		if (textMeshPro == null)
		{
			textMeshPro = gameObject.AddComponent<TextMeshPro>();
		}
		gameObject.transform.position = new Vector3(aFieldRegion._TileRegionData[0].m_MeepleSlot.transform.position.x, m_YOffSetLine, aFieldRegion._TileRegionData[0].m_MeepleSlot.transform.position.z);
		textMeshPro.text = aFieldRegion.GUID.ToString();
		textMeshPro.alignment = TextAlignmentOptions.Center;
		textMeshPro.fontSize = m_GuidSize;
	}

	private void DrawLine_FieldChildToParent(FieldRegion aParentFieldRegion, FieldRegion aFieldRegion)
	{
		// Starts at index 1 because tile 0 is the anchor used when no distinct root exists; a
		// field with three tiles draws two lines, from tiles 1 and 2.
		for (int i = 1; i < aFieldRegion._TileRegionData.Count; i++)
		{
			GameObject gameObject = m_PoolLine.Get();
			// Clears the whole builder before building "FieldToParentField_n", where n is
			// m_IndexLine.
			m_NameLine.Remove(0, m_NameLine.Length);
			gameObject.name = m_NameLine.Append(ETypeDebugLine.FieldToParentField).Append("_").Append(m_IndexLine).ToString();
			TextMeshPro component = gameObject.GetComponent<TextMeshPro>();
			MeshRenderer component2 = gameObject.GetComponent<MeshRenderer>();
			// A pooled object may carry a text label with its renderer; both are switched off so
			// only the line shows.
			if (component != null)
			{
				component.enabled = false;
			}
			if (component2 != null)
			{
				component2.enabled = false;
			}
			// A LineRenderer added here stays on the object, so later reuses only re-enable it.
			LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
			if (lineRenderer == null)
			{
				lineRenderer = gameObject.AddComponent<LineRenderer>();
			}
			else
			{
				lineRenderer.enabled = true;
			}
			// Both ends are flattened to m_YOffSetLine so these lines sit at one height above the
			// board.
			lineRenderer.SetPosition(0, new Vector3(aFieldRegion._TileRegionData[i].m_MeepleSlot.transform.position.x, m_YOffSetLine, aFieldRegion._TileRegionData[i].m_MeepleSlot.transform.position.z));
			// The line ends at the root's first tile when a root other than this field was found,
			// and otherwise at this field's own first tile.
			if (aParentFieldRegion != null && aParentFieldRegion != aFieldRegion)
			{
				lineRenderer.SetPosition(1, new Vector3(aParentFieldRegion._TileRegionData[0].m_MeepleSlot.transform.position.x, m_YOffSetLine, aParentFieldRegion._TileRegionData[0].m_MeepleSlot.transform.position.z));
			}
			else
			{
				lineRenderer.SetPosition(1, new Vector3(aFieldRegion._TileRegionData[0].m_MeepleSlot.transform.position.x, m_YOffSetLine, aFieldRegion._TileRegionData[0].m_MeepleSlot.transform.position.z));
			}
			lineRenderer.startWidth = m_WidthLine;
			lineRenderer.endWidth = m_WidthLine;
			lineRenderer.material = m_MaterialLine;
			lineRenderer.receiveShadows = false;
			lineRenderer.shadowCastingMode = ShadowCastingMode.Off;
			lineRenderer.startColor = m_FieldToParentField;
			lineRenderer.endColor = m_FieldToParentField;
			// Parenting under m_ParentsLines puts the object in the set that ClearParentLine
			// recycles at the next refresh.
			gameObject.transform.parent = m_ParentsLines;
			m_IndexLine++;
		}
	}

	/// <summary>
	/// Only root fields start a castle walk: a field in a two-region parent loop returns, and a
	/// field whose parent's GUID is not -1 returns unless GetRootRegion gives back the field
	/// itself. Fields without a parent, or whose parent has GUID -1, are drawn directly.
	/// </summary>
	private void DrawLine_CastleToFieldParent(FieldRegion aParentFieldRegion, FieldRegion aFieldRegion)
	{
		FieldRegion fieldRegion = aFieldRegion;
		if (aFieldRegion.ParentRegion != null && aFieldRegion.ParentRegion.GUID != -1)
		{
			if (aFieldRegion.ParentRegion.ParentRegion != null && aFieldRegion.ParentRegion.ParentRegion.GUID == aFieldRegion.GUID)
			{
				return;
			}
			fieldRegion = (FieldRegion)aFieldRegion.GetRootRegion();
			if (fieldRegion != aFieldRegion)
			{
				return;
			}
		}
		DrawLineCastleToField(aFieldRegion, null, null);
	}

	/// <summary>
	/// Recursively walks a field region and its _ChildRegions, drawing one line from each owned
	/// castle to the field. The visited lists are created on the first call and shared down the
	/// recursion, so each field's castles are handled once and each castle GUID is linked only once
	/// per walk, to the first field that reaches it; a parent is processed before its children, so
	/// a castle owned by both is linked to the parent.
	/// </summary>
	public void DrawLineCastleToField(FieldRegion aRegion, List<int> aGuidRegionVisited, List<int> aGuidCastleVisited)
	{
		if (aGuidRegionVisited == null)
		{
			aGuidRegionVisited = new List<int>();
		}
		if (aGuidCastleVisited == null)
		{
			aGuidCastleVisited = new List<int>();
		}
		if (!aGuidRegionVisited.Contains(aRegion.GUID))
		{
			if (aRegion._CastleGuidsOwnedByField.Count > 0)
			{
				for (int i = 0; i < aRegion._CastleGuidsOwnedByField.Count; i++)
				{
					// A castle already linked in this walk is skipped.
					if (aGuidCastleVisited.Contains(aRegion._CastleGuidsOwnedByField[i]))
					{
						continue;
					}
					m_NameLine.Remove(0, m_NameLine.Length);
					m_NameLine.Append(ETypeDebugLine.CastleToField).Append("_").Append(m_IndexLine).ToString();
					Region region = MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetRegion(aRegion._CastleGuidsOwnedByField[i]);
					// Unknown castle GUIDs are skipped without being marked visited.
					if (region == null)
					{
						continue;
					}
					// Closed castles get m_CastleCloseToField, open ones m_CastleOpenToField.
					if (region.IsRegionClosed())
					{
						DrawLineWithRegions(MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetRegion(aRegion._CastleGuidsOwnedByField[i]), aRegion, m_WidthLine, m_CastleCloseToField, m_ParentsLines, m_NameLine.ToString());
					}
					else
					{
						DrawLineWithRegions(MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetRegion(aRegion._CastleGuidsOwnedByField[i]), aRegion, m_WidthLine, m_CastleOpenToField, m_ParentsLines, m_NameLine.ToString());
					}
					aGuidCastleVisited.Add(aRegion._CastleGuidsOwnedByField[i]);
				}
			}
			aGuidRegionVisited.Add(aRegion.GUID);
		}
		if (aRegion._ChildRegions.Count <= 0)
		{
			return;
		}
		// Children are walked even when this region was already in the visited list; each child
		// GUID is looked up and cast to FieldRegion.
		for (int j = 0; j < aRegion._ChildRegions.Count; j++)
		{
			DrawLineCastleToField((FieldRegion)MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetRegion(aRegion._ChildRegions[j]), aGuidRegionVisited, aGuidCastleVisited);
		}
	}

	/// <summary>
	/// Connects the meeple slots of the two regions' first tiles.
	/// </summary>
	private void DrawLineWithRegions(Region aFrom, Region aTo, float aWith, Color aColor, Transform aParent, string aName)
	{
		DrawLine(aFrom._TileRegionData[0].m_MeepleSlot.transform.position, aTo._TileRegionData[0].m_MeepleSlot.transform.position, aWith, aColor, aParent, aName);
	}

	private void DrawLine(Vector3 aFrom, Vector3 aTo, float aWith, Color aColor, Transform aParent, string aName)
	{
		// Takes a pooled object and reactivates it if it is inactive, or creates a new GameObject
		// when the pool returns null.
		GameObject gameObject = m_PoolLine.Get();
		if (gameObject != null)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(value: true);
			}
		}
		else
		{
			gameObject = new GameObject();
		}
		gameObject.name = aName;
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		if (lineRenderer == null)
		{
			lineRenderer = gameObject.AddComponent<LineRenderer>();
		}
		// Point 0 is the target region and point 1 the source, so a castle line runs from the
		// field to the castle; positions keep their full height.
		lineRenderer.SetPosition(0, aTo);
		lineRenderer.SetPosition(1, aFrom);
		lineRenderer.startWidth = aWith;
		lineRenderer.endWidth = aWith;
		lineRenderer.material = m_MaterialLine;
		lineRenderer.receiveShadows = false;
		lineRenderer.shadowCastingMode = ShadowCastingMode.Off;
		lineRenderer.startColor = aColor;
		lineRenderer.endColor = aColor;
		gameObject.transform.parent = aParent;
		m_IndexLine++;
	}

	public void CleanCastleGuids()
	{
		StartCoroutine(Internal_CleanCastleGuids());
	}

	private IEnumerator Internal_CleanCastleGuids()
	{
		// Destroys the first label and yields frames until its removal lowers childCount, since
		// Object.Destroy only acts at the end of the frame; labels are thus removed one per frame.
		int previusChildCount = m_ParentCastleGuids.childCount;
		while (m_ParentCastleGuids.childCount != 0)
		{
			Object.Destroy(m_ParentCastleGuids.GetChild(0).gameObject);
			while (m_ParentCastleGuids.childCount == previusChildCount)
			{
				yield return null;
			}
			previusChildCount = m_ParentCastleGuids.childCount;
		}
	}

	public void DrawCastleGuids()
	{
		StartCoroutine(Internal_DrawCastleGuids());
	}

	private IEnumerator Internal_DrawCastleGuids()
	{
		// Yielding the clean coroutine runs it to completion first, and one more frame passes
		// before new labels are created.
		yield return Internal_CleanCastleGuids();
		yield return null;
		foreach (Region region in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (region is CastleRegion)
			{
				// One new label per castle region, rotated (60, 180, 0) and placed over the first
				// tile's meeple slot at height m_YOffSetLine.
				GameObject gameObject = new GameObject();
				gameObject.transform.Rotate(new Vector3(60f, 180f, 0f));
				gameObject.transform.parent = m_ParentCastleGuids;
				TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
				if (textMeshPro == null)
				{
					textMeshPro = gameObject.AddComponent<TextMeshPro>();
				}
				gameObject.transform.position = new Vector3(region._TileRegionData[0].m_MeepleSlot.transform.position.x, m_YOffSetLine, region._TileRegionData[0].m_MeepleSlot.transform.position.z);
				textMeshPro.text = region.GUID.ToString();
				textMeshPro.alignment = TextAlignmentOptions.Center;
				textMeshPro.fontSize = m_GuidSize;
				textMeshPro.color = m_ColorCastleGuids;
			}
		}
	}

	public void CleanFieldGuids()
	{
		StartCoroutine(Internal_CleanFieldGuids());
	}

	private IEnumerator Internal_CleanFieldGuids()
	{
		// Same one-per-frame removal as Internal_CleanCastleGuids, applied to field labels.
		int previusChildCount = m_ParentFieldGuids.childCount;
		while (m_ParentFieldGuids.childCount != 0)
		{
			Object.Destroy(m_ParentFieldGuids.GetChild(0).gameObject);
			while (m_ParentFieldGuids.childCount == previusChildCount)
			{
				yield return null;
			}
			previusChildCount = m_ParentFieldGuids.childCount;
		}
	}

	public void DrawFieldGuids()
	{
		StartCoroutine(Internal_DrawFieldGuids());
	}

	private IEnumerator Internal_DrawFieldGuids()
	{
		// Same clean-then-create sequence as Internal_DrawCastleGuids, but for FieldRegion objects
		// coloured m_ColorFieldGuids.
		yield return Internal_CleanFieldGuids();
		yield return null;
		foreach (Region region in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (region is FieldRegion)
			{
				GameObject gameObject = new GameObject();
				gameObject.transform.Rotate(new Vector3(60f, 180f, 0f));
				gameObject.transform.parent = m_ParentFieldGuids;
				TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
				if (textMeshPro == null)
				{
					textMeshPro = gameObject.AddComponent<TextMeshPro>();
				}
				gameObject.transform.position = new Vector3(region._TileRegionData[0].m_MeepleSlot.transform.position.x, m_YOffSetLine, region._TileRegionData[0].m_MeepleSlot.transform.position.z);
				textMeshPro.text = region.GUID.ToString();
				textMeshPro.alignment = TextAlignmentOptions.Center;
				textMeshPro.fontSize = m_GuidSize;
				textMeshPro.color = m_ColorFieldGuids;
			}
		}
	}

	public void CleanRoadGuids()
	{
		StartCoroutine(Internal_CleanRoadGuids());
	}

	private IEnumerator Internal_CleanRoadGuids()
	{
		int previusChildCount = m_ParentRoadGuids.childCount;
		while (m_ParentRoadGuids.childCount != 0)
		{
			Object.Destroy(m_ParentRoadGuids.GetChild(0).gameObject);
			while (m_ParentRoadGuids.childCount == previusChildCount)
			{
				yield return null;
			}
			previusChildCount = m_ParentRoadGuids.childCount;
		}
	}

	public void DrawRoadGuids()
	{
		StartCoroutine(Internal_DrawRoadGuids());
	}

	private IEnumerator Internal_DrawRoadGuids()
	{
		// Road labels follow the same clean-then-create sequence, coloured m_ColorRoadGuids.
		yield return Internal_CleanRoadGuids();
		yield return null;
		foreach (Region region in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (region is RoadRegion)
			{
				GameObject gameObject = new GameObject();
				gameObject.transform.Rotate(new Vector3(60f, 180f, 0f));
				gameObject.transform.parent = m_ParentRoadGuids;
				TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
				if (textMeshPro == null)
				{
					textMeshPro = gameObject.AddComponent<TextMeshPro>();
				}
				gameObject.transform.position = new Vector3(region._TileRegionData[0].m_MeepleSlot.transform.position.x, m_YOffSetLine, region._TileRegionData[0].m_MeepleSlot.transform.position.z);
				textMeshPro.text = region.GUID.ToString();
				textMeshPro.alignment = TextAlignmentOptions.Center;
				textMeshPro.fontSize = m_GuidSize;
				textMeshPro.color = m_ColorRoadGuids;
			}
		}
	}

	public void CleanAbbeyGuids()
	{
		StartCoroutine(Internal_CleanAbbeyGuids());
	}

	private IEnumerator Internal_CleanAbbeyGuids()
	{
		int previusChildCount = m_ParentAbbeyGuids.childCount;
		while (m_ParentAbbeyGuids.childCount != 0)
		{
			Object.Destroy(m_ParentAbbeyGuids.GetChild(0).gameObject);
			while (m_ParentAbbeyGuids.childCount == previusChildCount)
			{
				yield return null;
			}
			previusChildCount = m_ParentAbbeyGuids.childCount;
		}
	}

	public void DrawAbbeyGuids()
	{
		StartCoroutine(Internal_DrawAbbeyGuids());
	}

	private IEnumerator Internal_DrawAbbeyGuids()
	{
		yield return Internal_CleanAbbeyGuids();
		yield return null;
		foreach (Region region in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (region is AbbeyRegion)
			{
				GameObject gameObject = new GameObject();
				gameObject.transform.Rotate(new Vector3(60f, 180f, 0f));
				gameObject.transform.parent = m_ParentAbbeyGuids;
				TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
				if (textMeshPro == null)
				{
					textMeshPro = gameObject.AddComponent<TextMeshPro>();
				}
				// Unlike castle, field and road labels, the position comes from the last tile
				// whose meeple slot is not null; when there is none, the label keeps the position
				// it was created at.
				for (int i = 0; i < region._TileRegionData.Count; i++)
				{
					if (region._TileRegionData[i].m_MeepleSlot != null)
					{
						gameObject.transform.position = new Vector3(region._TileRegionData[i].m_MeepleSlot.transform.position.x, m_YOffSetLine, region._TileRegionData[i].m_MeepleSlot.transform.position.z);
					}
				}
				textMeshPro.text = region.GUID.ToString();
				textMeshPro.alignment = TextAlignmentOptions.Center;
				textMeshPro.fontSize = m_GuidSize;
				textMeshPro.color = m_ColorAbbeyGuids;
			}
		}
	}

	public void CleanGardenGuids()
	{
		StartCoroutine(Internal_CleanGardenGuids());
	}

	private IEnumerator Internal_CleanGardenGuids()
	{
		int previusChildCount = m_ParentGardenGuids.childCount;
		while (m_ParentGardenGuids.childCount != 0)
		{
			Object.Destroy(m_ParentGardenGuids.GetChild(0).gameObject);
			while (m_ParentGardenGuids.childCount == previusChildCount)
			{
				yield return null;
			}
			previusChildCount = m_ParentGardenGuids.childCount;
		}
	}

	public void DrawGardenGuids()
	{
		StartCoroutine(Internal_DrawGardenGuids());
	}

	private IEnumerator Internal_DrawGardenGuids()
	{
		yield return Internal_CleanGardenGuids();
		yield return null;
		foreach (Region region in MonoSingleton<GameManager>.Instance.Game.Board.BoardState.GetAllRegions())
		{
			if (region is GardenRegion)
			{
				GameObject gameObject = new GameObject();
				gameObject.transform.Rotate(new Vector3(60f, 180f, 0f));
				gameObject.transform.parent = m_ParentGardenGuids;
				TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
				if (textMeshPro == null)
				{
					textMeshPro = gameObject.AddComponent<TextMeshPro>();
				}
				// As for abbeys, the last tile with a meeple slot sets the label position.
				for (int i = 0; i < region._TileRegionData.Count; i++)
				{
					if (region._TileRegionData[i].m_MeepleSlot != null)
					{
						gameObject.transform.position = new Vector3(region._TileRegionData[i].m_MeepleSlot.transform.position.x, m_YOffSetLine, region._TileRegionData[i].m_MeepleSlot.transform.position.z);
					}
				}
				textMeshPro.text = region.GUID.ToString();
				textMeshPro.alignment = TextAlignmentOptions.Center;
				textMeshPro.fontSize = m_GuidSize;
				textMeshPro.color = m_ColorGardenGuids;
			}
		}
	}

	public void Cheat_StepByStep(bool aActive)
	{
		// Only stores the flag; the startup wait clears it in non-debug builds.
		m_Cheat_StepByStep = aActive;
	}
}
