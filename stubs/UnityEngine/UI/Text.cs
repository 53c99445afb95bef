// Stand-in for the engine's UI: Text (string, font, size, alignment), no drawing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private bool m_BestFit;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }

        // No glyphs here: a character is half the font size wide and a line the font size high.
        public virtual float minWidth { get { return 0f; } }
        /// <summary>
        /// Rich-text tags count as characters, and neither the font nor best fit changes the size,
        /// whereas Unity measures the generated glyphs.
        /// </summary>
        public virtual float preferredWidth { get { float w = 0f; foreach (string l in m_Text.Split('\n')) w = Mathf.Max(w, l.Length * m_FontSize * 0.5f); return w; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * m_FontSize; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }
}
