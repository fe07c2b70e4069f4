using UnityEngine;

public class CoinAnimation : MonoBehaviour {

    /// <summary>
    /// Static so PlayAnimationOnce needs no reference; the most recently started instance supplies
    /// the animator.
    /// </summary>
    private static Animator _coinAnimator;

	void Start () {
        _coinAnimator = GetComponent<Animator>();
	}

    // Call this function to play animation once
    public static void PlayAnimationOnce()
    {
        // From the state's start, so a pickup during the animation replays it.
        _coinAnimator.Play("coinAnimation", -1, 0f);
    }
}
