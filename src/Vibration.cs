using UnityEngine;

public static class Vibration
{
    /// <summary>
    /// Vibrates the device; the handheld call has no length, so milliseconds only name the wish.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        Handheld.Vibrate();
    }
}
