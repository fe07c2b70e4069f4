using UnityEngine;

public static class Vibration
{
    /// <summary>
    /// Vibrates the device. The handheld call takes no length, so the milliseconds go unused.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        Handheld.Vibrate();
    }
}
