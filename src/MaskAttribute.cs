/*
 * Treats an int as a set of flags where attribute n is bit n, that is 1 << n. Instance methods act
 * on AttributeValue, and the static ones act on an int passed by the caller. C# takes shift counts
 * modulo 32, so attribute 33 is the same bit as attribute 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Used to attribute different int values to different class objects
/// Allows complex logic with very simple, lightweight, readable code
/// </summary>
[Serializable]
public class MaskAttribute
{
	#region Member Fields
	public int AttributeValue;
	#endregion
	#region Member Methods
	public void AddAttribute( int aAttribute )
	{
		AttributeValue = AttributeValue | ( 1 << aAttribute );
	}

	public void CleanAndAddAttribute( int aAttribute )
	{
		// Every other flag is dropped.
		AttributeValue = 1 << aAttribute;
	}

	public void RemoveAttribute( int aAttribute )
	{
		AttributeValue = AttributeValue & ~( 1 << aAttribute );
	}

	public bool HasAttribute( int aAttribute )
	{
		return ( AttributeValue & ( 1 << aAttribute ) ) == ( 1 << aAttribute );
	}

	/// <summary>
	/// Check if any of the attribute bit mask is set
	/// </summary>
	public bool HaveAnyAttribute( int aAttribute )
	{
		return (AttributeValue & ( 1 << aAttribute )) != 0;
	}

	public bool AttributeAvailable( int aAttribute )
	{
		// True when no bit other than aAttribute's is set. With attribute 2, a value of 4 or 0
		// gives true, and a value of 5 gives false.
		return ( AttributeValue & ( 1 << aAttribute ) ) == AttributeValue;
	}

	public void ClearAllAttributes()
	{
		AttributeValue = 0;
	}

	public static void AddAttribute( ref int aCurrentAttributes, int aAttribute )
	{
		aCurrentAttributes = aCurrentAttributes | ( 1 << aAttribute );
	}

	public static void RemoveAttribute( ref int aCurrentAttributes, int aAttribute )
	{
		aCurrentAttributes = aCurrentAttributes & ~( 1 << aAttribute );
	}

	public static bool HasAttribute( int aCurrentAttributes, int aAttribute )
	{
		return ( aCurrentAttributes & ( 1 << aAttribute ) ) == ( 1 << aAttribute );
	}

	public List<T> GetValues<T>()
	{
		List<T> l = new List<T>();
		List<T> enumValues = Enum.GetValues(typeof(T)).OfType<T>().ToList();
		for( int i = 0; i < enumValues.Count; ++i )
		{
			// Each enum member's numeric value is used as a bit index, so a member equal to 3
			// tests bit 3, which is 8, not the mask 3.
			if(HasAttribute((int)Convert.ChangeType(enumValues[i], typeof(int))))
			{
				l.Add(enumValues[i]);
			}
		}
		return l;
	}
	#endregion
}
