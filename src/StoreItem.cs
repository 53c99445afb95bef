/*
 * Serializable inspector data for one store entry: localisation keys, the expansion it sells, its
 * images and its availability flags.
 */
using System;
using UnityEngine;

[Serializable]
public class StoreItem
{
	[Header("General")]
	public string TitleKey;

	public string DescKey;

	public EGameVersion Item;

	public Sprite Img;

	public Sprite Logo;

	public bool CanBePurchased;

	public bool VisibleOnStore;

	public bool GiveWithVELSAVIKAccount;
}
