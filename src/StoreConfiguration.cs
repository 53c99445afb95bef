/*
 * Two boolean store switches set in the inspector, with no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class StoreConfiguration
{
	public bool UseSteamShop;
    public bool UseSteamLiveShop;
}
