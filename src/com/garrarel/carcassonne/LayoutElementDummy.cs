/*
 * Stands in for a Text during layout. When enabled, even in edit mode, it copies the text's layout
 * sizes into its own settable properties and hides the text, so the layout keeps the space the
 * text would take.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.garrarel.carcassonne
{
    [ExecuteInEditMode]
    public class LayoutElementDummy : MonoBehaviour, ILayoutElement
    {
        #region ILayoutElement implementation
        public Text m_Target;

        public float flexibleHeight { get; set; }

        public float flexibleWidth { get; set; }

        public int layoutPriority { get; set; }

        public float minHeight { get; set; }

        public float minWidth { get; set; }

        public float preferredHeight { get; set; }

        public float preferredWidth { get; set; }

        public void CalculateLayoutInputHorizontal()
        {

        }

        public void CalculateLayoutInputVertical()
        {

        }
        #endregion

        private void OnEnable()
        {
            if (m_Target)
            {
                flexibleHeight = m_Target.flexibleHeight;
                flexibleWidth = m_Target.flexibleWidth;
                layoutPriority = m_Target.layoutPriority;
                // As in the live version, minimum height takes the preferred height. The copied
                // values stay fixed until the next enable.
                minHeight = m_Target.preferredHeight;
                minWidth = m_Target.minWidth;
                preferredHeight = m_Target.preferredHeight;
                preferredWidth = m_Target.preferredWidth;

                m_Target.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            // The text is shown again only when this GameObject itself was deactivated, not when
            // just the component is disabled.
            if (m_Target && !gameObject.activeSelf)
            {
                m_Target.gameObject.SetActive(true);
            }
        }
    }
}
