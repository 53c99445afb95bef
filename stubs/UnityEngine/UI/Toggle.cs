// Stand-in for the engine's UI: Toggle (isOn, its group, onValueChanged), check mark shown by alpha.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None, Fade }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value); }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null)
            {
                // Enabling a toggle that is on does not switch the group's others off here;
                // Unity's enable also notifies the group.
                m_Group.RegisterToggle(this);
            }
            ShowCheckMark();
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup)
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            m_Group = newGroup;
            if (m_Group != null && IsActive())
            {
                m_Group.RegisterToggle(this);
            }
            if (m_Group != null && m_IsOn && IsActive())
            {
                m_Group.NotifyToggleOn(this);
            }
        }

        // A toggle in a group that allows no switch-off stays on when it is the one that is on.
        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            // A refused switch-off returns with no callback; Unity sets the toggle back on and
            // still invokes onValueChanged with true.
            if (!value && m_Group != null && m_Group.isActiveAndEnabled && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this) && IsActive())
            {
                return;
            }
            m_IsOn = value;
            if (m_IsOn && m_Group != null && IsActive())
            {
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            ShowCheckMark();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        private void ShowCheckMark()
        {
            if (graphic != null)
            {
                // The check mark's alpha changes at once whatever toggleTransition says; Unity
                // fades it briefly when the transition is Fade.
                graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }
}
