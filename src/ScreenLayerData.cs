using System;

/// <summary>
/// Screen layer data.
/// </summary>
[Serializable]
public class ScreenLayerData
{
    public string m_LayerName;
    public bool m_BlockInputs;
    public bool m_FirstInputOnly;
}
