// Stand-in for the node editor's combo-box helper: NodeEditorPopup keeps its selection; with no editor GUI it never opens.
using UnityEngine;

namespace NodeEditorFramework
{
    [System.Serializable]
    public class NodeEditorPopup
    {
        public bool isClickedComboButton;
        public int selectedItemIndex;

        public int List(Rect rect, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
        {
            return selectedItemIndex;
        }
    }
}
