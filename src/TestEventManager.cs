/*
 * Exercises GenericEventManager's Dispatch and DispatchAsync through public methods meant to be
 * called from UI. The cases are a plain dispatch, a handler that removes itself, a handler that
 * dispatches another event, and a handler that removes itself and then dispatches. Start adds
 * listeners for all six test events, and each handler logs its own name, so the log shows which
 * handlers ran and in what order. Handlers 2 and 5 ask to be removed the first time they run.
 */
using UnityEngine;

public class TestEventManager : MonoBehaviour
{
    public void Start()
    {
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTestDispatch, OnTestDispatch);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTestDispatch2, OnTestDispatch2);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTestDispatch3, OnTestDispatch3);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTestDispatch4, OnTestDispatch4);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTestDispatch5, OnTestDispatch5);
        MonoSingleton<GenericEventManager>.Instance.AddListener(EGlobalEvent.OnTestDispatch6, OnTestDispatch6);

    }

    private void OnTestDispatch6()
    {
        Debug.Log("OnTestDispatch6 Test");
    }
    private void OnTestDispatch5()
    {
        Debug.Log("OnTestDispatch5 Test");
        // Removes itself while its own dispatch is still in progress, then dispatches
        // OnTestDispatch6 from inside the handler, so both nested cases happen in one call.
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnTestDispatch5, OnTestDispatch5);
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTestDispatch6);
    }
    private void OnTestDispatch4()
    {
        Debug.Log("OnTestDispatch4 Test");
    }

    private void OnTestDispatch3()
    {
        Debug.Log("OnTestDispatch3 Test");
        // Dispatches OnTestDispatch4 from inside this handler, nesting one dispatch within
        // another.
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTestDispatch4);
    }

    private void OnTestDispatch2()
    {
        Debug.Log("OnTestDispatch2 Test");
        MonoSingleton<GenericEventManager>.Instance.RemoveListener(EGlobalEvent.OnTestDispatch2, OnTestDispatch2);
    }

    private void OnTestDispatch()
    {
        Debug.Log("OnTestDispatch Test");
    }

    /// <summary>
    /// The public methods below are the entry points, paired as Dispatch and DispatchAsync of the
    /// same event for each case.
    /// </summary>
    public void OnTestDispatchClicked()
    {
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTestDispatch);
    }
    public void OnTestDispatchAsyncClicked()
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnTestDispatch);
    }

    public void OnTestDispatchWithRemove()
    {
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTestDispatch2);
    }

    public void OnTestDispatchAsyncWithRemove()
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnTestDispatch2);
    }

    public void OnTestDispatchInDispatch()
    {
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTestDispatch3);
    }

    public void OnTestDispatchAsyncInDispatch()
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnTestDispatch3);
    }

    public void OnTestDispatchInDispatchRemove()
    {
        MonoSingleton<GenericEventManager>.Instance.Dispatch(EGlobalEvent.OnTestDispatch5);
    }

    public void OnTestDispatchAsyncInDispatchRemove()
    {
        MonoSingleton<GenericEventManager>.Instance.DispatchAsync(EGlobalEvent.OnTestDispatch5);
    }
}
