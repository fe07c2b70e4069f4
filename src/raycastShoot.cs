/*
 * Handles the player's shots in the shooting stage: shootRay casts one ray or five scattered rays
 * forward from this object, matches hit colliders by name against the shared Counter.roundHits,
 * and awards coins, sounds, bullet holes and miss statistics. The name match tells the current
 * target apart from the one after it and from one already hit. Points come from CalculatePoints,
 * which reads and resets Counter.timerCoin; Update adds to that timer between hits. A scored hit
 * schedules a targetScript move one second later. Reaching five round hits raises nextLevel, which
 * OnGUI turns into a delayed continue or a result-scene load depending on Counter.level and
 * Counter.roundCounter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class raycastShoot : MonoBehaviour {

	/// <summary>
	/// Set by OnGUI once a round ends with the round counter at 2 or more; gameOverWindow and
	/// gameContinue load a scene only while it is true.
	/// </summary>
	public bool gameOver;

	public AudioClip hitClip;
	public AudioClip missClip;
	public AudioClip osuuAani;
	public AudioClip ohiAani;

	/// <summary>
	/// Points at the first component that ran Awake; later instances leave it unchanged.
	/// </summary>
	public static raycastShoot instance;
	public bool nextLevel;
	public SpriteRenderer levelNumber2;
	/// <summary>
	/// Indexed by Counter.roundCounter in Start, so it needs an entry for every round counter value
	/// the scene is loaded with.
	/// </summary>
	public Sprite[] levelNumber;

	/// <summary>
	/// Tag a collider must carry to be treated as a target; hits on colliders without it are
	/// handled as misses.
	/// </summary>
	public string tagCheck = "target1";
	/// <summary>
	/// Counts target advances made by this component; a double advance adds 2, and at 5 or more the
	/// attached AudioSource starts playing.
	/// </summary>
	public int hitCount;
	public Texture2D GuiHitTexture;
	public Texture2D GuiMissTexture;

	public GameObject[] Targets;
	public GUISkin gameStyle;
	public GameObject bulletHole;
	public GameObject bullethitz;
	/// <summary>
	/// Cleared when the AudioSource starts after the fifth hit and set by fadeAudio once its fade
	/// completes.
	/// </summary>
	public bool audioFinished;

    /// <summary>
    /// While true, Update adds frame time to the round timer and to the coin timer read by
    /// CalculatePoints; OnGUI clears it before the result scene.
    /// </summary>
    public bool increaseTime = true;

	public Transform FloatingTextPrefab;


    /// <summary>
    /// True when the target after the current one was hit out of order; the next hit on the current
    /// target then advances two targets instead of one.
    /// </summary>
    public bool nextTargetHitted = false;

    private void Awake() {
		if (instance) {
			return;
		} else {
			instance = this;
		}
	}

	private void Start() {
		levelNumber2.sprite = levelNumber[Counter.roundCounter];
	}


	void Update() {
		Debug.DrawRay(this.transform.position, Vector3.forward * 1900f, Color.green);
        if (increaseTime) {
            Counter.timer += Time.deltaTime;
            Counter.timerCoin += Time.deltaTime;
        }
	}

	/// <summary>
	/// Creates the floating score text as a child of this object at a fixed local offset: a hit
	/// shows "+points" in yellow, otherwise "-points" in red.
	/// </summary>
	private void SpawnFloatingText(float points, bool hit) {
		Transform flotingClone = Instantiate(FloatingTextPrefab);
		flotingClone.parent = transform;
		flotingClone.transform.localPosition = new Vector3(-0.12f, -0.043f, -53.74893f);
		if (hit) {
			flotingClone.GetComponent<TextMesh>().text = "+" + points.ToString();
			flotingClone.GetComponent<MeshRenderer>().material.color = Color.yellow;
		} else {
			flotingClone.GetComponent<TextMesh>().text = "-" + points.ToString();
			flotingClone.GetComponent<MeshRenderer>().material.color = Color.red;
		}
	}

    /// <summary>
    /// The first 1.5 seconds on the coin timer are free, and each further second costs 10 of the 50
    /// bonus points, floored at 0. The base of 50 plus that bonus then loses 25 per target miss and
    /// 5 per machinegun miss, clamped to 0..100. Example: timerCoin 3.0 gives timeTaken 1.5 and a
    /// bonus of 35; with one target miss the award is 50 + 35 - 25 = 60.
    /// </summary>
    private int CalculatePoints() {
        float timeTaken = Mathf.Max(0f, Counter.timerCoin - 1.5f);
        int points = 50 - (int)(timeTaken * 10);
        if (points < 0){
            points = 0;
        }
        int finalPoints = 50 + points - (Counter.targetMisses*25) - (Counter.machinegunMisses * 5);
        if (finalPoints < 0) {
            finalPoints = 0;
        }
        if (finalPoints > 100){
            finalPoints = 100;
        }
        // Resets the coin timer and target misses so the next award starts fresh; machinegunMisses
        // is not reset here and keeps lowering later awards.
        Counter.timerCoin = 0;
        Counter.targetMisses = 0;
        return finalPoints;
    }

	// Casts a ray and checks for hits or misses
	public bool shootRay(int shootingType) {
		// A shootingType of 1 fires a single ray; any other value fires five scattered rays.
		// Targets are identified by name. With roundHits hits so far, "Target"+(roundHits+1) is
		// the current target, "Target"+roundHits is the one just hit and "Target"+(roundHits+2) is
		// the one after. Returns true in either mode.
		if (shootingType ==  1) { // One shot
			RaycastHit hit = new RaycastHit();
			Physics.Raycast(this.transform.position, Vector3.forward * 900, out hit);
            Debug.DrawRay(this.transform.position, Vector3.forward * 900, Color.red);
            if (hit.collider != null){
				if (hit.collider.tag == tagCheck) {
					// Counted for any collider with the target tag before its name is checked, so
					// re-hitting an already hit target also adds to shotsHit.
					PlayerPrefs.SetInt("shotsHit", PlayerPrefs.GetInt("shotsHit") + 1);
					ShotCounterToday.AddHit();
					GameObject newHole = Instantiate(bulletHole, hit.point, bulletHole.transform.rotation) as GameObject;
					// Keeps the hit point's x and y but moves the hole to the depth of bullethitz.
					newHole.transform.position = new Vector3(newHole.transform.position.x, newHole.transform.position.y, bullethitz.transform.position.z);

                    // Example: with roundHits 2 the current target is the one named Target3.
                    if (hit.collider.name == "Target" + (Counter.roundHits + 1)) { // Case first target hitted
						hit.collider.GetComponent<Animator>().Play("pysty");
						recoil();
						StartCoroutine(playOsuma());
                        playAudio1();
                        // Must run before roundHits changes; it also resets the coin timer for the
                        // next target.
                        int finalPoints = CalculatePoints();
                        Counter.UpdateCoins(finalPoints);
                        Progression.CoinsCollected += finalPoints;
                        SpawnFloatingText(finalPoints, true);
						// Uses the count before the increment because Targets is zero-based:
						// roundHits 2 marks Targets[2], which belongs to Target3.
						updateTargetUi(Counter.roundHits);
                        // The following target was already hit, so both advance together:
                        // roundHits 2 becomes 4, and the two-step move is scheduled.
                        if (nextTargetHitted){
                            Counter.roundHits += 2;
                            hitCount = hitCount + 2;
                            Counter.score += 2;
                            Invoke("callMoveTarget2", 1f);
                            nextTargetHitted = false;
                        } else {
                            Counter.roundHits++;
                            hitCount++;
                            Counter.score += 1;
                            Invoke("callMoveTarget", 1f);
                        }
                        if (hitCount >= 5) {
							audioFinished = false;
							GetComponent<AudioSource>().Play();
						}
					} else if (hit.collider.name == "Target" + Counter.roundHits) { // Case already hit target
                        recoil();
						playAudio2();
					} else if (hit.collider.name == "Target" + (Counter.roundHits + 2)) { // CASE next target
                        // Points for the target after the current one are awarded only the first
                        // time it is hit; the flag makes the next current-target hit advance by
                        // two. roundHits itself is left unchanged here.
                        if (!nextTargetHitted){
                            hit.collider.GetComponent<Animator>().Play("makuu");
                            int finalPoints = CalculatePoints();
                            Counter.UpdateCoins(finalPoints);
                            Progression.CoinsCollected += finalPoints;
                            SpawnFloatingText(finalPoints, true);
                            updateTargetUi(Counter.roundHits + 1);
                            playAudio1();
                            StartCoroutine(playOsuma());
                        } else {
                            playAudio2();
                        }
                        recoil();
                        nextTargetHitted = true;
                    }  
				} else {
					// BackCollider gets no bullet hole but still counts as a miss.
					if (hit.collider.name != "BackCollider") {
						GameObject newHole2 = Instantiate(bulletHole, hit.point, bulletHole.transform.rotation) as GameObject;
						newHole2.transform.position = new Vector3(newHole2.transform.position.x, newHole2.transform.position.y, bullethitz.transform.position.z);
					}
					recoil();
			
					playAudio2();
                    // Only gun 0 plays the delayed miss sound and adds a target miss costing 25
                    // points; other guns add a machinegun miss costing 5.
                    if (PlayerPrefs.GetInt("selectedGun") == 0) {
                        StartCoroutine(playOhi());
                        Counter.targetMisses++;
                    } else {
                        Counter.machinegunMisses++;
                    }
					Counter.faults++;
					Progression.MissedShots++;
				}
			}
			if (hit.collider == null) {
				// A ray that hits nothing gets the same miss accounting as an untagged hit,
				// without a bullet hole.
				recoil();
				Counter.faults++;
				Progression.MissedShots++;
				playAudio2();
                if (PlayerPrefs.GetInt("selectedGun") == 0)
                {
                    StartCoroutine(playOhi());
                    Counter.targetMisses++;
                }
                else
                {
                    Counter.machinegunMisses++;
                }
			}
			// Next round
			if (Counter.roundHits == 5) {
				// Runs only when roundHits lands exactly on 5. It raises nextLevel, so that OnGUI
				// chooses between continuing and the result scene, and it sets the camera's reload
				// time.
				Counter.roundCounter++;
				Progression.CompleteShooting();
				AnalyticManager.CompleteShootingLevel(Counter.level, Counter.roundCounter, Counter.shots);
				nextLevel = true;
				GameObject lvlProg = GameObject.Find("LevelProgress");
				lvlProg.GetComponent<LevelProgress>().UpdateStages();
				Camera.main.GetComponent<standPositionLevel>().reloadTime = 1.5f;
			}
			return true;


		} else {
			// Scatter mode: five rays start from random offsets of up to 2.6 units sideways and 3
			// units vertically, all pointing forward.
			Vector3 pos = this.transform.position;
			bool hitTarget = false;
			bool hitNextTarget = false;

			
			RaycastHit hitInfo = new RaycastHit();
			RaycastHit hitInfo2 = new RaycastHit();
			RaycastHit hitInfo3 = new RaycastHit();
			RaycastHit hitInfo4 = new RaycastHit();
			RaycastHit hitInfo5 = new RaycastHit();

			// Physics.Raycast writes each result straight into its array element through out
			// infoList[i].
			RaycastHit[] infoList = new RaycastHit[5] {hitInfo, hitInfo2, hitInfo3, hitInfo4, hitInfo5 };

			for (int i = 0; i < 5; i++) {

				float randomAdd = UnityEngine.Random.Range(-2.6f, 2.6f);
				float randomAdd2 = UnityEngine.Random.Range(-3f, 3f);
				Physics.Raycast(new Vector3(pos.x + randomAdd, pos.y + randomAdd2, pos.z), Vector3.forward * 900, out infoList[i]);
				if (infoList[i].collider != null) {
					if (infoList[i].collider.name != "BackCollider") {
						GameObject newHole3 = Instantiate(bulletHole, infoList[i].point, bulletHole.transform.rotation) as GameObject;
						newHole3.transform.position = new Vector3(newHole3.transform.position.x, newHole3.transform.position.y, bullethitz.transform.position.z);
					}
					if (infoList[i].collider.tag == tagCheck) {
                        // An earlier ray in this shot may already have advanced roundHits, so
                        // later rays are matched against the updated names; hitTarget keeps the
                        // current target from being awarded more than once per shot.
                        if (infoList[i].collider.name == "Target" + (Counter.roundHits + 1)) {
                            if (!hitTarget) { // FIRST TARGET
                                infoList[i].collider.GetComponent<Animator>().Play("makuu");
                                int finalPoints = CalculatePoints();
                                Counter.UpdateCoins(finalPoints);
                                Progression.CoinsCollected += finalPoints;
                                SpawnFloatingText(finalPoints, true);
                                updateTargetUi(Counter.roundHits);
                                if (nextTargetHitted){
                                    Counter.roundHits += 2;
                                    hitCount = hitCount + 2;
                                    Counter.score += 2;
                                    Invoke("callMoveTarget2", 1f);
                                    nextTargetHitted = false;
                                } else {
                                    Counter.roundHits++;
                                    hitCount++;
                                    Counter.score += 1;
                                    Invoke("callMoveTarget", 1f);
                                }
                                if (hitCount >= 5) {
                                    audioFinished = false;
                                    GetComponent<AudioSource>().Play();
                                }
                                hitTarget = true;
                            }
                            // Recoil and the hit sound play for every ray that hits the current
                            // target, even after its award.
                            recoil();
                            playAudio1();
						} else if (infoList[i].collider.name == "Target" + Counter.roundHits) {
                            recoil();
							playAudio2();
						} else if(infoList[i].collider.name == "Target" + (Counter.roundHits + 2))
                        {
                            if (!nextTargetHitted){
                                hitNextTarget = true;
                                infoList[i].collider.GetComponent<Animator>().Play("makuu");
                                int finalPoints = CalculatePoints();
                                Counter.UpdateCoins(finalPoints);
                                Progression.CoinsCollected += finalPoints;
                                SpawnFloatingText(finalPoints, true);
                                updateTargetUi(Counter.roundHits + 1);
                                playAudio1();
                            } else {
                                playAudio2();
                            }
                            recoil();
                            nextTargetHitted = true;
                        }
					} else {
						recoil();
						playAudio2();
					}
				}
				// Empty rays only recoil and play the miss sound; miss statistics are settled once
				// per shot below.
				if (infoList[i].collider == null) {
					recoil();
					playAudio2();
				}
			}
			// Next round

			if (Counter.roundHits == 5) {
				Counter.roundCounter++;
				Debug.Log("Kierros " + Counter.roundCounter +" pelattu");
				AnalyticManager.CompleteShootingLevel(Counter.level, Counter.roundCounter, Counter.shots);
				nextLevel = true;
				Progression.CompleteShooting();

				GameObject lvlProg = GameObject.Find("LevelProgress");
				lvlProg.GetComponent<LevelProgress>().UpdateStages();
				Camera.main.GetComponent<standPositionLevel>().reloadTime = 1.5f;
			}
			
			// Statistics are counted once per shot. Any award makes the shot a hit; otherwise one
			// fault, one missed shot and one target miss are recorded, whatever gun is selected.
			if (hitTarget || hitNextTarget) {
				PlayerPrefs.SetInt("shotsHit", PlayerPrefs.GetInt("shotsHit") + 1);
				ShotCounterToday.AddHit();
				StartCoroutine(playOsuma());

			} else {
				Counter.faults++;
				Progression.MissedShots++;
				Counter.targetMisses++;
				StartCoroutine(playOhi());

			}
			return true;
		}
	}

	/// <summary>
	/// Starts the recoil on targetScript's instance and schedules recoilMoveBack six times at
	/// 0.1-second steps, up to 0.6 seconds.
	/// </summary>
	private void recoil()
	{
		targetScript.instance.recoilMove();

		targetScript.instance.Invoke("recoilMoveBack", 0.1f);
		targetScript.instance.Invoke("recoilMoveBack", 0.2f);
		targetScript.instance.Invoke("recoilMoveBack", 0.3f);
		targetScript.instance.Invoke("recoilMoveBack", 0.4f);
		targetScript.instance.Invoke("recoilMoveBack", 0.5f);
		targetScript.instance.Invoke("recoilMoveBack", 0.6f);
	}

	/// <summary>
	/// Plays osuuAani at the camera half a second after a scored hit, after the immediate hit
	/// sound.
	/// </summary>
	IEnumerator playOsuma()
	{

		yield return new WaitForSeconds(0.5f);
		AudioSource.PlayClipAtPoint(osuuAani, Camera.main.transform.position);
	}

	/// <summary>
	/// Plays ohiAani at the camera half a second after a counted miss.
	/// </summary>
	IEnumerator playOhi()
	{

		yield return new WaitForSeconds(0.5f);
		AudioSource.PlayClipAtPoint(ohiAani, Camera.main.transform.position);
	}

	void playAudio1() {
		GameObject spawnPoint = GameObject.Find("spawnPoint");
		AudioSource.PlayClipAtPoint(hitClip, Camera.main.transform.position);
	}

	void playAudio2() {
		AudioSource.PlayClipAtPoint(missClip, Camera.main.transform.position);
	
	}

	// Changes target texture to hitted colored version
	private void updateTargetUi(int value) {
		Targets[value].GetComponent<GUITexture>().texture = GuiHitTexture;
	}

	void callMoveTarget() {
		targetScript.instance.moveTarget();
	}

    void callMoveTarget2() {
        targetScript.instance.moveTarget2();
    }


	/// <summary>
	/// OnGUI runs for each GUI event, so while nextLevel stays true the chosen method is scheduled
	/// again on every event until that method clears nextLevel. Nothing happens while the round
	/// counter is below 2.
	/// </summary>
	void OnGUI() {
		GUI.skin = gameStyle;

		if (nextLevel) {
            // Levels below 3 end as soon as the round counter reaches 2. Levels 3 to 5 continue
            // until it reaches 4, levels 6 to 12 until 6, and level 13 and above until 8. Example:
            // level 7 continues at round counter 5 and ends at 6.
            if (Counter.roundCounter >= 2){
                gameOver = true;
                if (Counter.level < 3) {
                    // Stops both timers before the result scene.
                    increaseTime = false;
                    Invoke("gameOverWindow", 2.5f);
                }
                if (Counter.level >= 3 && Counter.level < 6){
                    if (Counter.roundCounter != 4) {
                        Invoke("gameContinue", 2.0f);
                    } else {
                        increaseTime = false;
                        Invoke("gameOverWindow", 2.5f);
                    }
                }
                if (Counter.level >= 6 && Counter.level < 9)
                {
                    if (Counter.roundCounter != 6) {
                        Invoke("gameContinue", 2.0f);
                    } else {
                        increaseTime = false;
                        Invoke("gameOverWindow", 2.5f);
                    }
                }
                if (Counter.level >= 9 && Counter.level < 13) {
                    if (Counter.roundCounter != 6)
                    {
                        Invoke("gameContinue", 2.0f);
                    }
                    else
                    {
                        increaseTime = false;
                        Invoke("gameOverWindow", 2.5f);
                    }
                }
                if (Counter.level >= 13)
                {
                    if (Counter.roundCounter != 8)
                    {
                        Invoke("gameContinue", 2.0f);
                    }
                    else
                    {
                        increaseTime = false;
                        Invoke("gameOverWindow", 2.5f);
                    }
                }
            }
		}
	}

	/// <summary>
	/// Sends the next scene load to the result position and reloads trackTest.
	/// </summary>
	void gameOverWindow() {
		if (gameOver) {
			nextLevel = false;
			World.nextPosition = World.PositionType.Result;
			SceneManager.LoadScene("trackTest");
		}
	}

    /// <summary>
    /// Resets shots and round hits for the next round and reloads trackTest without changing
    /// World.nextPosition.
    /// </summary>
    void gameContinue() {
        if (gameOver) {
            Debug.LogWarning("Used old method!!");
            Counter.shots = 0;
            Counter.roundHits = 0;
            nextLevel = false;
            SceneManager.LoadScene("trackTest");
        }
    }

	/// <summary>
	/// Vibrates, then steps the AudioSource volume from 0.9 down to 0.1 every 0.07 seconds, about
	/// 0.63 seconds in all, before marking the audio finished. It then mutes the source and loads
	/// the prone position. If the audio is already finished, it only mutes and loads.
	/// </summary>
	IEnumerator fadeAudio() {
		if (!audioFinished) {
			Handheld.Vibrate();
			int i = 9;
			while (i > 0) {
				GetComponent<AudioSource>().volume = i * 0.1f;
				yield return new WaitForSeconds(0.07f);
				i--;

			}
			audioFinished = true;
		}
			GetComponent<AudioSource>().volume = 0;

		if (audioFinished) {
			LoadLevel();
		}
	}

	/// <summary>
	/// Sets the prone position for the next load and reloads trackTest.
	/// </summary>
	void LoadLevel() {
		World.nextPosition = World.PositionType.Prone;
		SceneManager.LoadScene("trackTest");
	}
}
