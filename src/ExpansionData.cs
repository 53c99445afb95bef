/*
 * Serializable data pairing a game expansion with its sprites and localization keys.
 */
using System;
using UnityEngine;

[Serializable]
public class ExpansionData
{
	public EGameVersion m_Expansion;

	public Sprite m_ShieldSprite;

	public Sprite m_SquareSprite;

	public string m_NameLocId;

	public string m_DescriptionLocId;
}
