using System.Collections;
using UnityEngine;

/// <summary>
/// Gives a pooled effect back to the pool manager after a delay.
/// </summary>
public class AutoReturnToPool : MonoBehaviour
{
    public void Init(float aDelay)
    {
        StopAllCoroutines();
        StartCoroutine(ReturnAfter(aDelay));
    }

    private IEnumerator ReturnAfter(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);
        Allalor.Igloo.PoolManager.PoolManager.Instance.ReturnObjectInstance(gameObject);
    }
}
