using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Define the attribute that defines the additionnal information for Carcassonne for every language available
/// </summary>
public class LanguageAttribute : Attribute
{
    private const string SPACE_CHARACTER_TO_REPLACE = "\u00A0";

    private string          mFullCode = null;
    private string          mShortCode = null;
    private SystemLanguage  mSystemLanguage = SystemLanguage.Unknown;
    private CultureInfo     mCultureInfo = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="LanguageAttribute"/> class
    /// based on the parameters enable for the attribute
    /// </summary>
    /// <param name="aFullCode">A full code.</param>
    /// <param name="aSystemLanguage">A system language.</param>
    public LanguageAttribute(string aFullCode, SystemLanguage aSystemLanguage)
    {
        mFullCode = aFullCode;
        mSystemLanguage = aSystemLanguage;

        CreateCultureInfo();
    }

    /// <summary>
    /// Creates the culture info.
    /// </summary>
    private void CreateCultureInfo()
    {
        mCultureInfo = CultureInfo.CreateSpecificCulture(mFullCode);

        // "\u00A0" char instead of space char resulting on tofus
        if (mCultureInfo.NumberFormat.NumberGroupSeparator == SPACE_CHARACTER_TO_REPLACE)
        {
            mCultureInfo.NumberFormat.NumberGroupSeparator = " ";
        }
    }

    /// <summary>
    /// Gets the short code of the language
    /// </summary>
    public string ShortCode
    {
        get
        {
            if (string.IsNullOrEmpty(mShortCode))
            {
                mShortCode = mFullCode;
            }
            return mShortCode;
        }
    }

    /// <summary>
    /// Gets the full code of the language
    /// </summary>
    public string FullCode
    {
        get { return mFullCode; }
    }

    /// <summary>
    /// Gets the Unity Engine System Language
    /// </summary>
    public SystemLanguage UnitySystemLanguage
    {
        get { return mSystemLanguage; }
    }

    /// <summary>
    /// Gets the culture info
    /// </summary>
    public CultureInfo CultureInfo
    {
        get { return mCultureInfo; }
    }
}
