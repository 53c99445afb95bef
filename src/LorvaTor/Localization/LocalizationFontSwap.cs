/*
 * Serializable settings data: for one language id, a list of font pairs naming which font to
 * replace and which font replaces it. FontSwap takes the first matching pair.
 */
using System.Collections.Generic;
using TMPro;

namespace LorvaTor.Localization
{
    [System.Serializable]
    public class LocalizationFontSwap
    {
        public string                          LanguageID          = string.Empty;
        public List<LocalizationFontSwapInfo>     SwapInformations    = new List<LocalizationFontSwapInfo>();
    }
    
    [System.Serializable]
    public class LocalizationFontSwapInfo
    {
        public TMP_FontAsset ReplaceeFont;
        public TMP_FontAsset ReplacerFont;
    }
}
