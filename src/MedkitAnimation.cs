using UnityEngine;

public class MedkitAnimation : MonoBehaviour {

    /// <summary>
    /// Static so PlayAnimationOnce needs no reference; the most recently started instance supplies
    /// the animator.
    /// </summary>
    private static Animator _medkitAnimator;

	// Use this for initialization
	void Start () {
        _medkitAnimator = GetComponent<Animator>();
	}

    // Call this function to play animation once
    public static void PlayAnimationOnce()
    {
        // From the state's start, so a pickup during the animation replays it.
        _medkitAnimator.Play("medkitAnimation", -1, 0f);
    }
}
