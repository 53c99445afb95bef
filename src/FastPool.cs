using System.Collections.Generic;

/// <summary>
/// A plain pool of reusable objects: Get takes a pooled one or makes a new one, Put gives it back.
/// </summary>
public class FastPool<T> where T : new()
{
    private readonly Stack<T> m_Items = new Stack<T>();

    public int Count { get { return m_Items.Count; } }

    public T Get()
    {
        return m_Items.Count > 0 ? m_Items.Pop() : new T();
    }

    public void Put(T aItem)
    {
        m_Items.Push(aItem);
    }

    public void Clear()
    {
        m_Items.Clear();
    }
}
