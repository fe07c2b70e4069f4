using UnityEngine;

public static class DefaultTrack
{
    /// <summary>
    /// The world's origin, where the track starts.
    /// </summary>
    public static Vector3 WorldStartPosition = Vector3.zero;
}
