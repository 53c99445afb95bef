/*
 * Serializable holders for rules screen data: a tab's game version, rules type, key and animator,
 * and the options used when opening the screen.
 */
using TorsaNix.Foundation;
using allalor.screenmanager;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class RuleScreenTabData
{
    public EGameVersion m_GameExpansion;
    public ERulesType m_Expansion;
    public string m_Key;
    public ButtonAnimator m_Animator;
}

[System.Serializable]
public class RuleScreenInfos
{
    public ERulesType m_ExpansionOpen;
    public bool m_JustCloseScreen;
    public System.Action m_CallbackClose;
    public bool m_PopupMode;
}
