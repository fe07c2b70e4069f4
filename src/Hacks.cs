/*
 * Debug panel that each frame lists the current Progression stage, level and shooting values in a
 * text field. Its button handlers edit the saved coin and upgrade counts in PlayerPrefs or set
 * Progression directly. ResetAll goes furthest: it zeroes values, then wipes every PlayerPrefs
 * key, saves and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Hacks : MonoBehaviour {

	public Text MoneyInventory;
    public Text DebugText;

    private Dictionary<string, string> debugMessages;

	void Start() {
        debugMessages = new Dictionary<string, string>();
	}
	void Update() {

        // The dictionary is refilled every frame, so it is cleared first; Dictionary.Add throws on
        // a key already present, which would happen from the second frame on.
        debugMessages.Clear();

        debugMessages.Add("Progression.PlayerCurrentStage", Progression.PlayerCurrentStage.ToString());
        debugMessages.Add("Progression.PlayerCurrentLevel", Progression.PlayerCurrentLevel.ToString());
        debugMessages.Add("Progression.PlayerCurrentShooting", Progression.PlayerCurrentShooting.ToString());


        DebugText.text = string.Empty;

        foreach(KeyValuePair<string, string> kvp in debugMessages)
        {
            // Each entry becomes one line such as "Progression.PlayerCurrentLevel | 1".
            DebugText.text += kvp.Key + " | " + kvp.Value + "\n";
        }
        


	}
	public void GetMoney() {
		PlayerPrefs.SetInt ("goldCoins", 999999);
	}

	public void GetMoney5000() {
		// A missing key reads as 0, so the first call on a fresh save leaves exactly 5000.
		PlayerPrefs.SetInt ("goldCoins", PlayerPrefs.GetInt ("goldCoins") + 5000);
	}

	public void ResetMoney() {
		PlayerPrefs.SetInt ("goldCoins", 0);
	}

	public void ResetUpgrades() {
		PlayerPrefs.SetInt ("SpeedUpgrades", 0);
		PlayerPrefs.SetInt ("MagnetUpgrades", 0);
	}

	public void ResetAll() {
		ResetMoney ();
		ResetUpgrades ();
		ResetStages ();
		// DeleteAll removes every PlayerPrefs key, including the ones just zeroed above, and Save
		// writes that to disk before the application quits.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
		Application.Quit ();
	}

	public void OpenStages() {
		Progression.PlayerCurrentStage = Progression.Stages.Master;
		// The stage is assigned before SetPlayerProgress runs, so that call sees Master.
		Progression.SetPlayerProgress();
	}

	public void ResetStages() {
        

		Progression.PlayerCurrentStage = Progression.Stages.Rookie;
		Progression.PlayerCurrentLevel = 1;
		Progression.PlayerCurrentShooting = 1;



	}

    public void LoadMainmenu()
    {
        SceneManager.LoadScene("mainMenu");
    }

}
