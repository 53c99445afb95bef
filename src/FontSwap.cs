/*
 * Keeps a TextMesh Pro label's font matched to the current language. Awake subscribes to language
 * changes and applies the current language right away. On each change, the component picks the
 * replacer set for DefaultFont in that language's entry, or falls back to DefaultFont.
 */
using LorvaTor.Localization;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class FontSwap : MonoBehaviour
{
	public TMP_FontAsset DefaultFont;
	
	private TextMeshProUGUI m_TextMesh;
	
	private void Awake()
	{
		m_TextMesh = GetComponent<TextMeshProUGUI>();
		
		// Without the text component, the script never subscribes.
		if (!m_TextMesh)
			return;
		
		LocalizationInterface.OnLanguageChanged += OnLanguageChangedHandler;
		OnLanguageChangedHandler(LocalizationInterface.Language);
	}
	
	private void OnDestroy()
	{
		LocalizationInterface.OnLanguageChanged -= OnLanguageChangedHandler;
	}
	
	private void OnLanguageChangedHandler(string aNewLanguage)
	{
		// Starting from DefaultFont means that switching to a language with no entry restores it.
		var fontToSwap = DefaultFont;
		
		if (LocalizationInterface.Settings != null)
		{
			var fontSwap = LocalizationInterface.Settings.FontSwaps.Find(fs => fs.LanguageID.Equals(aNewLanguage));
			
			if (fontSwap != null)
			{
				foreach (var info in fontSwap.SwapInformations)
				{
					if (info.ReplaceeFont == DefaultFont && info.ReplacerFont != null)
					{
						fontToSwap = info.ReplacerFont;
						break;
					}
				}
			}
		}
		
		// The font is assigned only when it actually changes.
		if (m_TextMesh.font != fontToSwap)
		{
			m_TextMesh.font = fontToSwap;
		}
	}
}
