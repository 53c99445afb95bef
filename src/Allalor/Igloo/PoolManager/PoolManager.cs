/*
 * Recycles prefab instances: each instance made here is recorded with its prefab, parked inactive
 * under the manager in a per-prefab queue, and reactivated when asked for. CreateAndPoolInstance
 * fills a queue ahead of time, GetObjectInstance takes the oldest parked instance or creates one,
 * and ReturnObjectInstance parks it again under the prefab it was made from.
 */
using System.Collections.Generic;
using UnityEngine;
using Allalor.Igloo.PoolManager.Pool;

namespace Allalor.Igloo.PoolManager
{
    /// <summary>
    /// Keeps inactive instances of prefabs for reuse: a pool per prefab, filled ahead of time,
    /// taken from (a new instance when it is empty) and given back to.
    /// </summary>
    public class PoolManager : MonoExtension.MonoSingleton<PoolManager>
    {
        private readonly Dictionary<GameObject, Queue<GameObject>> m_Pools = new Dictionary<GameObject, Queue<GameObject>>();
        /// <summary>
        /// Records every instance created here; entries leave only in ClearPool, so an instance
        /// still out in use keeps its prefab across a clear.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> m_PrefabByInstance = new Dictionary<GameObject, GameObject>();

        public void CreateAndPoolInstance(PoolableObject aPrefab, int aQuantity)
        {
            GameObject prefab = aPrefab.gameObject;
            // A quantity of zero or less creates nothing.
            for (int i = 0; i < aQuantity; i++)
            {
                GameObject instance = CreateInstance(prefab);
                Store(prefab, instance);
            }
        }

        public GameObject GetObjectInstance(GameObject aPrefab)
        {
            Queue<GameObject> pool;
            GameObject instance = null;
            // An instance that was destroyed while kept (returned from an object on its way out) is dropped, not handed out.
            while (instance == null && m_Pools.TryGetValue(aPrefab, out pool) && pool.Count > 0) instance = pool.Dequeue();
            // An empty or unknown pool gives a fresh instance; the prefab's queue appears only
            // when something is stored for it.
            if (instance == null) instance = CreateInstance(aPrefab);
            instance.SetActive(true);
            return instance;
        }

        public void ReturnObjectInstance(GameObject aInstance)
        {
            GameObject prefab;
            // An object not made by this manager is destroyed rather than pooled.
            if (!m_PrefabByInstance.TryGetValue(aInstance, out prefab))
            {
                Destroy(aInstance);
                return;
            }
            Store(prefab, aInstance);
        }

        public void ClearPool(GameObject aPrefab)
        {
            Queue<GameObject> pool;
            if (!m_Pools.TryGetValue(aPrefab, out pool))
            {
                return;
            }
            while (pool.Count > 0)
            {
                GameObject instance = pool.Dequeue();
                m_PrefabByInstance.Remove(instance);
                Destroy(instance);
            }
            m_Pools.Remove(aPrefab);
        }

        private GameObject CreateInstance(GameObject aPrefab)
        {
            GameObject instance = Instantiate(aPrefab);
            m_PrefabByInstance[instance] = aPrefab;
            return instance;
        }

        private void Store(GameObject aPrefab, GameObject aInstance)
        {
            aInstance.SetActive(false);
            // Parked instances sit under the manager's transform; GetObjectInstance leaves that
            // parent as it is.
            aInstance.transform.SetParent(transform);
            Queue<GameObject> pool;
            if (!m_Pools.TryGetValue(aPrefab, out pool))
            {
                pool = new Queue<GameObject>();
                m_Pools.Add(aPrefab, pool);
            }
            pool.Enqueue(aInstance);
        }
    }
}
