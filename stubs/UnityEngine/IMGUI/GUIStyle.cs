// Stand-in for the engine's immediate-mode GUI styles: GUIStyle, GUIStyleState, GUIContent, GUISkin, GUILayoutOption, RectOffset.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        /// <summary>
        /// These are public fields here; Unity exposes them as properties and also has a
        /// constructor taking all four.
        /// </summary>
        public int left, right, top, bottom;

        public RectOffset() { }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public string name = "";
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent("");

        public GUIContent() : this("") { }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }
}
