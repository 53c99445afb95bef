/*
 * A meeple piece in the scene. It stores its owner and its serialized type, and it tints its first
 * mesh with a per-player MaterialPropertyBlock that is cached on the shared Game object.
 */
using UnityEngine;

public class Meeple : MonoBehaviour
{
    /// <summary>
    /// Player ids are taken modulo this to index the six-entry block cache, so id 7 uses slot 1,
    /// the same slot as id 1.
    /// </summary>
    private const int MAX_NB_OF_PLAYERS = 6;

    private CarcPlayer _Owner;

    [SerializeField]
    private EMeepleType _MeepleType;
    public MeshRenderer[] m_Mesh;

    public CarcPlayer Owner
    {
        set
        {
            _Owner = value;
        }
        get
        {
            return _Owner;
        }
    }

    public EMeepleType MeepleType
    {
        get
        {
            return _MeepleType;
        }
    }

    private void Start()
    {
        // Set the scale once and for all. This is more likely to be what we want when drag n dropping
        transform.localScale = Vector3.one;
    }

    public void SetColor(Color aColor, int aPlayerId)
    {
        // 3D Mesh
        MeshRenderer mesh3D = m_Mesh[0].GetComponent<MeshRenderer>();
        MaterialPropertyBlock propBlock3D = MonoSingleton<GameManager>.Instance.Game.m_MeepleMaterialPropertyBlocks[aPlayerId % MAX_NB_OF_PLAYERS];
        // The first call for a slot creates a block holding aColor and caches it. Later calls for
        // that slot reuse the cached block, so a different aColor passed for it is not applied.
        if (propBlock3D == null)
        {
            propBlock3D = new MaterialPropertyBlock();
            mesh3D.GetPropertyBlock(propBlock3D);
            propBlock3D.SetColor("_Color", aColor);
            MonoSingleton<GameManager>.Instance.Game.m_MeepleMaterialPropertyBlocks[aPlayerId % MAX_NB_OF_PLAYERS] = propBlock3D;
        }
        mesh3D.SetPropertyBlock(propBlock3D);
    }
}
