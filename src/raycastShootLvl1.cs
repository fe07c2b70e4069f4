/*
 * Handles shots in a shooting level: shootRay casts one ray straight ahead (type 1) or five rays
 * from random offsets (any other type). It checks whether the target named for the next expected
 * number was struck, awards coins, marks the UI and schedules the target move. Progress lives in
 * static Counter fields (roundHits, timerCoin, miss counts); Update advances the timers that
 * CalculatePoints reads and then resets. Striking the target two ahead sets nextTargetHitted, so
 * the next in-order hit advances by two. When roundHits reaches 5 the round is recorded, and
 * fadeAudio, when run, fades the AudioSource and loads the "trackTest" scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class raycastShootLvl1 : MonoBehaviour {

	public AudioClip hitClip;
	public AudioClip missClip;
	public AudioClip osuuAani;
	public AudioClip ohiAani;
	/// <summary>
	/// Set by the first Awake; a later instance logs an error and leaves it pointing at the first.
	/// </summary>
	public static raycastShootLvl1 instance;
	public bool nextLevel;
	public SpriteRenderer levelNumber1;
	public Sprite[] levelNumber;
	public int hitCount;
	public Texture2D GuiHitTexture;
	public Texture2D GuiMissTexture;
	public GameObject[] Targets;
	public GameObject bulletHole;
	public GameObject bullethitz;
	/// <summary>
	/// Only colliders with this tag are treated as targets; anything else struck counts as a miss.
	/// </summary>
	public string tagCheck = "target1";
	/// <summary>
	/// Cleared when the fifth hit starts the AudioSource; fadeAudio sets it after the fade and only
	/// then loads the next scene.
	/// </summary>
	public bool audioFinished;
	public Transform FloatingTextPrefab;
	/// <summary>
	/// True after target roundHits+2 was scored out of order; the next in-order hit consumes it and
	/// advances two targets.
	/// </summary>
	public bool nextTargetHitted;

	void Awake ()
	{
		if(instance)
		{
			Debug.LogError ("SINGLETON ERROR");
			return;
		}
		instance = this;	
	}

	void Start () {
		// Indexed by Counter.roundCounter, so levelNumber needs an entry for every round count
		// that can be reached.
		levelNumber1.sprite = levelNumber[Counter.roundCounter];
	}

	void Update () {

		Debug.DrawRay(transform.position, Vector3.forward*1900, Color.green);
		// timerCoin is reset only by CalculatePoints, so it measures time since the last scored
		// hit.
		Counter.timer += Time.deltaTime;
		Counter.timerCoin += Time.deltaTime;
	}

	void SpawnFloatingText(float points, bool hit)
	{
		Transform floatingText = (Transform) Instantiate (FloatingTextPrefab);
		floatingText.parent = transform;
		// Parented to this transform at a fixed local offset, so the text follows the shooter.
		floatingText.transform.localPosition = new Vector3(-0.12f,-0.043f,-53.74893f);
		if(hit)
		{
			floatingText.GetComponent <TextMesh>().text = "+" + points;
			floatingText.GetComponent<MeshRenderer> ().material.color = Color.yellow;
		}
		else
		{
			floatingText.GetComponent <TextMesh>().text = "-" + points;
			floatingText.GetComponent<MeshRenderer> ().material.color = Color.red;
		}
	}

	/// <summary>
	/// Example: timerCoin 3.0 gives timeToHit 1.5 and pointsEarned 35; with one targetMisses and
	/// two machinegunMisses the result is 50+35-25-10 = 50. The result is clamped to 0..100, and
	/// 100 needs a hit within 1.5 s with no misses. It resets the timer and miss counts, so each
	/// hit is scored from a fresh start.
	/// </summary>
	private int CalculatePoints()
	{
		// The first 1.5 s are free; after that each 0.1 s costs one point, truncated by the int
		// cast.
		float timeToHit = Mathf.Max(0f, Counter.timerCoin - 1.5f);
		int pointsEarned = 50 - (int)(timeToHit*10);
		if(pointsEarned < 0)
		{
			pointsEarned = 0;
		}
		int pointsToReturn = 50 + pointsEarned - Counter.targetMisses*25 - Counter.machinegunMisses*5;
		if(pointsToReturn < 0)
		{
			pointsToReturn = 0;
		}
		if(pointsToReturn > 100)
		{
			pointsToReturn = 100;
		}
		Counter.timerCoin = 0f;
		Counter.targetMisses = 0;
		Counter.machinegunMisses = 0;
		return pointsToReturn;
	}

	public bool shootRay(int shootingType){

		if(shootingType == 1) {
			RaycastHit hit = new RaycastHit();
			// With no max distance given the ray length is unlimited; the 900 scale only sets the
			// direction, which is world forward whatever this object's rotation.
			Physics.Raycast (transform.position, Vector3.forward * 900, out hit);
			if (hit.collider != null) {
				if(hit.collider.tag == tagCheck) {
					PlayerPrefs.SetInt ("shotsHit", PlayerPrefs.GetInt ("shotsHit") + 1);
					ShotCounterToday.AddHit();
					GameObject bulletHoleObj = Instantiate (bulletHole, hit.point, bulletHole.transform.rotation) as GameObject;
					// Every hole is moved onto bullethitz's z plane, keeping only the x and y of
					// the hit point.
					bulletHoleObj.transform.position = new Vector3(bulletHoleObj.transform.position.x, bulletHoleObj.transform.position.y, bullethitz.transform.position.z);
					// The expected target is named from roundHits+1; for example roundHits 2
					// expects "Target3".
					if(hit.collider.name == "Target" + (Counter.roundHits+1)) {
						hit.collider.GetComponent<Animator> ().Play ("makuu");
						recoil ();
						StartCoroutine (playOsuma ());
						playAudio1 ();
						int coins = CalculatePoints();
						Counter.UpdateCoins(coins);
						Progression.CoinsCollected += coins;
						SpawnFloatingText(coins, true);
						// Passed the pre-increment roundHits, so Targets[0] is the icon for
						// Target1.
						updateTargetUi(Counter.roundHits);
						// Example: roundHits 2 with Target4 already scored gives roundHits 4 and
						// moveTarget2 instead of moveTarget.
						if(nextTargetHitted)
						{
							Counter.roundHits += 2;
							hitCount = hitCount + 2;
							Counter.score = Counter.score + 2;
							Invoke ("callMoveTarget2", 1.0f);
							nextTargetHitted = false;
						}
						else
						{
							Counter.roundHits++;
							hitCount++;
							Counter.score++;
							Invoke ("callMoveTarget", 1.0f);
						}
						// hitCount is never reset here; from the fifth hit on, the AudioSource
						// plays and audioFinished is cleared so fadeAudio will fade.
						if(hitCount >= 5) {
							audioFinished = false;
							GetComponent<AudioSource> ().Play ();
						}
					}
					else
					{
						// Re-hitting the target already downed gives recoil and the miss sound
						// only, with no coins and no miss count.
						if(hit.collider.name == "Target" + Counter.roundHits) {
							recoil ();
							playAudio2 ();
						}
						// The target two ahead scores once; further hits on it while
						// nextTargetHitted is set only play the miss sound.
						if(hit.collider.name == "Target" + (Counter.roundHits+2))
						{
							print("Hitted next target");
							if(!nextTargetHitted)
							{
								hit.collider.GetComponent<Animator> ().Play ("makuu");
								int coins = CalculatePoints();
								Counter.UpdateCoins(coins);
								Progression.CoinsCollected += coins;
								SpawnFloatingText(coins, true);
								updateTargetUi(Counter.roundHits+1);
								playAudio1 ();
								StartCoroutine (playOsuma ());
							}
							else{
								playAudio2 ();
							}
							recoil ();
							nextTargetHitted = true;
						}
					}
				}
				else {
					// BackCollider gets no hole but still counts as a miss.
					if(hit.collider.name != "BackCollider")
					{
						GameObject bulletHoleObj = Instantiate (bulletHole, hit.point, bulletHole.transform.rotation) as GameObject;
						bulletHoleObj.transform.position = new Vector3(bulletHoleObj.transform.position.x, bulletHoleObj.transform.position.y, bullethitz.transform.position.z);

					}
					recoil ();
					playAudio2 ();
					// With selectedGun 0 a miss costs 25 points on the next score through
					// targetMisses; other guns cost 5 through machinegunMisses.
					if(PlayerPrefs.GetInt ("selectedGun") == 0)
					{
						StartCoroutine (playOhi ());
						Counter.targetMisses++;
					}
					else
					{
						Counter.machinegunMisses++;
					}
					Counter.faults++;
					Progression.MissedShots++;
				}
			}
			if (hit.collider == null) {
				recoil ();
				Debug.Log ("Osu tyhjään");
				Counter.faults++;
				Progression.MissedShots++;
				playAudio2 ();
				if(PlayerPrefs.GetInt ("selectedGun") == 0)
				{
					StartCoroutine (playOhi ());
					Counter.targetMisses++;
				}
				else
				{
					Counter.machinegunMisses++;
				}
			}
			if (Counter.roundHits == 5){
				Counter.roundCounter++;
				AnalyticManager.CompleteShootingLevel(Counter.level,Counter.roundCounter,Counter.shots);
				nextLevel = true;
				Progression.CompleteShooting();
				GameObject levelProgress = GameObject.Find("LevelProgress");
				levelProgress.GetComponent<LevelProgress>().UpdateStages();
				Camera.main.GetComponent<pronePositionLevel> ().reloadTime = 1.5f;
			}
			return true;
		}
		else{
		// Spread shot: each ray starts offset by x in [-2.6, 2.6] and y in [-3, 3]; the out
		// argument writes each result into its hitX slot.
		Vector3 around = transform.position;
		bool s = false;
		bool t = false;
		RaycastHit hit0 = new RaycastHit();
		RaycastHit hit1 = new RaycastHit();
		RaycastHit hit2 = new RaycastHit();
		RaycastHit hit3 = new RaycastHit();
		RaycastHit hit4 = new RaycastHit();
		RaycastHit[] hitX = { hit0,hit1,hit2,hit3,hit4 };
		for(int i = 0; i < 5; i++)
		{
			float random1 = UnityEngine.Random.Range(-2.6f, 2.6f);
			float random2 = UnityEngine.Random.Range(-3f, 3f);
			Physics.Raycast (new Vector3(around.x+random1,around.y+random2,around.z), Vector3.forward * 900, out hitX[i]);
			print("random1:"+random1+"  random2: "+random2);
			if (hitX[i].collider != null) {
				if(hitX[i].collider.name != "BackCollider") {
					GameObject bulletHoleObj = Instantiate (bulletHole, hitX[i].point, bulletHole.transform.rotation) as GameObject;
					bulletHoleObj.transform.position = new Vector3(bulletHoleObj.transform.position.x, bulletHoleObj.transform.position.y, bullethitz.transform.position.z);
				}
				print ("kierros: "+i);
				if(hitX[i].collider.tag == tagCheck) {
					if(hitX[i].collider.name == "Target" +(Counter.roundHits+1)) {
						// s lets only the first pellet on the expected target score; later pellets
						// on it only recoil and play the hit sound.
						if(!s) {	
							hitX[i].collider.GetComponent<Animator> ().Play ("makuu");
							int coins = CalculatePoints();
							Counter.UpdateCoins(coins);
							Progression.CoinsCollected += coins;
							SpawnFloatingText(coins, true);
							updateTargetUi(Counter.roundHits);
							if(nextTargetHitted)
							{
								Counter.roundHits += 2;
								hitCount = hitCount + 2;
								Counter.score = Counter.score + 2;
								Invoke ("callMoveTarget2", 1.0f);
								nextTargetHitted = false;
								print("double move");
							}
							else
							{
								Counter.roundHits++;
								hitCount++;
								Counter.score++;
								Invoke ("callMoveTarget", 1.0f);
								print("one move");
							}
							if(hitCount >= 5) {
								audioFinished = false;
								GetComponent<AudioSource> ().Play ();
							}
							s = true;
						}
						Debug.Log ("Raycast hit object " + hitX[i].transform.name);
					
						recoil ();
						playAudio1 ();
						Debug.Log ("osuma");
					}
					else {
						if(hitX[i].collider.name == "Target" +(Counter.roundHits)) {
							recoil ();
							playAudio2 ();
						}
						// In one volley the pellet order matters: once one pellet sets
						// nextTargetHitted, a later pellet on the expected target advances two.
						if(hitX[i].collider.name == "Target" +(Counter.roundHits+2)) {
							print("Hitted next target");
							if(!nextTargetHitted)
							{
								t = true;
								hitX[i].collider.GetComponent<Animator> ().Play ("makuu");
								int coins = CalculatePoints();
								Counter.UpdateCoins(coins);
								Progression.CoinsCollected += coins;
								SpawnFloatingText(coins, true);
								updateTargetUi(Counter.roundHits+1);
								playAudio1 ();
							}
							else{
								playAudio2 ();
							}
							recoil ();
							nextTargetHitted = true;
						}
					}
				
				}
				else {		
					recoil ();
					playAudio2 ();
					Debug.Log ("Raycast hit object " + hitX[i].transform.name);
					Debug.Log ("ei osu");
				}
			}
			if (hitX[i].collider == null) {
				recoil ();
				Debug.Log ("Osu tyhjään");
				playAudio2 ();
			}
			
			Debug.Log (Counter.score + "pistettä");
		}
		// Round completion is checked once after all five pellets.
		if (Counter.roundHits == 5){
			Counter.roundCounter++;
			Debug.Log ("Kierros " + Counter.roundCounter + " pelattu");
			AnalyticManager.CompleteShootingLevel(Counter.level,Counter.roundCounter,Counter.shots);
			nextLevel = true;
			Progression.CompleteShooting();
			GameObject levelProgress = GameObject.Find("LevelProgress");
			levelProgress.GetComponent<LevelProgress>().UpdateStages();
			Camera.main.GetComponent<pronePositionLevel> ().reloadTime = 1.5f;
		}
		// A whole volley counts as one hit or one miss: shotsHit rises once if any pellet scored,
		// otherwise one fault and one targetMisses whichever gun is selected.
		if(s || t) {	
			PlayerPrefs.SetInt ("shotsHit", PlayerPrefs.GetInt ("shotsHit") + 1);
			ShotCounterToday.AddHit();
			StartCoroutine (playOsuma ());
		}
		else {
			Counter.faults++;
			Progression.MissedShots++;
			Counter.targetMisses++;
			StartCoroutine (playOhi ());

		}
		return true;
		}
	}

	void recoil()
	{
		// One recoilMove, then six recoilMoveBack calls queued 0.1 s apart through 0.6 s; spread
		// shots call this once per pellet.
		targetScript.instance.recoilMove ();
		targetScript.instance.Invoke ("recoilMoveBack", 0.1f);
		targetScript.instance.Invoke ("recoilMoveBack", 0.2f);
		targetScript.instance.Invoke ("recoilMoveBack", 0.3f);
		targetScript.instance.Invoke ("recoilMoveBack", 0.4f);
		targetScript.instance.Invoke ("recoilMoveBack", 0.5f);
		targetScript.instance.Invoke ("recoilMoveBack", 0.6f);
	}


	/// <summary>
	/// Plays 0.5 s after the shot; playOhi below does the same with the other clip.
	/// </summary>
	IEnumerator playOsuma()
	{
		yield return new WaitForSeconds(0.5f);
		AudioSource.PlayClipAtPoint (osuuAani, Camera.main.transform.position);
	}
	IEnumerator playOhi()
	{
		yield return new WaitForSeconds(0.5f);
		AudioSource.PlayClipAtPoint (ohiAani, Camera.main.transform.position);
	}

	void playAudio1()
	{
		AudioSource.PlayClipAtPoint (hitClip, Camera.main.transform.position);
	}
	
	void playAudio2()
	{
		AudioSource.PlayClipAtPoint (missClip, Camera.main.transform.position);
	}
	
	/// <summary>
	/// value is a zero-based index into Targets and must be below Targets.Length.
	/// </summary>
	void updateTargetUi(int value) {
		Targets [value].GetComponent<GUITexture> ().texture = GuiHitTexture;
	}


	void callMoveTarget()
	{
		targetScript.instance.moveTarget();
	}

	void callMoveTarget2()
	{
		targetScript.instance.moveTarget2();
	}

	void OnGUI() {
	}

	/// <summary>
	/// Steps the volume from 0.9 down to 0.1 every 0.07 s (about 0.63 s), then sets it to 0 and
	/// loads the level. If audioFinished is already set, it skips the fade and vibration and loads
	/// at once.
	/// </summary>
	IEnumerator fadeAudio()
	{
		if(!audioFinished) {
			Handheld.Vibrate ();
			for (int i = 9; i > 0; i--) {
				GetComponent<AudioSource> ().volume = (float)i * 0.1f;
				yield return new WaitForSeconds (.07f);
			}
			audioFinished = true;
		}
		GetComponent<AudioSource> ().volume = 0.0f;
		if (audioFinished)
		{
			LoadLevel ();
		}
	}

	private void LoadLevel()
	{
		// Set before the load so the next scene starts with the Stand position.
		World.nextPosition = World.PositionType.Stand;
		UnityEngine.SceneManagement.SceneManager.LoadScene("trackTest");
	}

}
