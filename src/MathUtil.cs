/*
 * Float comparison helpers that take a tolerance, plus an average function.
 */
using UnityEngine;

public class MathUtil 
{
	/// <summary>
	/// This is the default tolerance for the overloads that take none. It is coarse, so
	/// ApproxEqual(1.0f, 1.08f) is true.
	/// </summary>
	public const float FLOAT_EPSILON = 0.1f;

	public static bool ApproxEqual(float aFirst, float aSecond)
	{
		return ApproxEqual(aFirst, aSecond, FLOAT_EPSILON);
	}

	public static bool ApproxEqual(float aFirst, float aSecond, float aTolerance)
	{
		float difference = Mathf.Abs(aSecond - aFirst);

		return difference <= aTolerance;        
	}

	public static bool ApproxGreaterOrEqual(float aNumber, float aCompareWith)
	{
		return ApproxGreaterOrEqual(aNumber, aCompareWith, FLOAT_EPSILON);
	}

	public static bool ApproxGreaterOrEqual(float aNumber, float aCompareWith, float aTolerance)
	{
		// Widens the test by the tolerance: comparing 0.95 with 1.0 at 0.1 gives 1.05 >= 1.0,
		// which is true.
		return (aNumber + aTolerance) >= aCompareWith;        
	}

	public static bool ApproxLessThanOrEqual(float aNumber, float aCompareWith)
	{
		return ApproxLessThanOrEqual(aNumber, aCompareWith, FLOAT_EPSILON);
	}

	public static bool ApproxLessThanOrEqual(float aNumber, float aCompareWith, float aTolerance)
	{
		return (aNumber - aTolerance) <= aCompareWith;
	}

    /// <summary>
    /// Average the specified aValues. If aValues is null, we return a 0 value
    /// </summary>
    /// <param name="aValues">A values to calculate the average.</param>
    public static float Average(params float[] aValues)
    {
        // Null or empty input yields 0 instead of dividing by zero.
        if (aValues == null || aValues.Length < 1)
        {
            return 0.0f;
        }

        float currentTotalAmount = 0;
        for (int i = 0; i < aValues.Length; ++i)
        {
            currentTotalAmount += aValues[i];
        }

        // For example, 1, 2 and 6 sum to 9 and average to 3.
        return currentTotalAmount / aValues.Length;
    }
}
