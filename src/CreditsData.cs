/*
 * Serializable credits entry pairing an ECreditType with a text string.
 */
using System;

[Serializable]
public class CreditsData
{
    public ECreditType m_TextEntryType;
    public string m_TextLoc;
}
