/*
 * Converts a DateTime to the total seconds counted from DateTime's zero tick, for storing
 * timestamps.
 */
using UnityEngine;

using System;

#region SUtils
public static class SUtils
{

    public static double GetSeconds(DateTime date)
    {
        return TimeSpan.FromTicks(date.Ticks).TotalSeconds;
    }
}
#endregion
