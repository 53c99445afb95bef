/*
 * Serializable configuration that adds three integer game settings to GameConfigurationData; the
 * constructor only runs the base constructor.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CarcGameConfigurationData : GameConfigurationData
{
    #region Attributes

    public int GameVersions;
    public int GameOptions;
    public int PrivateGameCreator;

    #endregion // Attributes
    
    #region Constructors

    public CarcGameConfigurationData() : base()
    {
    }
    
    #endregion Constructors
}
