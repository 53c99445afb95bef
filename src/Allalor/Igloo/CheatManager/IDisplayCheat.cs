using System.Collections.Generic;

namespace Allalor.Igloo.CheatManager
{
    /// <summary>
    /// Shows the cheats that the cheat manager found.
    /// </summary>
    public interface IDisplayCheat
    {
        void SetContent(List<CheatManager.MethodCheat> aMethodes);
        void SetCategories(List<CheatManager.CategoryCheat> aCategories);
        void HideContent();
        void ShowContent();
    }
}
