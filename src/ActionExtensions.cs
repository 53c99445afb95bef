using System;

/// <summary>
/// Action extensions.
/// </summary>
public static class ActionExtensions
{
    /// <summary>
    /// Safely calls this action if it is not null.
    /// </summary>
    /// <param name="aInstance">A instance.</param>
    public static void SafeInvoke(this Action aInstance)
    {
        if (aInstance != null)
        {
            aInstance();
        }
    }

    /// <summary>
    /// Invokes the action if it is not null.
    /// </summary>
    /// <param name="aInstance">A instance.</param>
    /// <param name="aArg1">A arg1.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static void SafeInvoke<T>(this Action<T> aInstance, T aArg1)
    {
        if (aInstance != null)
        {
            aInstance(aArg1);
        }
    }

    /// <summary>
    /// Safely calls the action if it is not null.
    /// </summary>
    /// <param name="aInstance">A instance.</param>
    /// <param name="aArg1">A arg1.</param>
    /// <param name="aArg2">A arg2.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    /// <typeparam name="U">The 2nd type parameter.</typeparam>
    public static void SafeInvoke<T, U>(this Action<T, U> aInstance, T aArg1, U aArg2)
    {
        if (aInstance != null)
        {
            aInstance(aArg1, aArg2);
        }
    }
}
