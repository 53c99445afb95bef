/*
 * PropertyAttribute with no data; it only tags a field for a matching PropertyDrawer.
 */
using UnityEngine;

public class BitMaskAttribute : PropertyAttribute
{
    public BitMaskAttribute()
    {

    }
}
