/*
 * Awake stores this component in the static Instance, so other code can play sounds without
 * holding a reference; the last instance to wake replaces any earlier one.
 */
using UnityEngine;

/// <summary>
/// Plays the skiing scene's one-shot sounds.
/// </summary>
public class AudioHandler : MonoBehaviour
{
    public static AudioHandler Instance;

    public AudioClip ObstacleHitClip;
    public AudioClip StartClip;
    public AudioClip BeepClip;

    void Awake()
    {
        Instance = this;
    }

    public void PlayObstacleHit()
    {
        // PlayClipAtPoint plays through a temporary audio source, so overlapping sounds do not cut
        // each other off.
        AudioSource.PlayClipAtPoint(ObstacleHitClip, transform.position);
    }

    public void PlayStart()
    {
        AudioSource.PlayClipAtPoint(StartClip, transform.position);
    }

    public void PlayBeep()
    {
        AudioSource.PlayClipAtPoint(BeepClip, transform.position);
    }
}
