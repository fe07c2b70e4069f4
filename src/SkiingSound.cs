/*
 * Plays the skiing clip on one AudioSource and, on request, fades it out linearly over FadeSpeed
 * seconds, then stops it and resets volume to 1.
 */
using System.Collections;
using UnityEngine;

public class SkiingSound : MonoBehaviour
{
    public static SkiingSound Instance;
    public AudioSource PlayerSKiingSource;
    public AudioClip PlayerSkiingSound;
    public float FadeSpeed;

    private void Start()
    {
        Instance = this;
    }

    public void StartPlaying()
    {
        PlayerSKiingSource.clip = PlayerSkiingSound;
        PlayerSKiingSource.Play();
    }

    public void FadeOut()
    {
        StartCoroutine(FadeVolume());
    }

    private IEnumerator FadeVolume()
    {
        var startVolume = PlayerSKiingSource.volume;

        while (PlayerSKiingSource.volume > 0)
        {
            // Each frame removes a share of the starting volume, reaching zero after FadeSpeed
            // seconds; for example, 0.8 over 2 seconds drops 0.4 per second.
            PlayerSKiingSource.volume -= startVolume * Time.deltaTime / FadeSpeed;

            yield return null;
        }

        PlayerSKiingSource.Stop();
        PlayerSKiingSource.volume = 1;
    }
}
