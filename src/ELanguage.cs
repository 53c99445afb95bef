/*
 * Game languages, each tagged with a culture code and the engine's system language, both readable
 * through GetAttributeExt on the member.
 */
using UnityEngine;

// Same order as SettingsData.m_Language (IglooSaveGameManager: 0 English .. 4 Spanish).
public enum ELanguage
{
    [Language("en-US", SystemLanguage.English)]
    English,
    [Language("fr-FR", SystemLanguage.French)]
    French,
    [Language("it-IT", SystemLanguage.Italian)]
    Italian,
    [Language("de-DE", SystemLanguage.German)]
    German,
    [Language("es-ES", SystemLanguage.Spanish)]
    Spanish
}
