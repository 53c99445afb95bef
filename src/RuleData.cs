/*
 * Serializable rule entries, each pairing a text entry type with an optional sprite and
 * localization text, listed under a rule type.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RuleData
{
        public ETextEntryType m_TextEntryType;
        public Sprite m_Image = null;
        public string m_TextLoc;
}

public class RuleDataHandler : MonoBehaviour 
{
        public ERulesType m_RuleType;

        /// <summary>
        /// Still serialized, but not shown in the inspector.
        /// </summary>
        [HideInInspector]
        public List<RuleData> m_RulesData;
}
