using System;

/// <summary>
/// Mask flag.
/// </summary>
[Serializable]
public partial class MaskFlag
{
    /// <summary>
    /// The flag value. Used bitmask to define flags in workd and verification.
    /// </summary>
    [BitMaskAttribute]
    public int FlagValue;

    /// <summary>
    /// Game version bits that bring extra meeples: the abbot, the big follower, builder and pig.
    /// </summary>
    public const int Abbot = (int)EGameVersion.Abbot;
    public const int BigFollower = (int)EGameVersion.InnsAndCathedrals;
    public const int BuilderPig = (int)EGameVersion.TradersAndBuilders;

    /// <summary>
    /// Check if Has the flag of this enum value
    /// </summary>
    public bool HasFlag(Enum aFlag)
    {
        return HasFlag(Convert.ToInt32(aFlag));
    }

    /// <summary>
    /// Adds flag to flag value
    /// </summary>
    /// <param name="aFlag">The flag to add</param>
    public void AddFlag(int aFlag)
    {
        FlagValue |= 1 << (aFlag);
    }

    /// <summary>
    /// Cleans all flags and add one flag.
    /// </summary>
    /// <param name="aFlag">The flag to add</param>
    public void CleanAndAddFlag(int aFlag)
    {
        FlagValue = 1 << (aFlag);
    }

    /// <summary>
    /// Removes flag from flag value
    /// </summary>
    /// <param name="aFlag">The flag to remove</param>
    public void RemoveFlag(int aFlag)
    {
        FlagValue &= ~(1 << (aFlag));
    }

	/// <summary>
	/// Check if Has this flag
	/// </summary>
	/// <param name="aFlag">The flag to check</param>
	public bool HasFlag(int aFlag)
	{
		return (FlagValue & 1 << (aFlag)) == 1 << (aFlag);
	}

    /// <summary>
    /// Combines the given flags with the current flag value
    /// </summary>
    /// <param name="aFlag">Other flags</param>
    public void CombineFlags(int aFlag)
    {
        FlagValue = FlagValue | aFlag;
    }

	public bool HaveAnyFlag(int aFlag)
	{
		return (FlagValue & 1 << aFlag) != 0 ;
	}

    public bool FlagAvailable(int aFlag)
    {
        return ((FlagValue & (1 << aFlag)) == FlagValue);
    }
    /// <summary>
    /// Clears the flags values
    /// </summary>
    public void ClearAllFlags()
    {
        FlagValue = 0;
    }
    /// <summary>
    /// Adds the flag to a current flags
    /// </summary>
    /// <param name="aCurrentFlags">Current flags value (reference)</param>
    /// <param name="aFlag">Flag to add</param>
    public static void AddFlag(ref int aCurrentFlags, int aFlag)
    {
        aCurrentFlags = aCurrentFlags | (1 << (aFlag));
    }

    /// <summary>
    /// Removes flag from current flags value
    /// </summary>
    /// <param name="aCurrentFlags">Current flags value (reference)</param>
    /// <param name="aFlag">Flag to remove</param>
    public static void RemoveFlag(ref int aCurrentFlags, int aFlag)
    {
        aCurrentFlags = aCurrentFlags & ~(1 << (aFlag));
    }
    
    /// <summary>
    /// Check if the current flags value contain the flag
    /// </summary>
    /// <returns><c>true</c>, if contain the flag, <c>false</c> otherwise.</returns>
    /// <param name="aCurrentFlags">Current flags value to check</param>
    /// <param name="aFlag">flag to check.</param>
    public static bool HasFlag(int aCurrentFlags, int aFlag)
    {
        return (aCurrentFlags & (1 << (aFlag))) == (1 << (aFlag));
    }
}
