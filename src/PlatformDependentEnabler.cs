using UnityEngine;

public class PlatformDependentEnabler : MonoBehaviour {


	void Awake ()
    {
        EnableOnPlatforms[] enableOnPlatformsList = gameObject.GetComponentsInChildren<EnableOnPlatforms>(true);

        foreach (EnableOnPlatforms enableOnPlatforms in enableOnPlatformsList)
        {
            for (int i = 0; i < enableOnPlatforms.m_Platforms.Count; ++i)
            {
                
                if (enableOnPlatforms.m_Platforms[i] == EnableOnPlatforms.EPlatform.Android)
                {
                    enableOnPlatforms.gameObject.SetActive(true);
                    break;
                }
            }
        }           
    }	
}
