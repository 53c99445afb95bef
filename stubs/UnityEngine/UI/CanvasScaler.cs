// Stand-in for the engine's UI: CanvasScaler (reference resolution and match; the canvas scale factor follows the screen).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] protected ScaleMode m_UiScaleMode;
        [SerializeField] protected float m_ScaleFactor = 1f;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] protected float m_MatchWidthOrHeight;

        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; Apply(); } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; Apply(); } }

        protected override void OnEnable()
        {
            base.OnEnable();
            Apply();
        }

        // Scale with screen size mixes the width and height ratios logarithmically, as the engine does.
        private void Apply()
        {
            // Runs only on enable and from the two setters, where Unity recomputes each frame;
            // ConstantPhysicalSize uses m_ScaleFactor here, not the screen dpi as in Unity.
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0f && m_ReferenceResolution.y > 0f)
            {
                float w = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2f);
                float h = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2f);
                canvas.scaleFactor = Mathf.Pow(2f, Mathf.Lerp(w, h, m_MatchWidthOrHeight));
            }
            else
            {
                canvas.scaleFactor = m_ScaleFactor;
            }
        }
    }
}
