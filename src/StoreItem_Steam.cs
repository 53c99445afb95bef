/*
 * Adds the Steam app and package identifiers and a key string to the store data.
 */
using System;

[Serializable]
public class StoreItem_Steam : StoreItem
{
	public EIAP_SteamAppID Steam_AppID;

	public EIAP_SteamPackageID Steam_PackageID;

	public string Steam_Key;
}
