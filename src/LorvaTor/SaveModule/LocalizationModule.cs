/*
 * A save-module component whose initialization passes its settings asset to
 * LocalizationInterface.Init.
 */
using LorvaTor.Localization;

namespace LorvaTor.SaveModule
{
	public class LocalizationModule : BaseModule
    {
        public LocalizationSettings Settings;

        protected override void Initialize()
        {
            LocalizationInterface.Init(Settings);
        }

        public override string GetModuleDescription()
        {
            return "Module used to instantiate and set certain parameters for localization. ";
        }
    }
}
