// Stand-in for the engine's UI: ScrollRect (content placed within the viewport by normalized position).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        /// <summary>
        /// Movement type, sensitivity and scrollbar visibility are only stored: the stub has no
        /// dragging, wheel scrolling, inertia or clamping, which Unity applies every frame.
        /// </summary>
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollbarVisibility m_HorizontalScrollbarVisibility;
        [SerializeField] private ScrollbarVisibility m_VerticalScrollbarVisibility;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollbarVisibility horizontalScrollbarVisibility { get { return m_HorizontalScrollbarVisibility; } set { m_HorizontalScrollbarVisibility = value; } }
        public ScrollbarVisibility verticalScrollbarVisibility { get { return m_VerticalScrollbarVisibility; } set { m_VerticalScrollbarVisibility = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        // The content's lower edge and size, in the view's space (the content sits inside the view).
        private void ContentSpan(int axis, out float min, out float size)
        {
            Rect r = m_Content.rect;
            Vector3 p = viewRect.InverseTransformPoint(m_Content.position);
            // The content's own rect is used unscaled and unrotated, plus its position; Unity
            // measures the content's corners in the view's space, so scaled content spans
            // differently there.
            min = (axis == 0 ? r.xMin : r.yMin) + p[axis];
            size = axis == 0 ? r.width : r.height;
        }

        // 0 when the content's lower edge meets the view's, 1 when its upper edge does.
        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Rect view = viewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin;
            float viewSize = axis == 0 ? view.width : view.height;
            ContentSpan(axis, out float min, out float size);
            if (size <= viewSize)
            {
                return viewMin > min ? 1f : 0f;
            }
            return (viewMin - min) / (size - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Rect view = viewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin;
            float viewSize = axis == 0 ? view.width : view.height;
            ContentSpan(axis, out float min, out float size);
            float offset = viewMin - value * Mathf.Max(0f, size - viewSize) - min;
            if (Mathf.Abs(offset) > 0.01f)
            {
                Vector3 lp = m_Content.localPosition;
                lp[axis] += offset;
                m_Content.localPosition = lp;
                Scrollbar bar = axis == 0 ? m_HorizontalScrollbar : m_VerticalScrollbar;
                if (bar != null)
                {
                    bar.SetValueWithoutNotify(Mathf.Clamp01(value));
                }
                // The event fires at once from the setter; Unity notices the moved content in its
                // late update and invokes onValueChanged there.
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }
    }
}
