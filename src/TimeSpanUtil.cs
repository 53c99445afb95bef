/*
 * Rounds, floors or ceils a time span to its largest nonzero unit (days, hours or minutes) and
 * formats spans as short unit text. RoundTimeSpan only chooses the direction from the next smaller
 * unit and then hands off to FloorTimeSpan or CeilTimeSpan, which pick the unit with the same
 * checks.
 */
using System;
using UnityEngine;

public static class TimeSpanUtil
{
  public static TimeSpan RoundTimeSpan ( TimeSpan aTimeSpan )
  {
    // Halfway rounds up at each level: 1d 12h ceils to 2d, and 2h 30m ceils to 3h while 2h 29m
    // floors to 2h.
    if ( aTimeSpan.Days > 0 )
    {
      if ( aTimeSpan.Hours >= 12 )
      {
        return CeilTimeSpan ( aTimeSpan );
      }
      else
      {
       return FloorTimeSpan ( aTimeSpan );
      }
    }
    else if ( aTimeSpan.Hours > 0 )
    {
      if ( aTimeSpan.Minutes >= 30 )
      {
        return CeilTimeSpan ( aTimeSpan );
      }
      else
      {
        return FloorTimeSpan ( aTimeSpan );
      }
    }
    else if ( aTimeSpan.Seconds >= 30 )
    {
      return CeilTimeSpan ( aTimeSpan );
    }
    return FloorTimeSpan ( aTimeSpan );
  }

  /// <summary>
  /// Subtracts every component below the chosen unit, so 3h 45m 10s becomes 3h.
  /// </summary>
  public static TimeSpan FloorTimeSpan ( TimeSpan aTimeSpan )
  {
    if ( aTimeSpan.Days > 0 )
    {
     return aTimeSpan.Subtract ( new TimeSpan ( 0 , aTimeSpan.Hours , aTimeSpan.Minutes , aTimeSpan.Seconds , aTimeSpan.Milliseconds ) );
    }
    if ( aTimeSpan.Hours > 0 )
    {
      return aTimeSpan.Subtract ( new TimeSpan ( 0 , 0 , aTimeSpan.Minutes , aTimeSpan.Seconds , aTimeSpan.Milliseconds ) );
    }
    return aTimeSpan.Subtract ( new TimeSpan ( 0 , 0 , 0 , aTimeSpan.Seconds , aTimeSpan.Milliseconds ) );
  }

  public static TimeSpan CeilTimeSpan ( TimeSpan aTimeSpan )
  {
    // Adds what is left up to the next whole unit: 1d 13h 20m 10s 0ms gains 10h 39m 49s 1000ms and
    // lands on exactly 2d.
    if ( aTimeSpan.Days > 0 )
    {
      return aTimeSpan.Add ( new TimeSpan ( 0 , 23 - aTimeSpan.Hours , 59 - aTimeSpan.Minutes , 59 - aTimeSpan.Seconds , 1000 - aTimeSpan.Milliseconds ) );
    }
    else if ( aTimeSpan.Hours > 0 )
    {
      return aTimeSpan.Add ( new TimeSpan ( 0 , 0 , 59 - aTimeSpan.Minutes , 59 - aTimeSpan.Seconds , 1000 - aTimeSpan.Milliseconds ) );
    }
    return aTimeSpan.Add ( new TimeSpan ( 0 , 0 , 0 , 59 - aTimeSpan.Seconds , 1000 - aTimeSpan.Milliseconds ) );
  }

  public static string GetTimeText ( TimeSpan aTimeSpan , EPlayerClockTimeFormat aFormat )
  {
    string aText = string.Empty;
    switch ( aFormat )
    {
      case EPlayerClockTimeFormat.TwoHighestDivisible:
        // Days / 7 is integer division, so 9 days become 1w and 2d.
        int[] times = new int[5] { Mathf.FloorToInt ( aTimeSpan.Days / 7 ) , aTimeSpan.Days % 7 , aTimeSpan.Hours , aTimeSpan.Minutes , aTimeSpan.Seconds };
        string[] symboles = new string[5] { "w" , "d" , "h" , "m" , "s" };
        // Keeps the first two nonzero entries, which need not be adjacent: 1d 0h 5m gives "1d5m".
        for ( int i = 0 , count = 0 ; i < times.Length && count < 2 ; i++ )
        {
          if ( times[ i ] > 0 )
          {
            count++;
            aText += times[ i ] + symboles[ i ];
          }
        }
        break;
      case EPlayerClockTimeFormat.HighestDivisibleMaxIsDays:
        // Keeps only the highest nonzero of days, hours and minutes, so a span under one minute
        // yields an empty string, as does any other format value.
        int[] highestTimes = new int[3] { aTimeSpan.Days , aTimeSpan.Hours , aTimeSpan.Minutes };
        string[] highestSymboles = new string[3] { "d" , "h" , "m" };
        for ( int i = 0; i < highestTimes.Length; i++ )
        {
          if ( highestTimes[i] > 0 )
          {
            aText += highestTimes[i] + highestSymboles[i];
            break;
          }
        }
        break;
    }
    return aText;
  }


}
