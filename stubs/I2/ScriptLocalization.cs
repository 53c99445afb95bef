// Stand-in for I2 Localization: ScriptLocalization.Get.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string term)
        {
            return LocalizationManager.GetTermTranslation(term);
        }
    }
}
