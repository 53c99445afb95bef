using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the platforms on which its object is shown; PlatformDependentEnabler turns it on there.
/// </summary>
public class EnableOnPlatforms : MonoBehaviour
{
    public enum EPlatform
    {
        Android,
        IOS,
        Standalone,
    }

    public List<EPlatform> m_Platforms = new List<EPlatform>();
}
