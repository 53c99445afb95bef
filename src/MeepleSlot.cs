/*
 * A spot on a tile where a meeple can stand. It turns to the configured bird-view or 3D
 * orientation on Start, on Init and whenever the bird view event fires; Field slots use their own
 * pair of angles. It shows or hides a region viewer mesh colored for the region's owners. The
 * MaterialPropertyBlocks for it are cached on the shared Game object, keyed by player id for one
 * owner and by joined owner colors for several. AcceptMeepleType tests a type against the
 * MeepleType flag mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeepleSlot : MonoBehaviour
{
    /// <summary>
    /// Player ids are taken modulo this to index the single-owner block cache.
    /// </summary>
    private const int MAX_NB_OF_PLAYERS = 6;

    public Vector2 m_AssociatedRegion;
    public MeshRenderer m_RegionViewerRenderer;
    public Transform AssociatedCityTransform;
    public Transform AssociatedRoadTransform;
    public EMeepleSlotType MeepleSlotType;

    [HideInInspector]
    public MaskFlag MeepleType;
    Tile m_TileRef;

    /// <summary>
    /// Shader color properties by owner position: owner i takes entry i, first to sixth.
    /// </summary>
    private static string[] m_ShaderColor = { "_T1Color", "_T2Color", "_T3Color", "_T4Color", "_T5Color", "_T6Color" };

    public List<GameObject> CastleFlags = new List<GameObject>();

    /// <summary>
    /// Stays -1 until Start assigns a new id from IntGuid.
    /// </summary>
    public int GUID = -1;

    void Start()
    {
        GUID = IntGuid.GetNew();
        MonoSingleton<GenericEventManager>.Instance.AddListener<bool>(EGlobalEvent.OnBirdViewClick, ChangeRotation);
        ChangeRotation(MonoSingleton<GameManager>.Instance.CamTarget.IsBirdView);
    }

    public void Init()
    {
        ChangeRotation(MonoSingleton<GameManager>.Instance.CamTarget.IsBirdView);
    }

    public void ChangeRotation(bool aIsBirdView)
    {
        if (aIsBirdView == true)
        {
            RotateToBirdView();
        }
        else
        {
            RotateTo3DView();
        }
    }

    public void RotateToBirdView()
    {
        if (MeepleSlotType == EMeepleSlotType.Field)
        {
            transform.eulerAngles = MonoSingleton<ApplicationManager>.Instance.Configuration.InGameViewConfig.FieldMeepleOrientation;
        }
        else
        {
            transform.eulerAngles = MonoSingleton<ApplicationManager>.Instance.Configuration.InGameViewConfig.MeepleOrientation;
        }
    }

    public void RotateTo3DView()
    {
        if (MeepleSlotType == EMeepleSlotType.Field)
        {
            transform.eulerAngles = MonoSingleton<ApplicationManager>.Instance.Configuration.InGameViewConfig.FieldMeepleOrientation3D;
        }
        else
        {
            transform.eulerAngles = MonoSingleton<ApplicationManager>.Instance.Configuration.InGameViewConfig.MeepleOrientation3D;
        }
    }

    public void ActivateRegionViewer(List<CarcPlayer> aOwner, bool aForceRefresh = false)
    {
        // With no renderer or an empty owner list the call does nothing.
        if(m_RegionViewerRenderer == null || aOwner.Count == 0)
            return;

        // Changes happen only when forced or when Game.IsMainThread is true; otherwise the call
        // does nothing.
        if (aForceRefresh || MonoSingleton<GameManager>.Instance.Game.IsMainThread)
        {
            // An already visible viewer is left as it is, so a new owner list is applied only
            // after DeactivateRegionViewer has hidden it.
            if (!m_RegionViewerRenderer.gameObject.activeSelf)
            {
                m_RegionViewerRenderer.gameObject.SetActive(true);

                if (aOwner.Count == 1)
                {
                    MaterialPropertyBlock propBlockSingle = MonoSingleton<GameManager>.Instance.Game.m_RegionViewerSingleMaterialPropertyBlocks[aOwner[0].LocalPlayerID % MAX_NB_OF_PLAYERS];
                    // Cached per player id modulo 6; the color and textures are fixed when the
                    // block is first created, on the first renderer that needs it.
                    if (propBlockSingle == null)
                    {
                        propBlockSingle = new MaterialPropertyBlock();
                        m_RegionViewerRenderer.GetPropertyBlock(propBlockSingle);

                        propBlockSingle.SetColor("_T1Color", aOwner[0].PlayerColor);
                        propBlockSingle.SetTexture("_TATexture", MonoSingleton<GameManager>.Instance.Game.Board.m_RegionViewerAlphaImageOneOwner);
                        propBlockSingle.SetTexture("_T1Texture", MonoSingleton<GameManager>.Instance.Game.Board.m_RegionViewerImage[0]);
                        // aOwner.Count - 1 is 0 in this branch, so the first tiling entry is used.
                        propBlockSingle.SetFloat("_Tiling", MonoSingleton<GameManager>.Instance.Game.Board.m_RegionViewerTiling[aOwner.Count - 1]);
                        MonoSingleton<GameManager>.Instance.Game.m_RegionViewerSingleMaterialPropertyBlocks[aOwner[0].LocalPlayerID % MAX_NB_OF_PLAYERS] = propBlockSingle;
                    }
                    m_RegionViewerRenderer.SetPropertyBlock(propBlockSingle);
                }
                else
                {
                    // The key joins each owner's Color.ToString in list order, so the same two
                    // players in swapped order get a separate key and block, with their colors in
                    // swapped shader slots.
                    string key = string.Empty;
                    for(int i = 0; i < aOwner.Count; ++i)
                    {
                        key += aOwner[i].PlayerColor.ToString();
                    }
                    if(MonoSingleton<GameManager>.Instance.Game.m_RegionViewerMultiMaterialPropertyBlocks.ContainsKey(key) == false)
                    {
                        MaterialPropertyBlock propBlockMultiple = new MaterialPropertyBlock();
                        m_RegionViewerRenderer.GetPropertyBlock(propBlockMultiple);

                        propBlockMultiple.SetTexture("_TATexture", MonoSingleton<GameManager>.Instance.Game.Board.m_RegionViewerAlphaImageMultipleOwner);

                        for (int i = 0; i < aOwner.Count; ++i)
                        {
                            propBlockMultiple.SetColor(m_ShaderColor[i], aOwner[i].PlayerColor);
                        }                        
                        // Image and tiling are chosen by owner count; 3 owners use index 2 of both
                        // arrays.
                        propBlockMultiple.SetTexture("_T1Texture", MonoSingleton<GameManager>.Instance.Game.Board.m_RegionViewerImage[aOwner.Count - 1]);
                        propBlockMultiple.SetFloat("_Tiling", MonoSingleton<GameManager>.Instance.Game.Board.m_RegionViewerTiling[aOwner.Count - 1]);

                        MonoSingleton<GameManager>.Instance.Game.m_RegionViewerMultiMaterialPropertyBlocks[key] = propBlockMultiple;
                    }
                    MaterialPropertyBlock propBlock = MonoSingleton<GameManager>.Instance.Game.m_RegionViewerMultiMaterialPropertyBlocks[key];
                    m_RegionViewerRenderer.SetPropertyBlock(propBlock);
                }
            }
        }
    }

    public void DeactivateRegionViewer(bool aForceRefresh = false)
    {
        if (m_RegionViewerRenderer == null)
            return;

        if (aForceRefresh || MonoSingleton<GameManager>.Instance.Game.IsMainThread)
        {
            // Hides the viewer only if it is currently active.
            if (m_RegionViewerRenderer.gameObject.activeSelf)
            {
                m_RegionViewerRenderer.gameObject.SetActive(false);
            }
        }
    }

    public bool AcceptMeepleType(EMeepleType aMeepleType)
    {
        // The enum is cast to int so its value can be tested as a bit in the mask.
        return MeepleType.HasFlag((int)aMeepleType);
    }
}
