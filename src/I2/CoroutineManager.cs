/*
 * Runs coroutines from code that has no MonoBehaviour. On first use it creates a hidden
 * "_Coroutiner" host object, kept across scene loads only in play mode, and later calls reuse it.
 */
using UnityEngine;
using System.Collections;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
		public static Coroutine Start( IEnumerator coroutine )
		{
			if (mInstance == null)
			{
				GameObject go	= new GameObject("_Coroutiner");
				// Keeps the host out of the hierarchy and out of saved scenes.
				go.hideFlags |= HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();
				if (Application.isPlaying)
					DontDestroyOnLoad(go);
			}

			return mInstance.StartCoroutine(coroutine);
		}

		private static CoroutineManager mInstance = null;
	}
}
