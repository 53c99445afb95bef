// Stand-in for the engine's renderers: Renderer, MeshRenderer, LineRenderer, ShadowCastingMode (state kept, nothing drawn).
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool m_OwnMaterials;
        private readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool receiveShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); m_OwnMaterials = false; }
        }

        // Reading material gives this renderer its own copies of the shared materials, as the engine does.
        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { SetFirst(value); m_OwnMaterials = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_OwnMaterials)
                {
                    m_Materials = m_Materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    m_OwnMaterials = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_OwnMaterials = true; }
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            m_Materials[0] = value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            // A null block throws here, whereas the engine takes null as clearing the renderer's
            // block.
            m_Block.Clear();
            foreach (var p in properties.m_Properties.m_Values)
            {
                m_Block.m_Properties.Put(p.Key, p.Value);
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            foreach (var p in m_Block.m_Properties.m_Values)
            {
                dest.m_Properties.Put(p.Key, p.Value);
            }
        }

        // Seen by a camera: enabled, active, and its position inside an enabled camera's view.
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || gameObject == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                foreach (Camera cam in Camera.allCameras)
                {
                    // Only the transform's position is tested against each camera, not the
                    // renderer's bounds as in the engine, so an object whose centre is off-screen
                    // counts as unseen.
                    Vector3 v = cam.WorldToViewportPoint(transform.position);
                    if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= cam.nearClipPlane && v.z <= cam.farClipPlane)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class LODGroup : Component { }

    public sealed class Font : Object
    {
        public Font() { }
    }
}
