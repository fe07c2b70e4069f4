/*
 * Enter a trigger tagged "CoinMagnet" to start a coroutine that runs for a time set by saved
 * upgrades. On each pass it finds nearby colliders tagged "Coin" and adds a CoinMagnetBooster to
 * any that lack one, so they head for the player. The static magnetApplied flag shows whether a
 * pull is running, and the magnetTime property gives the whole seconds left.
 */
using UnityEngine;
using System.Collections;

public class BoosterHandler : MonoBehaviour {

    public static BoosterHandler Instance = null;
    public static bool magnetApplied;

    public float magnetSpeed = 5;
    public int   magnetPullDistance = 17;

    private float magnetTimeFloat;
    public int magnetTime {
        get { return (int)magnetTimeFloat; }
    }

	// Use this for initialization
	void Awake () {
        Instance = this;
	    magnetApplied = false;
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "CoinMagnet")
        {
            Debug.Log("MAGNET");
            StartCoroutine(ApplyCoinMagnet());
        }
    }

    public IEnumerator ApplyCoinMagnet()
    {
        magnetApplied = true;
        // This local counts elapsed time and hides the property of the same name inside the
        // method.
        var magnetTime = 0.0f;
        
        // With 3 stored upgrades the pull lasts until the counter passes 3 * 2 + 7 = 13.
        var magnetEndTime = PlayerPrefs.GetInt("MagnetUpgrades") * 2 + 7; 
        while (magnetEndTime > magnetTime)
        {
            // Each pass adds the frame time plus the 0.1 s waited at the loop's end.
            magnetTime += Time.deltaTime + .1f;
            magnetTimeFloat = (magnetEndTime - magnetTime);
            var objects = Physics.OverlapSphere(this.transform.position, magnetPullDistance);
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i].tag == "Coin")
                {
                    // This check stops a coin that is already being pulled from getting a second
                    // booster on later passes.
                    if (objects[i].GetComponent<CoinMagnetBooster>() == null)
                    {
                        var magnetBooster = objects[i].gameObject.AddComponent<CoinMagnetBooster>();
                        magnetBooster.StartMovingTowardsPlayer();
                    }
                }
            }
            yield return new WaitForSeconds(.1f);
        }
        magnetApplied = false;
    }
}
