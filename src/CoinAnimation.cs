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
        _coinAnimator.Play("coinAnimation");
    }
}
