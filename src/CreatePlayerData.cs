/*
 * Serializable pairing of a player type with the sprite shown for it.
 */
using System;
using UnityEngine;

[Serializable]

public class CreatePlayerData
{
    public ECreatePlayerType m_PlayerType;
    public Sprite m_PlayerSprite;
}
