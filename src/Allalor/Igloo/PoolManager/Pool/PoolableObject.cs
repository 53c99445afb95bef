using UnityEngine;

namespace Allalor.Igloo.PoolManager.Pool
{
    /// <summary>
    /// Marks a prefab whose instances the pool manager keeps for reuse.
    /// </summary>
    public class PoolableObject : MonoBehaviour
    {
    }
}
