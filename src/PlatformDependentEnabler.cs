/*
 * On Awake, activates every EnableOnPlatforms object under this one, inactive ones included, whose
 * platform list contains the current platform. It never deactivates anything.
 */
using UnityEngine;

public class PlatformDependentEnabler : MonoBehaviour {


	void Awake ()
    {
        EnableOnPlatforms[] enableOnPlatformsList = gameObject.GetComponentsInChildren<EnableOnPlatforms>(true);
        // Android and iPhone map to their own values; every other runtime platform, the editor
        // included, counts as Standalone.
        EnableOnPlatforms.EPlatform platform = Application.platform == RuntimePlatform.Android ? EnableOnPlatforms.EPlatform.Android
            : Application.platform == RuntimePlatform.IPhonePlayer ? EnableOnPlatforms.EPlatform.IOS : EnableOnPlatforms.EPlatform.Standalone;

        foreach (EnableOnPlatforms enableOnPlatforms in enableOnPlatformsList)
        {
            for (int i = 0; i < enableOnPlatforms.m_Platforms.Count; ++i)
            {
                
                if (enableOnPlatforms.m_Platforms[i] == platform)
                {
                    enableOnPlatforms.gameObject.SetActive(true);
                    break;
                }
            }
        }           
    }	
}
