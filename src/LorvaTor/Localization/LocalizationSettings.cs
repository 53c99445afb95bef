/*
 * An asset holding the per-language font replacement lists that FontSwap reads.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorvaTor.Localization
{
    public class LocalizationSettings : ScriptableObject
    {
        public List<LocalizationFontSwap> FontSwaps = new List<LocalizationFontSwap>();
    }
}
