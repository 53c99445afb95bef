/*
 * A singleton that swaps one tracked scene for another, with each scene loaded additively. A
 * change checks the mapping and raises OnChangeSceneBegin. It can then spawn a copy of the loading
 * blocker and wait for its out animation. Next it loads a placeholder scene, unloads the current
 * scene, frees unused assets, loads the new scene and drops the placeholder. After that it plays
 * the in animation, destroys the blocker, and raises OnChangeSceneEnd and the callback.
 * m_CurrentScene is the only state carried from one change to the next, and it decides what the
 * next change unloads.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoSingleton<GameSceneManager>
{
    [SerializeField]
    private SceneMap m_Scenes;

    [SerializeField]
    private BaseLoadingBlocker m_LoadingBlocker;

    public string CurrentScene
    {
        get { return m_CurrentScene; }
    }

    public Action<string, string> OnChangeSceneBegin;

    public Action<string, string> OnChangeSceneEnd;

    public Action<BaseLoadingBlocker> OnTransitionOutStart;

    public Action<BaseLoadingBlocker> OnTransitionInStart;

    private string m_EmptyScene = "EmptyScene";

	private string m_CurrentScene = string.Empty;

	public SceneData GetScene(EScene aScene)
	{
		return m_Scenes.GetScene(aScene);
	}

    protected override void Init()
    {
        // Requires the map to hold an entry for EScene.InitialScene; otherwise GetScene returns
        // null and reading SceneName throws.
        m_CurrentScene = m_Scenes.GetScene(EScene.InitialScene).SceneName;

        if (m_LoadingBlocker == null)
        {
            Debug.LogWarning("SeasonsSceneManager::ChangeScene loading not instantiate ");
        }
    }

    /// <summary>
    /// The caller can yield on this to resume after the whole change and callback have run;
    /// ChangeSceneWithoutTransition starts the same work and returns at once.
    /// </summary>
    public IEnumerator ChangeSceneWithoutTransitionAsync(EScene aNewSceneToLoad, Action aCallback = null)
    {
        yield return StartCoroutine(ChangeScene_Internal(aNewSceneToLoad, false, aCallback));
    }

    public void ChangeSceneWithoutTransition(EScene aNewSceneToLoad, Action aCallback = null)
    {
        StartCoroutine(ChangeScene_Internal(aNewSceneToLoad, false, aCallback));
    }

	public void ChangeScene(EScene aNewSceneToLoad)
	{
        StartCoroutine(ChangeScene_Internal(aNewSceneToLoad, true));
	}

	private IEnumerator ChangeScene_Internal(EScene aNewSceneToLoad, bool aUseLoadingScreen, Action aCallback = null){
        var loading = (BaseLoadingBlocker)null;

        // Taken from Unity's active scene, not from m_CurrentScene; the additive loads here do not
        // change the active scene, so the two names can differ.
        var previusScene = SceneManager.GetActiveScene().name;
        // An unmapped identifier ends the change silently: no events, no transition and no
        // callback.
        if (!m_Scenes.Scenes.Any(s => s.SceneType == aNewSceneToLoad))
			yield break;

		var sceneName = m_Scenes.GetScene(aNewSceneToLoad).SceneName;
        if (OnChangeSceneBegin != null)
        {
            OnChangeSceneBegin.Invoke(previusScene, sceneName);
        }

        if (aUseLoadingScreen && m_LoadingBlocker != null)
        {
            // A fresh copy is made under this manager for each change and destroyed when the
            // change ends.
            loading = Instantiate(m_LoadingBlocker, transform);
            if (loading != null)
            {
                loading.PlayTransitionOut();
                if (OnTransitionOutStart != null)
                {
                    OnTransitionOutStart.Invoke(loading);
                }
                // Waits frame by frame until the blocker reports that the out animation has ended,
                // so the screen is covered before any unloading starts.
                while (!loading.AnimOutIsFinished)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
       

        // The placeholder keeps another scene loaded while the current one is unloaded, because
        // Unity will not unload the last loaded scene; the scene must be in the build.
        yield return SceneManager.LoadSceneAsync(m_EmptyScene, LoadSceneMode.Additive);

		// On the first change this is the initial scene name set in Init.
		if (!string.IsNullOrEmpty(m_CurrentScene))
			yield return SceneManager.UnloadSceneAsync(m_CurrentScene);

		// Runs after the old scene is gone and before the new one loads, so the old scene's assets
		// are released before new ones arrive.
		yield return Resources.UnloadUnusedAssets();
		GC.Collect();

        // An empty name only logs an error; the change goes on and m_CurrentScene becomes empty,
        // so the next change skips the unload step.
        if (!string.IsNullOrEmpty(sceneName))
            yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        else
            Debug.LogError("GameSceneManager::ChangeScene_Internal invalid name");

		yield return SceneManager.UnloadSceneAsync(m_EmptyScene);

        m_CurrentScene = sceneName;

        if (aUseLoadingScreen && loading!=null)
        {
            loading.PlayTransitionIn();
            if (OnTransitionInStart != null)
            {
                OnTransitionInStart.Invoke(loading);
            }
            while (!loading.AnimInIsFinished)
            {
                yield return new WaitForEndOfFrame();
            }
            // One extra frame after the in animation ends, before the overlay is destroyed.
            yield return new WaitForEndOfFrame();
            DestroyImmediate(loading.gameObject);
        }

        // Receives the active scene name captured at the start, together with the newly loaded
        // scene.
        if (OnChangeSceneEnd != null)
        {
            OnChangeSceneEnd.Invoke(previusScene, m_CurrentScene);
        }

        if (aCallback != null)
        {
            aCallback();
        }
    }

    /// <summary>
    /// Loads a scene additively without touching m_CurrentScene, so a later ChangeScene does not
    /// unload it.
    /// </summary>
    public IEnumerator AddScene(EScene aNewSceneToLoad)
    {
        if (!m_Scenes.Scenes.Any(s => s.SceneType == aNewSceneToLoad))
            yield break;

        var sceneName = m_Scenes.GetScene(aNewSceneToLoad).SceneName;
        yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
    }

    public IEnumerator HideCurrentScene()
    {
        if (m_CurrentScene != string.Empty)
        {
            // Uses the synchronous UnloadScene and leaves m_CurrentScene set to the same name.
            yield return SceneManager.UnloadScene(m_CurrentScene);
        }
    }
}
