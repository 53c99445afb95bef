/*
 * Adds per-platform mobile product names and the Unity IAP product type to the shared store entry
 * data.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class StoreItem_Mobile : StoreItem
{
	[Header("Mobile")]
	public EIAP_Unified_Mobile Product_Name_Unified;

	public EIAP_IOS_Mobile Product_Name_IOS;

	public EIAP_Android_Mobile Product_Name_Android;

	public ProductType Product_Type;
}
