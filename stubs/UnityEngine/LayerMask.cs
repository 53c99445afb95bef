// Stand-in for the engine's LayerMask: the built-in layers, and the project's layers numbered as they are first named.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        private static readonly string[] s_Names = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        // The project's layer settings are not here: a new name takes the next free user layer (8 and up).
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = System.Array.IndexOf(s_Names, layerName);
            if (i >= 0) return i;
            for (i = 8; i < 32; i++)
            {
                if (s_Names[i] == null) { s_Names[i] = layerName; return i; }
            }
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
