/*
 * Localization callback that replaces the {PLAYER_COLOR} placeholder in the main translation with
 * the translation of the term "Color/Red". It does nothing when the main translation is empty.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	public class CallbackNotification : MonoBehaviour 
	{
		public void OnModifyLocalization ()
		{
			if (string.IsNullOrEmpty(Localize.MainTranslation))
				return;

			// Translate just some terms
			string tColor = LocalizationManager.GetTermTranslation("Color/Red");

			Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", tColor);
		}
	}
}
