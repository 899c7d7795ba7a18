using System;
using UnityEngine;

/// <summary>
/// The player's settings, kept across runs in PlayerPrefs.
/// </summary>
public static class Settings
{
    static public bool isSoundOn
    {
        get { return PlayerPrefs.GetInt("sound_on", 1) == 1; }
        set { PlayerPrefs.SetInt("sound_on", value ? 1 : 0); }
    }

    static public bool isMusicOn
    {
        get { return PlayerPrefs.GetInt("music_on", 1) == 1; }
        set { PlayerPrefs.SetInt("music_on", value ? 1 : 0); }
    }

    /// <summary>Rating requests made today; a new day starts again from 0.</summary>
    static public int rateRequestToday
    {
        get { return PlayerPrefs.GetString("rate_request_day", "") == Today ? PlayerPrefs.GetInt("rate_request_count", 0) : 0; }
        set
        {
            PlayerPrefs.SetString("rate_request_day", Today);
            PlayerPrefs.SetInt("rate_request_count", value);
        }
    }

    static private string Today
    {
        get { return DateTimeOffset.FromUnixTimeSeconds(TimerManager.GetCurrentTimeStamp()).LocalDateTime.ToString("yyyy-MM-dd"); }
    }
}
