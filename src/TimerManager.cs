using System;
using UnityEngine;

/// <summary>
/// Time stamps in seconds: the engine's clock plus the offset that Director.InitTimeDiff sets.
/// </summary>
public static class TimerManager
{
    static public double timeDiff;

    static public long GetCurrentTimeStamp()
    {
        return (long)(Time.timeAsDouble + timeDiff);
    }
}

/// <summary>
/// Counts down to a time stamp on TimerManager's clock.
/// </summary>
public class Timer
{
    public long endTimeStamp;

    /// <summary>Seconds left.</summary>
    public double time
    {
        get { return Math.Max(0, endTimeStamp - TimerManager.GetCurrentTimeStamp()); }
    }

    public bool running
    {
        get { return time > 0; }
    }
}
