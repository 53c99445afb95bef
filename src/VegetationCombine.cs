/*
 * Merges the meshes of every object tagged m_TagToCombine into generated meshes under this object,
 * one tagged object per release of the Space key. Each Combine call hides the next object's child
 * renderers and builds a CombineInstance array that starts with the current generated mesh, unless
 * a fresh one is starting. It then swaps in a new combined mesh, destroys the old mesh and the
 * source object, and advances m_CombineIndex. A new generated mesh object begins once the current
 * one reaches 32000 vertices. After all objects are merged, the next call destroys this
 * GameObject.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class VegetationCombine : MonoBehaviour
{
	public GameObject[] m_ToCombine;
	private int m_CombineIndex;
	/// <summary>
	/// Every generated child object, so OnDestroy can free each one's mesh.
	/// </summary>
	private List<GameObject> m_Meshes = new List<GameObject>();
	/// <summary>
	/// Also serves as a first-call marker: null means no combine has run yet.
	/// </summary>
	public CombineInstance[] m_CombineInstance;
	public Material material;
	public string m_TagToCombine;
	private GameObject m_CurrentMeshObject;

	void Start ()
	{
		// The tag must be set before Start; only objects found at that moment are combined.
		m_ToCombine = GameObject.FindGameObjectsWithTag (m_TagToCombine);
	}

	void OnDestroy ()
	{
		m_CurrentMeshObject = null;
		m_CombineInstance = null;
		m_ToCombine = null;

		if (m_Meshes != null)
		{
			for (int i = 0; i < m_Meshes.Count; i++)
			{
				MeshFilter tMeshFilter = m_Meshes[i].GetComponent<MeshFilter>();

				// Meshes are assets and are not freed with their GameObject, so each is destroyed
				// before its object.
				Mesh tMesh = tMeshFilter.mesh;
				tMeshFilter.mesh = null;
				Destroy(tMesh);

				Destroy(m_Meshes[i]);

				m_Meshes[i] = null;
			}

			m_Meshes.Clear();
			m_Meshes = null;
		}
		Resources.UnloadUnusedAssets ();
	}

	GameObject CreateMesh ()
	{
		GameObject meshObj = new GameObject();
		meshObj.transform.SetParent (this.transform);
		meshObj.transform.localPosition = Vector3.zero;
		meshObj.AddComponent<MeshFilter>();
		meshObj.AddComponent<MeshRenderer>();
		meshObj.GetComponent<MeshFilter>().mesh = new Mesh();
		meshObj.GetComponent<MeshRenderer>().material = material;
		m_Meshes.Add(meshObj);
		// The newest object becomes the combine target, and earlier ones are left as they are.
		m_CurrentMeshObject = meshObj;
		return meshObj;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			Stopwatch tTimer = new Stopwatch();
			tTimer.Start();
			Combine ();
			tTimer.Stop();
			// Reports the combine time in milliseconds.
			Debug.Log("combine took: "+tTimer.ElapsedMilliseconds);

			Resources.UnloadUnusedAssets ();
		}
	}

	void Combine ()
	{
		// Runs once every tagged object has been merged.
		if (m_CombineIndex >= m_ToCombine.Length)
		{
			Destroy (this.gameObject);
			return;
		}

		// Mesh creation
		if (m_CurrentMeshObject == null)
		{
			CreateMesh();
		}

		// True on the first call; it is also set when a vertex-count rollover starts a new mesh.
		bool isNewCombine = m_CombineInstance == null;

		MeshFilter[] tMeshToCombine = m_ToCombine [m_CombineIndex].GetComponentsInChildren<MeshFilter> ();
		MeshFilter tMeshFilter = m_CurrentMeshObject.GetComponent<MeshFilter>();
		Mesh tMesh = tMeshFilter.mesh;
		// If  the mesh contains 32k vertices or more -  make new mesh.
		if (tMesh.vertexCount >= 32000)
		{
			Debug.Log("32k vertex limit reached, creating a new mesh object");
			CreateMesh();
			tMeshFilter = m_CurrentMeshObject.GetComponent<MeshFilter>();
			tMesh = tMeshFilter.mesh;
			isNewCombine = true;
		}

		int tCurrentCombineInstance = 0;

		// With 3 child filters and an existing mesh, this allocates 4 instances, and slot 0 holds
		// the current mesh.
		int tCombineInstancesCount = isNewCombine ? tMeshToCombine.Length : tMeshToCombine.Length + 1;

		m_CombineInstance = new CombineInstance[tCombineInstancesCount];

		if (!isNewCombine)
		{
			m_CombineInstance [tCurrentCombineInstance].mesh = tMeshFilter.mesh;
			m_CombineInstance [tCurrentCombineInstance].transform = tMeshFilter.transform.localToWorldMatrix;
			tCurrentCombineInstance++;
		}

		for (int i = 0; i < tMeshToCombine.Length; i++)
		{
			// Assumes each MeshFilter has a MeshRenderer alongside it.
			tMeshToCombine [i].GetComponent<MeshRenderer> ().enabled = false;
			m_CombineInstance [tCurrentCombineInstance].mesh = tMeshToCombine [i].mesh;
			m_CombineInstance [tCurrentCombineInstance].transform = tMeshToCombine [i].transform.localToWorldMatrix;
			tCurrentCombineInstance++;
		}
		//save the current mesh
		Mesh tDestroyMesh = tMesh;
		//recreate the mesh
		Mesh tNewMesh = new Mesh ();
		tNewMesh.name = "GeneratedMesh_" + m_CombineIndex;
		// The old mesh must survive CombineMeshes because slot 0 may reference it, so it is
		// destroyed only afterwards.
		tMeshFilter.mesh = tNewMesh;
		//Combine meshes
		tNewMesh.CombineMeshes (m_CombineInstance);
		//destroy the old mesh
		Destroy(tDestroyMesh);
		tDestroyMesh = null;
		//Destroy old child meshes from the current asset
		Destroy (m_ToCombine [m_CombineIndex]);
		// Clears the slot so the array no longer refers to the destroyed object.
		m_ToCombine [m_CombineIndex] = null;
		m_CombineIndex++;

		Debug.Log("vertex buffer count: "+tNewMesh.vertexBufferCount+", vertex count: "+tNewMesh.vertexCount);

		Resources.UnloadUnusedAssets ();
	}
}
