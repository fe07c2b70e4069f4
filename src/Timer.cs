/*
 * Keeps the player's elapsed time as a static millisecond count, which IncrementTime raises from
 * frame deltas and ResetTimer clears. Everything else formats that count, or the gap to the level
 * time from Progression, as m:s.f strings. RemainingTime is elapsed minus level time, so it is
 * negative while the elapsed time is below the level time. The remaining-time getters take
 * absolute values for display. The class also parses such strings back to milliseconds and formats
 * signed differences between two times.
 */
using UnityEngine;
using System;

public class Timer : MonoBehaviour {

    public static int CurrentTime; //The players current time in milliseconds
    public static int RemainingTime {
        get {
            return CurrentTime -  Progression.GetLevelTime();
        }
    }

    public static void ResetTimer() {
        CurrentTime = 0;
    }

    public static void IncrementTime(float deltaTime) {
        // Fractions of a millisecond are cut off on each call: 0.0166 s adds 16 ms.
        CurrentTime += (int)(deltaTime * 1000);
    }

    public static bool PlayerBeatTimeLimit { get; set; }

    #region Gets_and_Converts
    public static int GetRemainingMinutes() {
        // Only the minutes component of the TimeSpan is used, so whole hours are dropped.
        return Mathf.Abs((new TimeSpan(0, 0, 0, 0, RemainingTime)).Minutes);
    }

    public static int GetRemainingSeconds() {
        return (new TimeSpan(0, 0, 0, 0, RemainingTime)).Seconds;
    }

    public static int GetRemainingMilliseconds() {
        return (new TimeSpan(0, 0, 0, 0, RemainingTime)).Milliseconds;
    }

    public static string GetRemainingTimeString() {
        // At RemainingTime -65300, minutes -1 becomes 1, seconds -5 becomes "05" and milliseconds
        // -300 / 100 becomes 3, giving "1:05.3".
        return string.Format("{0}:{1:00}.{2}", GetRemainingMinutes(), Mathf.Abs(GetRemainingSeconds()), Mathf.Abs((GetRemainingMilliseconds() / 100)));
    }

    public static string GetTotalTimeString() {
        // Unlike the remaining-time string, seconds are not zero-padded here, so 65300 ms gives
        // "1:5.3".
        return string.Format("{0}:{1}.{2}", new TimeSpan(0, 0, 0, 0, CurrentTime).Minutes, new TimeSpan(0, 0, 0, 0, CurrentTime).Seconds, new TimeSpan(0, 0, 0, 0, CurrentTime).Milliseconds / 100);
    }

    public static string ConvertToTimeString(int time, bool milliseconds = false) {
        TimeSpan timeSpan;
        if (milliseconds) {
            timeSpan = new TimeSpan(0, 0, 0, 0, time);
        } else {
            // Here time is whole seconds, so Milliseconds is 0 and the digit after the dot is
            // always 0.
            timeSpan = new TimeSpan(0, 0, 0, time);
        }

        return string.Format("{0}:{1}.{2}", timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds / 100);
    }

    /// <summary>
    /// Expects "m:s.f" with the digits after the dot taken as a fraction of a second, so
    /// "1:05.300" gives 65300 and "1:5.9" gives 65900. Any parse failure logs an error and returns 0.
    /// </summary>
    public static int ConvertStringToTime(string time) {
        try {
            Debug.Log("Parsing minutes: " + time.Split(':')[0]);
            Debug.Log("Parsing seconds: " + time.Split(':')[1].Split('.')[0]);
            Debug.Log("Parsing milliseconds: " + time.Split('.')[1]);

            int minutes = int.Parse(time.Split(':')[0]);
            int seconds = int.Parse(time.Split(':')[1].Split('.')[0]);
            // PadRight turns short fractions into milliseconds: "3" and "30" both become 300.
            // Longer fractions are kept as they are, so "3000" adds 3000.
            int ms = int.Parse(time.Split('.')[1].PadRight(3, '0'));

            return ms + (seconds * 1000) + (minutes * 60 * 1000);
        } catch (Exception) {
            Debug.LogError("ConvertStringToTime parse error");
            return 0;
        }
    }

    /// <summary>
    /// Subtracts time2 from time1. Below one minute the minutes are left out: 12500 and 10000 ms
    /// give "2.5", and 10000 and 12500 give "-2.5".
    /// </summary>
    public static string GetTimeDifferenceString(int time1, int time2, bool milliseconds) {
        TimeSpan t1;
        TimeSpan t2;
        if (milliseconds) {
            t1 = new TimeSpan(0, 0, 0, 0, time1);
            t2 = new TimeSpan(0, 0, 0, 0, time2);
        } else {
            t1 = new TimeSpan(0, 0, 0, time1);
            t2 = new TimeSpan(0, 0, 0, time2);
        }

        var timeDifference = t1 - t2;
        // A negative difference gets one minus sign, before its size.
        string sign = timeDifference < TimeSpan.Zero ? "-" : string.Empty;
        // After the sign is taken, only the size is formatted.
        timeDifference = timeDifference.Duration();

        if (timeDifference.Minutes >= 1)
        
        {
            // Seconds are not padded here: a difference of 65300 ms gives "1:5.3".
            return string.Format("{0}{1}:{2}.{3}", sign, timeDifference.Minutes, timeDifference.Seconds, timeDifference.Milliseconds / 100);
        }

   

        return string.Format("{0}{1}.{2}", sign, timeDifference.Seconds, timeDifference.Milliseconds/100);
    }
    #endregion
}
