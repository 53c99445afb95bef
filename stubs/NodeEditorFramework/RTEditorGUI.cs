// Stand-in for the Node Editor Framework: RTEditorGUI fields; with no editor GUI a field keeps its value.
using UnityEngine;

namespace NodeEditorFramework.Utilities
{
    public static class RTEditorGUI
    {
        public static float FloatField(string label, float value)
        {
            return value;
        }

        public static float FloatField(GUIContent label, float value)
        {
            return value;
        }

        public static int IntField(GUIContent label, int value)
        {
            return value;
        }
    }
}
