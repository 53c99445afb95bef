// Stand-in for the engine's UI: Graphic (colour, material, raycast target, cross-fades on its canvas renderer).
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] private bool m_RaycastTarget = true;
        private CanvasRenderer m_CanvasRenderer;
        private Coroutine m_Fade;

        /// <summary>
        /// Setting the colour only stores it here; Unity also marks the graphic's vertices dirty so
        /// that it redraws.
        /// </summary>
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        /// <summary>
        /// With no material set this returns null in this stub, unlike Unity, which falls back to
        /// the graphic's default material.
        /// </summary>
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = canvasRenderer.GetColor();
            c.a = alpha;
            CrossFade(c, duration, ignoreTimeScale, true);
        }

        // Moves the canvas renderer's colour to the target over the duration, on the stand-in's clock.
        private void CrossFade(Color target, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha)
            {
                target.a = canvasRenderer.GetColor().a;
            }
            if (m_Fade != null)
            {
                StopCoroutine(m_Fade);
                m_Fade = null;
            }
            if (duration <= 0f || !isActiveAndEnabled)
            {
                canvasRenderer.SetColor(target);
                return;
            }
            m_Fade = StartCoroutine(Fade(canvasRenderer.GetColor(), target, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(Color from, Color to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                canvasRenderer.SetColor(Color.Lerp(from, to, t / duration));
                yield return null;
            }
            canvasRenderer.SetColor(to);
            m_Fade = null;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
