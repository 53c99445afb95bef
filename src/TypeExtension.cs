/*
 * Extension methods on System.Type: one tests for a built-in numeric type, one tests for a
 * floating or decimal kind, and one returns a type's default value.
 */
using System;

public static class TypeExtension
{
	public static bool IsNumericType(this Type aType)
	{
		if(aType == null)
			return false;
		
		// GetTypeCode reports an enum by its underlying type, so an int-backed enum counts as
		// numeric.
		switch (Type.GetTypeCode(aType))
		{
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.Decimal:
				return true;
			case TypeCode.Object:
				// Nullable<int> reports TypeCode.Object, so the wrapped type is checked instead,
				// and int? gives true.
				if (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(Nullable<>))
					return IsNumericType(Nullable.GetUnderlyingType(aType));
				return false;
			default:
				return false;
		}
	}

	public static bool IsDecimal(this Type aType)
	{
		if(aType == null)
			return false;
		
		switch (Type.GetTypeCode(aType))
		{
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.Decimal:
				return true;
			case TypeCode.Object:
				if (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(Nullable<>))
					return IsDecimal(Nullable.GetUnderlyingType(aType));
				return false;
			default:
				return false;
		}
	}


	public static object GetDefault( this Type aType )
	{
        // A value type gets a zeroed instance, so int gives 0, and a reference type gives null.
        return aType.IsValueType ? Activator.CreateInstance(aType) : null;
	}
}
