using System;
using System.Reflection;

public static class EnumExtensions
{
    /// <summary> Returns the attribute of type T placed on this enum member, or null. </summary>
    public static T GetAttributeExt<T>(this Enum aValue) where T : Attribute
    {
        FieldInfo field = aValue.GetType().GetField(aValue.ToString());
        return field == null ? null : field.GetCustomAttribute<T>();
    }
}
