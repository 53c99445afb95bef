/*
 * Packs a tile's four edge values into a uint as 4-bit nibbles, with position 0 in the lowest
 * bits. SetSequence writes the four values twice to fill all eight nibbles, so Contains can find a
 * four-value run starting at any rotation. Contains reads nibbles from the low end and stops when
 * the remaining bits are zero, which is why zero elements are rejected. For example, after
 * SetSequence(1,2,3,4), Contains(3,4,1,2) matches on the third through sixth nibbles.
 */
using System;
using UnityEngine;
public class Sequence
{
	uint m_Sequence;

	public Sequence()
	{
		m_Sequence = 0;
	}

	public Sequence(int aElem1, int aElem2, int aElem3, int aElem4)
	{
		SetSequence(aElem1, aElem2, aElem3, aElem4);
	}

	/** Wildcard is +0 to find **/
	public bool Contains(int aElem1, int aElem2, int aElem3, int aElem4, int aWildcard = 0)
	{
		int[] ToDetect = { aElem1, aElem2, aElem3, aElem4 };
		int tDetectCount = 0;
		uint tSequence = m_Sequence;

		while (tSequence != 0)
		{
			uint tValue = tSequence & 0xF;
			tSequence >>= 4;

			if (ToDetect[tDetectCount] == aWildcard || ToDetect[tDetectCount] == tValue)
			{
				if (++tDetectCount == 4) { return true; }
				continue;
			}

			// On a mismatch the count restarts, and the current nibble is retested as a possible
			// first element.
			tDetectCount = 0;

			if (ToDetect[tDetectCount] == aWildcard || ToDetect[tDetectCount] == tValue)
			{
				tDetectCount++;
			}
		}

		return false;
	}

	public uint GetSequence()
	{
		return m_Sequence;
	}

	public uint GetValueAt(int aPosition)
	{
		// Positions 0 to 7 map to bit offsets 0 to 28.
		uint tSequence = (m_Sequence >> (aPosition * 4));
		int tFilter = 0xF;

		return tSequence & (uint)tFilter;
	}

	public void SetSequence(int aElem1, int aElem2, int aElem3, int aElem4)
	{
		int[] tElements = { aElem1, aElem2, aElem3, aElem4, aElem1, aElem2, aElem3, aElem4 };

		for (int tIndex = 0; tIndex < tElements.Length; ++tIndex)
		{
			if (tElements[tIndex] == 0)
			{
				throw new Exception("can't have 0 value elements");
			}

			int tPosition = tIndex * 4;
			// Clears the target nibble before ORing in the new value.
			uint resetter = (0xFu << tPosition);//just one at the value position

			m_Sequence &= ~resetter;
			uint tValue = ((uint)tElements[tIndex] << tPosition);

			m_Sequence |= tValue;
		}
	}

	public void SetValueAt(int aPosition, uint aValue)
	{//make the value at a position setable


		if (aPosition > 7 || aPosition < 0)
		{
			throw new Exception("invalid position");
		}

		if (aValue == 0)
		{
			throw new Exception("invalid value");
		}

		// Changes only this nibble, so afterwards the two halves written by SetSequence can
		// differ.
		m_Sequence = SplatBit(aValue, aPosition * 4);
	}

	private uint SplatBit(uint aValue, int aPosition)
	{
		uint resetter = (0xFu << aPosition);//suppress the needed place in the sequence
		uint sequence = aValue << aPosition;
		uint value = (m_Sequence & ~resetter) | sequence;//set the value

		return value;
	}
}
