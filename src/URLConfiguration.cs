/*
 * Link settings for account and social pages. The Twitter and forgot-password getters pick a
 * localized URL from the language stored in the save-game manager's settings, so that singleton
 * must already exist.
 */
using System;
using UnityEngine;

[Serializable]
public class URLConfiguration
{
    [Header("Forgot Password")]
	public string m_URLForgotPassword_EN;
	public string m_URLForgotPassword_FR;
	public string m_URLForgotPassword_DE;

	[Header("Social Network")]
	public string m_URLFacebook;
	public string m_URLFacebookMobile;
	public string m_URLYoutube;
	public string m_URLInstagram;
	public URLTwitterConfiguration m_URLTwitter;

	[Serializable]
	public class URLTwitterConfiguration
	{
		public string EN;
		public string FR;
		public string Defaulft;


		public string GetURLTwitter()
		{
			// English and French have their own links. Every other language, German included, gets
			// Defaulft.
			switch (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Language)
			{
				case (int)SYSTEM_LANGUAGE.ENGLISH:
					return EN;
				case (int)SYSTEM_LANGUAGE.FRENCH:
					return FR;
				default:
					return Defaulft;
			}
		}
	}

	/// <summary>
	/// Returns the URL for the forgot password page, depending on the language.
	/// </summary>
	public string GetURLForgotPassword()
	{
		// French and German map to their own pages. All other languages fall back to the English
		// one.
		switch (MonoSingleton<IglooSaveGameManager>.Instance.DataSettings.m_Language)
		{
			case (int)SYSTEM_LANGUAGE.FRENCH:
				return m_URLForgotPassword_FR;
			case (int)SYSTEM_LANGUAGE.GERMAN:
				return m_URLForgotPassword_DE;
			default:
				return m_URLForgotPassword_EN;
		}
	}
}
