// Stand-in for the engine's QualitySettings: the project's three quality levels (the code counts 0 to 2) and the current one, kept in the player's preferences (a file in the data folder) across starts.
namespace UnityEngine
{
    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    public sealed class QualitySettings : Object
    {
        private static string Store => System.IO.Path.Combine(Application.persistentDataPath ?? "", "UnityGraphicsQuality");

        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel()
        {
            return System.IO.File.Exists(Store) && int.TryParse(System.IO.File.ReadAllText(Store), out int level) ? level : 2;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            System.IO.File.WriteAllText(Store, Mathf.Clamp(index, 0, names.Length - 1).ToString());
        }
    }
}
