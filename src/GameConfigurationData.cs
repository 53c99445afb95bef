using System;
using Allalor.Igloo.PoolManager;
using UnityEngine;

/// <summary>
/// Abstract base with no members; derived classes supply all the data.
/// </summary>
[Serializable]
public abstract class GameConfigurationData
{
    /// <summary>
    /// Protected, so only derived classes can call it.
    /// </summary>
    protected GameConfigurationData()
    {
    }
}
