/*
 * Converts a DateTime into whole milliseconds since the Unix epoch, subtracting the epoch directly
 * with no time-zone conversion.
 */
using System;
using UnityEngine;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;

public static class DateTimeExtension
{
    public static long currenttimemillis(this DateTime dt)
    {
        System.DateTime startTime = new System.DateTime(1970, 1, 1);
        long currentStamp = (long)(dt - startTime).TotalMilliseconds;
        return currentStamp;
    }
}
