// Stand-in for I2 Localization: TermsPopup, the inspector attribute that offers a term list.
using UnityEngine;

namespace I2.Loc
{
    public class TermsPopup : PropertyAttribute
    {
        public TermsPopup(string filter = "")
        {
            Filter = filter;
        }

        public string Filter { get; private set; }
    }
}
