/*
 * Builds object pools through the PoolManager singleton from the PooledObject entries set in the
 * inspector. It hands out and takes back instances by EPooledObject type, and clears those same
 * pools when the component is destroyed.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class PooledObject
{
	public Allalor.Igloo.PoolManager.Pool.PoolableObject	m_Object;
	/// <summary>
	/// Number of instances passed to CreateAndPoolInstance when InitPool builds the pool.
	/// </summary>
	public int											m_Quantity;

	[SerializeField] public EPooledObject				PooledObjectType;
}

public class PoolCreator : MonoBehaviour
{
	public PooledObject[] pooledObject;

	public PooledObject[] DebugPooledObjects;

    public void InitPool()
    {
        for (int i = 0; i < pooledObject.Length; i++)
        {
            CreateObjectPoolInstance(pooledObject[i].m_Object, pooledObject[i].m_Quantity);
        }
    }
	
	private void CreateObjectPoolInstance(Allalor.Igloo.PoolManager.Pool.PoolableObject aPoolableObject, int aQuantity)
	{
		Allalor.Igloo.PoolManager.MonoExtension.MonoSingleton<Allalor.Igloo.PoolManager.PoolManager>.Instance.CreateAndPoolInstance(aPoolableObject, aQuantity);
	}
	
	public void OnDestroy()
	{
		ClearPools();
	}
	
	public void ClearPools()
	{
		// Returns early when the PoolManager singleton is not instantiated, so no pool is cleared
		// in that case.
		if (Allalor.Igloo.PoolManager.MonoExtension.MonoSingleton<Allalor.Igloo.PoolManager.PoolManager>.IsInstantiated == false)
			return;
		
		for (int i = 0; i < pooledObject.Length; i++)
		{
			Allalor.Igloo.PoolManager.MonoExtension.MonoSingleton<Allalor.Igloo.PoolManager.PoolManager>.Instance.ClearPool(pooledObject[i].m_Object.gameObject);
		}
	}
	
	public GameObject GetObject(EPooledObject aPooledObject)
	{
		// When several entries share a type, the first one in array order is used; when none
		// match, null is returned.
		if (pooledObject.Any(p => p.PooledObjectType == aPooledObject))
		{
			PooledObject l_PooledObject = pooledObject.First<PooledObject>(p => p.PooledObjectType == aPooledObject);
			return Allalor.Igloo.PoolManager.MonoExtension.MonoSingleton<Allalor.Igloo.PoolManager.PoolManager>.Instance.GetObjectInstance(l_PooledObject.m_Object.gameObject);
		}

		return null;
	}

	public void ReturnObject(GameObject aPooledObject)
	{
		// A null object only logs a warning and is never passed to the pool manager.
		if (aPooledObject == null)
		{
			Debug.LogWarning("Pooled object that is to return to pool is NULL");
			return;
		}
		Allalor.Igloo.PoolManager.MonoExtension.MonoSingleton<Allalor.Igloo.PoolManager.PoolManager>.Instance.ReturnObjectInstance(aPooledObject);
	}
}
