/*
 * Plain serialized account values with no logic of their own, edited in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class AccountConfiguration
{
    [Header("Restrictions")]
    public Vector2 m_Login;
    public Vector2 m_Password;
    public bool m_SerachPlayer;
    public int m_MaxMinuteAvatarValide;
}
