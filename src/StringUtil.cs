/*
 * Checks text entered in account forms. Mail is tested against an anchored regular expression.
 * Login and password lengths are tested against minimum and maximum values from the application
 * configuration. Logins are also rejected if any forbidden character appears. Null or empty input
 * is always invalid.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class StringUtil
{
	/// <summary>
	/// A single character from this class anywhere in the login makes it invalid.
	/// </summary>
	private const string PATTERN_LOGIN = "[()#|@^*%�!?:;.,$~]";

	private const string PATTERN_MAIL =
        @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";

	/// <summary>
	/// Validate the specified email address.
	/// </summary>
	/// <param name="aString">The e-mail address to validate.</param>
	/// <returns>true if email address is valid otherwise false.</returns>
	public static bool IsValidMail(string aString)
	{
		if (string.IsNullOrEmpty(aString))
		{
			return false;
		}
		return Regex.IsMatch(aString, PATTERN_MAIL, RegexOptions.IgnoreCase);
	}

	/// <summary>
	/// Validate a login based on some rules.
	/// </summary>
	/// <param name="aString">The login to validate.</param>
	/// <returns>true if login is valid, otherwise false.</returns>
	public static bool IsValidLogin(string aString)
	{
		if (string.IsNullOrEmpty(aString))
		{
			return false;
		}
		// Both bounds are inclusive, with x as the minimum and y as the maximum; with bounds 3 and
		// 16, lengths 3 and 16 pass and 2 fails.
		if (aString.Length < ApplicationManager.Instance.Configuration.AccountConfig.m_Login.x || aString.Length > ApplicationManager.Instance.Configuration.AccountConfig.m_Login.y)
		{
			return false;
		}

		//check for forbidden characters
		return !(Regex.IsMatch(aString, PATTERN_LOGIN, RegexOptions.IgnoreCase | RegexOptions.Singleline));
	}

	/// <summary>
	/// Validate a password.
	/// </summary>
	/// <param name="aString">The password to validate.</param>
	/// <returns>true if the password is valid, otherwise false.</returns>
	public static bool IsValidPassword(string aString)
	{
		if (string.IsNullOrEmpty(aString))
		{
			return false;
		}
		// Passwords are checked only by length; any characters are allowed.
		if (aString.Length < ApplicationManager.Instance.Configuration.AccountConfig.m_Password.x || aString.Length > ApplicationManager.Instance.Configuration.AccountConfig.m_Password.y)
		{
			return false;
		}
		return true;
	}
}
