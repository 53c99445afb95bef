/*
 * Serialized entry mapping a screen type to its layer name and Resources path.
 */
using System;

[Serializable]
public class UIScreenData
{
    public EScreen m_Type;
    public string m_GUID;
    public string m_Layer = string.Empty;
    public string m_ScreenResourcePath = string.Empty;
}
