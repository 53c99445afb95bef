using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary kept as two serialized lists (keys and values at the same index), so the
/// inspector can edit it and it survives serialization.
/// </summary>
[System.Serializable]
public abstract class AbstractSerializableDictionary<TKey, TValue> : SerializableDictionary
{
    [SerializeField] private List<TKey> m_Keys = new List<TKey>();
    [SerializeField] private List<TValue> m_Values = new List<TValue>();

    protected AbstractSerializableDictionary(string keyName, string valueName, string newKeyName)
        : base(keyName, valueName, newKeyName)
    {
    }

    public int Count
    {
        get { return m_Keys.Count; }
    }

    public TValue this[TKey aKey]
    {
        get
        {
            int index = m_Keys.IndexOf(aKey);
            if (index < 0)
            {
                throw new KeyNotFoundException(aKey.ToString());
            }
            return m_Values[index];
        }
        set
        {
            int index = m_Keys.IndexOf(aKey);
            if (index < 0)
            {
                m_Keys.Add(aKey);
                m_Values.Add(value);
            }
            else
            {
                m_Values[index] = value;
            }
        }
    }

    public bool ContainsKey(TKey aKey)
    {
        return m_Keys.Contains(aKey);
    }

    public void Clear()
    {
        m_Keys.Clear();
        m_Values.Clear();
    }
}
