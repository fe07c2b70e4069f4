using System;
using UnityEngine;

/// <summary>
/// Counts today's hits in PlayerPrefs under a key with today's date.
/// </summary>
public static class ShotCounterToday
{
    public static string TodayKey
    {
        get { return "shotsHit_" + DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    public static void AddHit()
    {
        PlayerPrefs.SetInt(TodayKey, PlayerPrefs.GetInt(TodayKey) + 1);
    }
}
