// Stand-in for the engine's QualitySettings: the project's three quality levels (the code counts 0 to 2) and the current one, kept.
namespace UnityEngine
{
    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    public sealed class QualitySettings : Object
    {
        private static int s_Level = 2;

        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
