/*
 * Hands out non-negative integer ids per category string, keeping each category's taken ids in a
 * sorted list so that lookups and removals can use binary search. Validate rebuilds one category
 * from a list of items. It frees the whole category, takes back each item's current id, and then
 * gives every item whose id was negative or already taken the lowest unused id through the setter.
 * The category table is a serialized field, so it is stored along with whatever holds the
 * provider.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used to manage ids static data given to object in the game
/// When deserializing a scene or prefab (example: when quiting edit mode), 
/// ids can become corrupted without actual serializable changes taking place.
/// This is because a deserialized object won't take this manager into account
/// </summary>
[System.Serializable]
public class IDProvider
{
	#region Member Fields
	/// <summary>
	/// Each category's list is kept ascending and without duplicates by AddSorted and TakeID, and
	/// every search in this class relies on that.
	/// </summary>
	[SerializeField]
	StringListIntDictionnary m_ids = new StringListIntDictionnary();
	#endregion
	#region Member Methods
	public void Clear()
	{
		m_ids.Clear();
	}

	/// <summary>
	/// When loading a scene, we need to reserve all static ids first, before serializing the rest of the dynamic scene's data.
	/// </summary>
	public void Validate<T>( string aCategory, List<T> aItems, Func<T, int> aGetCurrentIdFunc, Action<T, int> aSetIdAction)
	{
		if( aGetCurrentIdFunc == null )
		{
			Debug.LogError("IDProvider::Validate - aGetCurrentIdFunc is null");
			return;
		}

		// Freeing first releases ids of items no longer in the list, so every item must claim its
		// id again in list order.
		FreeAllID(aCategory);

		List<T> onesWithInvalidIds = new List<T>();
		for( int i = 0; i < aItems.Count; ++i )
		{
			// The first item to claim an id keeps it, and negative or repeated ids fail and are
			// queued. Example: ids 0, 2, 2, -1 keep 0 and 2, then the last two items get 1 and 3.
			if(!TakeID(aCategory, aGetCurrentIdFunc(aItems[i])))
			{
				onesWithInvalidIds.Add(aItems[i]);
			}
		}

		if( onesWithInvalidIds.Count > 0 )
		{
			if( aSetIdAction == null )
			{
				Debug.LogError("IDProvide::Validate - Some items have invalids id but aSetIdAction is null");
				return;
			}

			for( int i = 0; i < onesWithInvalidIds.Count; ++i )
			{
				// Reassignment runs only after all current ids are claimed, so a new id can never
				// collide with a valid id held by an item later in the list.
				aSetIdAction(onesWithInvalidIds[i], GetFreeID(aCategory));
			}
		}
	}

	/// <summary>
	/// A failed take leaves the table unchanged and returns false.
	/// </summary>
	public bool TakeID(string aObjectName, int aId)
	{
		if(aId < 0)
		{
			return false;
		}

		if(IsIDTaken(aObjectName, aId))
		{
			return false;
		}
		else
		{
			AddID(aObjectName, aId);
			return true;
		}
	}
	public void FreeID(string aObjectName, int aId)
	{
		if( !m_ids.ContainsKey(aObjectName) )
		{
			return;
		}

		// A negative result means the id is not taken, so freeing an unknown id does nothing.
		int index = m_ids[aObjectName].List.BinarySearch(aId);
		if( index < 0 )
		{
			return;
		}

		m_ids[aObjectName].List.RemoveAt(index);
	}

	public void FreeAllID(string aObjectName)
	{
		if( m_ids.ContainsKey(aObjectName) )
		{
			m_ids[aObjectName].List.Clear();
		}
	}

	/// <summary>
	/// A category seen for the first time is created by taking 0.
	/// </summary>
	public int GetFreeID(string aObjectName)
	{
		if( !m_ids.ContainsKey(aObjectName) )
		{
			AddID(aObjectName, 0);
			return 0;
		}

		IntListWrapper idsForObjectName = m_ids[aObjectName];
		int id = GetNextFreeID(idsForObjectName.List);
		AddID(aObjectName, id);

		return id;
	}

	/// <summary>
	/// Check if given aId is already taken by an existing object
	/// </summary>
	/// <param name="aObjectName">A object name.</param>
	/// <param name="aId">A identifier.</param>
	public bool IsIDTaken(string aObjectName, int aId)
	{
		if( !m_ids.ContainsKey(aObjectName) )
		{
			return false;
		}

		return m_ids[aObjectName].List.BinarySearch(aId) >= 0;
	}

	/// <summary>
	/// Returns the lowest gap in the list. For example, [0,1,3] gives 2, [1,2] gives 0, and [0,1,2]
	/// gives 3. A repeated value would read as no gap, which TakeID prevents.
	/// </summary>
	private int GetNextFreeID(List<int> aSortedIDList)
	{
		if(aSortedIDList.Count == 0)
		{
			return 0;
		}
		else if( aSortedIDList[0] != 0 )
		{
			return 0;
		}
		else if( aSortedIDList.Count == 1 )
		{
			return 1;
		}

		for(int i = 1; i < aSortedIDList.Count; ++i)
		{
			int diff = aSortedIDList[i] - aSortedIDList[i-1];
			if(diff > 1)
			{
				return aSortedIDList[i-1] + 1;
			}
		}

		return aSortedIDList[aSortedIDList.Count-1] + 1;
	}

	private void AddSorted<T>(List<T> aList, T aItem) where T : IComparable<T>
	{
		if(aList.Count == 0)
		{
			aList.Add(aItem);
			return;
		}
		else if(aList[aList.Count-1].CompareTo(aItem) <= 0)
		{
			aList.Add(aItem);
			return;
		}
		else if(aList[0].CompareTo(aItem) >= 0)
		{
			aList.Insert(0, aItem);
			return;
		}

		int index = aList.BinarySearch(aItem);
		if(index < 0)
		{
			// BinarySearch returns the complement of the insertion point when the item is absent.
			index = ~index;
		}
		
		aList.Insert(index, aItem);
	}

	private void AddID(string aObjectName, int aID)
	{
		if( !m_ids.ContainsKey(aObjectName) )
		{
			m_ids[aObjectName] = new IntListWrapper();
		}

		AddSorted(m_ids[aObjectName].List, aID);
	}
	#endregion

	#region Subclasses
	[System.Serializable]
	class IntListWrapper
	{
		public List<int> List = new List<int>();
	}

	[System.Serializable]
	class StringListIntDictionnary : SerializableDictionary<string, IntListWrapper>
	{
		public StringListIntDictionnary() : base("Key", "Value", "New Key") {}
	}
	#endregion
}
