/*
 * Runs single-ray shooting for the demo stage. Each shot leaves a bullet hole under demoRoot,
 * triggers proneUp on any hit collider that has an Animator, and adds to the score or faults in
 * the shared Counter. Every shot, hit or miss, schedules targetScript's moveTarget one second
 * later. Five hits start the attached AudioSource, and Update keeps adding frame time to
 * Counter.timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


public class raycastShootDemo : MonoBehaviour {


	public AudioClip hitClip;
	public AudioClip missClip;

	public static raycastShootDemo instance;      //Allows other scripts to call functions

    public bool nextLevel;
    public SpriteRenderer levelNumber1;
    public Sprite[] levelNumber3;

	public string tagCheck = "target1";
    public int hitCount;
    public Texture2D GuiHitTexture;
    public Texture2D GuiMissTexture;
    public GameObject[] Targets;
    public GameObject bulletHole;
    public GameObject bullethitz;
    public bool audioFinished;

    public Transform demoRoot;

    private void Awake() {
        // A second instance logs an error and leaves the first one as instance.
        if (instance) {
            Debug.LogError("SINGLETON ERROR");
        } else {
            instance = this;
        }
    }

    private void Start() {
        // From round counter 2 on, the level sprite switches to the first entry of levelNumber3;
        // otherwise the scene's own sprite is kept.
        if (Counter.roundCounter >= 2) {

            levelNumber1.sprite = levelNumber3[0];
        }
    }

    void Update() {
        Debug.DrawRay(this.transform.position, Vector3.forward * 1900f, Color.green);
        Counter.timer += Time.deltaTime;
    }

	public void shootRay() {
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(this.transform.position, Vector3.forward * 900, out hit);

		// The hole marks the spot the ray hit; a ray that hits nothing leaves none.
		if (hit.collider != null)
		{
			GameObject newHole = Instantiate(bulletHole, hit.point, bulletHole.transform.rotation) as GameObject;
			newHole.transform.parent = demoRoot;
			newHole.transform.position = new Vector3(newHole.transform.position.x, newHole.transform.position.y, bullethitz.transform.position.z);
		}

            // Any hit collider with an Animator gets the proneUp trigger, whether or not it
            // carries the target tag.
            if (hit.collider != null && hit.collider.GetComponent<Animator>())
            {
                hit.collider.GetComponent<Animator>().SetTrigger("proneUp");
            }



            if (hit.collider != null)
            {
                
                if (hit.collider.tag == tagCheck)
                {
                    Debug.Log("Raycast hit object " + hit.transform.name);
                    targetScript.instance.recoilMove();
                    Counter.score++;
                    hitCount++;
                    playAudio1();

                    Debug.Log("osuma");
                    updateTargetUi();

                    // Plays the audio once all targets are hit
                    if (hitCount >= 5)
                    {
                        audioFinished = false;
                        GetComponent<AudioSource>().Play();
                    }
                    Invoke("callMoveTarget", 1f);
                }
                else
                {
                    targetScript.instance.recoilMove();
                    playAudio2();
                    // Only a hit on an untagged collider counts as a fault; a ray that hits
                    // nothing adds none.
                    Counter.faults++;
                    Debug.Log("ei osu");
                    Invoke("callMoveTarget", 1f);

                }
            }
            if (hit.collider == null)
            {
                targetScript.instance.recoilMove();
                Debug.Log("Osu tyhjään");
                playAudio2();
                Invoke("callMoveTarget", 1f);
            }
            Debug.Log(Counter.score + "pistettä");
		}

	void playAudio1()
	{
		 AudioSource.PlayClipAtPoint(hitClip, this.transform.position);
	}

    void playAudio2()
    {
        AudioSource.PlayClipAtPoint(missClip, this.transform.position);

    }

	void updateTargetUi() {
        
		// Indexes by the shot count minus one, so Counter.shots must be 1 or more when a target is
		// hit: shot 3 marks Targets[2]. The shot count itself is not changed here.
		Targets[Counter.shots - 1].GetComponent<GUITexture>().texture = GuiHitTexture;
	}

	void callMoveTarget() {
		targetScript.instance.moveTarget();
	}

    // Fades out the audio source.
    IEnumerator fadeAudio() {
        // Steps the volume from 0.9 to 0.1 every 0.07 seconds, marks the audio finished and mutes
        // the source; later runs only mute.
        if (!audioFinished)
        {
            int i = 9;
            while (i > 0)
            {
                GetComponent<AudioSource>().volume = i * 0.1f;
                yield return new WaitForSeconds(0.07f);
                Debug.Log("fading..");
                i--;

            }
            audioFinished = true;
        }
        GetComponent<AudioSource>().volume = 0;
    }

}
