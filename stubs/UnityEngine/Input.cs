// Stand-in for the engine's Input: keys, mouse and touches fed by the host between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public partial class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        private static readonly List<KeyCode> s_PendingPress = new List<KeyCode>(), s_PendingRelease = new List<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static List<Touch> s_Touches = new List<Touch>();

        // Host side: a key goes down before the next frame and up before the frame after it.
        public static void PressKey(KeyCode key) { s_PendingPress.Add(key); }
        public static void SetTouches(IEnumerable<Touch> touches) { s_Touches = touches.ToList(); }

        // Called by the player loop at the start of each frame.
        internal static void NextFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_PendingRelease) if (s_Held.Remove(k)) s_Up.Add(k);
            s_PendingRelease.Clear();
            foreach (KeyCode k in s_PendingPress) if (s_Held.Add(k)) { s_Down.Add(k); s_PendingRelease.Add(k); }
            s_PendingPress.Clear();
            s_PendingRelease.RemoveAll(k => !s_Held.Contains(k));
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        /// <summary>
        /// No smoothing here: GetAxis returns the raw value, while Unity's GetAxis eases toward the
        /// input by the axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        /// <summary>
        /// An axis name that was never set gives 0 here, unlike Unity, which throws for an axis not
        /// set up in the input manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }
}
