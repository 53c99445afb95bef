/*
 * Gradually merges GameObjects into a few generated mesh objects parented under this one. Each
 * Combine call folds every MeshFilter under the given object into the current generated mesh,
 * hides the source renderers and destroys the source. Once the current mesh reaches 32000
 * vertices, a new generated object is started. Mesh instances are recycled through a small pool,
 * and Clear returns all of them and destroys the generated objects.
 */
using UnityEngine;
using System.Collections.Generic;


public class MeshCombinerRuntime : MonoBehaviour
{
    public Material m_Material;

    private CombineInstance[] m_CombineInstance;
    private GameObject m_CurrentMeshObject;
    /// <summary>
    /// Holds recycled, cleared meshes; they are taken from the front and returned at the back.
    /// </summary>
    private List<Mesh> m_MeshPool;
    /// <summary>
    /// Lists the generated objects created so far. It is null after Clear until CreateMesh makes a
    /// new list.
    /// </summary>
    private List<GameObject> m_Meshes = new List<GameObject>();

    void Start()
    {
        if (m_MeshPool == null)
        {
            m_MeshPool = new List<Mesh>();
        }

        m_MeshPool.Add(new Mesh());
        m_MeshPool.Add(new Mesh());

    }

    void OnDestroy()
    {
        Clear();
    }

    public void Clear()
    {
        m_CurrentMeshObject = null;
        m_CombineInstance = null;

        if(m_Meshes != null)
        {
            for (int i = 0; i < m_Meshes.Count; ++i)
            {
                MeshFilter mf = m_Meshes[i].GetComponent<MeshFilter>();
                Mesh oldMesh = mf.mesh;
                mf.mesh = null;
                ReturnMesh(oldMesh);
                Destroy(m_Meshes[i]);
                m_Meshes[i] = null;

            }
            m_Meshes.Clear();
            m_Meshes = null;
        }

        Resources.UnloadUnusedAssets();
    }

    private Mesh GetMeshFromPool()
    {
        if(m_MeshPool == null)
        {
            m_MeshPool = new List<Mesh>();
        }

        if (m_MeshPool.Count == 0)
        {
            return new Mesh();
        }
        
        Mesh aMesh =  m_MeshPool[0];
        m_MeshPool.RemoveAt(0);
        return aMesh;
    }

    private void ReturnMesh(Mesh aMesh)
    {
        
        if(m_MeshPool == null)
        {
            m_MeshPool = new List<Mesh>();
        }

        aMesh.Clear(false);
        m_MeshPool.Add(aMesh);
    }


    private GameObject CreateMesh()
    {   
        GameObject go = new GameObject();                
        go.transform.SetParent(transform);
        // Placed at the world origin to match the localToWorldMatrix transforms used when sources
        // are combined.
        go.transform.position = Vector3.zero;
        go.name = "GeneratedMesh";
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();        
        Mesh mesh = GetMeshFromPool(); 
        go.GetComponent<MeshFilter>().mesh = mesh;                
        go.GetComponent<MeshRenderer>().material = m_Material;

        if(m_Meshes == null)
        {
            m_Meshes = new List<GameObject>();
        }
        m_Meshes.Add(go);
        m_CurrentMeshObject = go;
        return m_CurrentMeshObject;
    }

    public void Combine(GameObject aToCombine)
    {
        if(m_CurrentMeshObject == null)
        {
            CreateMesh();
        }

        // A null instance array means nothing has been combined yet, or Clear has run, so the
        // current mesh has no geometry to carry over.
        bool isFirstTime = m_CombineInstance == null;
        MeshFilter[] filters = aToCombine.GetComponentsInChildren<MeshFilter>();
        MeshFilter currentMeshFilter = m_CurrentMeshObject.GetComponent<MeshFilter>();
        Mesh currentMesh =  currentMeshFilter.mesh;       

        // The count is checked before adding, so a mesh can exceed 32000 vertices after a merge;
        // only later additions go to a new object.
        if (currentMesh.vertexCount >= 32000)
        {
            CreateMesh();

            currentMeshFilter = m_CurrentMeshObject.GetComponent<MeshFilter>();
            currentMesh = currentMeshFilter.mesh;
            isFirstTime = true;
        }

        int currentindex = 0;
        int total = isFirstTime ? filters.Length : filters.Length + 1;
        m_CombineInstance = new CombineInstance[total];

        // Slot 0 carries the already merged geometry with an identity matrix, since its vertices
        // are already transformed. For example, a second call with 2 filters builds 3 instances.
        if (!isFirstTime)
        {
            m_CombineInstance[currentindex].mesh = currentMeshFilter.mesh;
            m_CombineInstance[currentindex].transform = Matrix4x4.identity;
            currentindex++;
        }

        for (int i = 0; i < filters.Length; ++i)
        {

            filters[i].GetComponent<MeshRenderer>().enabled = false;
            m_CombineInstance[currentindex].mesh = filters[i].sharedMesh;
            m_CombineInstance[currentindex].transform = filters[i].transform.localToWorldMatrix;
            currentindex++; 
        }


        // The merge writes into a fresh pooled mesh; the previous mesh is then cleared and
        // returned to the pool.
        Mesh mesh = GetMeshFromPool();        
        mesh.name = "GeneratedMesh";
        currentMeshFilter.mesh = mesh;        
        mesh.CombineMeshes(m_CombineInstance);
        ReturnMesh(currentMesh);
        currentMesh = null;

        // Destroy takes effect at the end of the frame, which is why the source renderers were
        // disabled above.
        Object.Destroy(aToCombine);
    }

    
}
