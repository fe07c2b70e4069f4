/*
 * Handles clicks on menu, result-screen and shop buttons by comparing the clicked GameObject's
 * name against fixed strings, so renaming a button in the scene disconnects it without any error.
 * Each if is tested on its own, and only the name decides which branch runs. Game-start and
 * navigation buttons show a pressed material on their bg child, clear the static Counter tallies,
 * restart Progression's shooting index at 1 and World's next position at Prone, then load a scene.
 * Other names forward work to components on the main camera or on objects found by name, often
 * through a delayed Invoke, and shop buttons spend the goldCoins value stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class resultButtonController : MonoBehaviour
{
    /// <summary>
    /// Flipped each time the BX5Kuva button is clicked.
    /// </summary>
    bool money = false;

    /// <summary>
    /// Unity calls this when the pointer is pressed over this object's collider, so every button
    /// using this script needs a collider. Here name is the GameObject's name.
    /// </summary>
    void OnMouseDown()
    {
        // Restarts the current level: Counter.level is left as it is, so trackTest reloads the
        // same level with every per-run tally cleared.
        if (name == "RetryLevel")
        {
            // The timer reset and vibration come before the guard below, so a press on the result
            // scene that the guard blocks while its info panel is showing still resets the timer
            // and vibrates.
            Timer.ResetTimer();
            Vibrate();
            if (SceneManager.GetActiveScene().name == "result" && (Camera.main.GetComponent<resultMenu>().showingInfo))
                return;

            // Needs a child named bg; its material is swapped to the pressed look before the scene
            // changes.
            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            // Zeroes every per-run counter so the next run starts from nothing, and the shooting
            // sequence restarts at shooting 1 in the Prone position.
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            World.nextPosition = World.PositionType.Prone;
            Progression.PlayerCurrentShooting = 1;
            SceneManager.LoadScene("trackTest");

        }
        // Does the same reset as RetryLevel, except that Counter.level is incremented before
        // loading, so trackTest starts the following level (level 2 becomes 3).
        if (name == "NextLevel")
        {
            Vibrate();
            Timer.ResetTimer();
            if (SceneManager.GetActiveScene().name == "result" && (Camera.main.GetComponent<resultMenu>().showingInfo))
                return;

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.level++;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            Debug.Log("NextLevel SceneManager");
            SceneManager.LoadScene("trackTest");

        }
        // Does the same reset, but Counter.level returns to 0 and the mainMenu scene loads instead
        // of trackTest.
        if (name == "Main menu")
        {
            Vibrate();
            Timer.ResetTimer();
            if (SceneManager.GetActiveScene().name == "result" && (Camera.main.GetComponent<resultMenu>().showingInfo))
                return;

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.level = 0;
            Counter.roundHits = 0;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            SceneManager.LoadScene("mainMenu");
        }
        if (name == "Exit")
        {
            Application.Quit();
        }
        // The language buttons pass index 0 for English and 1 for Suomi to LocaleManager.
        if (name == "English")
        {
            LocaleManager.ChangeLanguage(0);
        }
        if (name == "Suomi")
        {
            LocaleManager.ChangeLanguage(1);
        }
		// Invoke finds the method by its string name and runs it on the camera's SettingsMenu
		// after 0.1 seconds, so renaming that method breaks this without a compile error.
		if (name == "change name")
        {
			Camera.main.GetComponent<SettingsMenu>().Invoke("ChangeName", 0.1f);
        }
        // GameObject.Find only returns active objects, so the nameChange panel must be visible for
        // SubmitName to be invoked on its NameChanger.
        if (name == "acceptName")
        {
            print("test");
            GameObject obj = GameObject.Find("nameChange");
            obj.GetComponent<NameChanger>().Invoke("SubmitName", 0.1f);
        }
        if (name == "Result list")
        {
            Camera.main.GetComponent<UserResultMenu>().Invoke("ResultView", 0.1f);
        }
        if (name == "Shot statistics")
        {
            Camera.main.GetComponent<UserResultMenu>().Invoke("StatisticsView", 0.1f);
        }
        // PlayerCurrentLevel is reset to 1 only when the player switches to a different stage, so
        // picking the current stage again keeps its level progress. Each stage also sets a fixed
        // starting Counter.level: 0 here, 3 for medium, 6 for pro, 9 for proplus and 13 for
        // master.
        if (name == "play rookie")
        {
            Vibrate();
            if (Progression.PlayerCurrentStage != Progression.Stages.Rookie)
            {
                Progression.PlayerCurrentStage = Progression.Stages.Rookie;
                Progression.PlayerCurrentLevel = 1;
            }
            Timer.ResetTimer();

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            Vibrate();
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.level = 0;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            SceneManager.LoadScene("trackTest");
        }

        // Uses the same start sequence as rookie, with the Challenger stage and Counter.level 3.
        if (name == "play medium")
        {
            Vibrate();
            if (Progression.PlayerCurrentStage != Progression.Stages.Challenger)
            {
                Progression.PlayerCurrentStage = Progression.Stages.Challenger;
                Progression.PlayerCurrentLevel = 1;
            }
            Timer.ResetTimer();

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            
            obj.GetComponent<MeshRenderer>().material = newMat;
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.level = 3;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            SceneManager.LoadScene("trackTest");
        }
        // Uses the same start sequence, with the Pro stage and Counter.level 6.
        if (name == "play pro")
        {
            Vibrate();
            if (Progression.PlayerCurrentStage != Progression.Stages.Pro)
            {
                Progression.PlayerCurrentStage = Progression.Stages.Pro;
                Progression.PlayerCurrentLevel = 1;
            }
            Timer.ResetTimer();

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.level = 6;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            SceneManager.LoadScene("trackTest");
        }
        // Uses the same start sequence, with the ProPlus stage and Counter.level 9.
        if (name == "play proplus")
        {
            Vibrate();
            if (Progression.PlayerCurrentStage != Progression.Stages.ProPlus)
            {
                Progression.PlayerCurrentStage = Progression.Stages.ProPlus;
                Progression.PlayerCurrentLevel = 1;
            }
            Timer.ResetTimer();

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.level = 9;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            SceneManager.LoadScene("trackTest");
        }
        // Uses the same start sequence, with the Master stage and Counter.level 13.
        if (name == "play master")
        {
            Vibrate();
            if (Progression.PlayerCurrentStage != Progression.Stages.Master)
            {
                Progression.PlayerCurrentStage = Progression.Stages.Master;
                Progression.PlayerCurrentLevel = 1;
            }
            Timer.ResetTimer();

            GameObject obj = transform.Find("bg").gameObject;
            Material newMat = Resources.Load("ButtonbgSteelPressed", typeof(Material)) as Material;
            obj.GetComponent<MeshRenderer>().material = newMat;
            Counter.roundCounter = 0;
            Counter.score = 0;
            Counter.shots = 0;
            Counter.timer = 0;
            Counter.faults = 0;
            Counter.roundHits = 0;
            Counter.level = 13;
            Counter.levelCoins = 0;
            Counter.targetMisses = 0;
            Counter.machinegunMisses = 0;
            Progression.PlayerCurrentShooting = 1;
            World.nextPosition = World.PositionType.Prone;
            SceneManager.LoadScene("trackTest");
        }

        // Locked difficulty buttons don't start a game. They set the popup flag on DifficultyLock,
        // found on the object named Difficulty buttons, and fill its text with the localized
        // message for that stage's key.
        if (name == "lock medium")
        {
            GameObject obj = GameObject.Find("Difficulty buttons");
            obj.GetComponent<DifficultyLock>().showPopup = true;
            obj.GetComponent<DifficultyLock>().PopUpText.text = NewLocalization.Instance.GetText("MEDIUMLOCK");
        }
        if (name == "lock pro")
        {
            GameObject obj = GameObject.Find("Difficulty buttons");
            obj.GetComponent<DifficultyLock>().showPopup = true;
            obj.GetComponent<DifficultyLock>().PopUpText.text = NewLocalization.Instance.GetText("PROLOCK");
        }
        if (name == "lock proplus")
        {
            GameObject obj = GameObject.Find("Difficulty buttons");
            obj.GetComponent<DifficultyLock>().showPopup = true;
            obj.GetComponent<DifficultyLock>().PopUpText.text = NewLocalization.Instance.GetText("PROPLUSLOCK");
        }
        if (name == "lock master")
        {
            GameObject obj = GameObject.Find("Difficulty buttons");
            obj.GetComponent<DifficultyLock>().showPopup = true;
            obj.GetComponent<DifficultyLock>().PopUpText.text = NewLocalization.Instance.GetText("MASTERLOCK");
        }
        // Clicks in the first second after the scene loads are ignored, so a click carried over
        // from the previous screen can't dismiss the info panel. Clearing showingInfo also removes
        // the guard that blocks RetryLevel, NextLevel and Main menu on the result scene, and the
        // view switches from the info and grade-change panels to the buttons and result list.
        if (name == "Ok")
        {
            if (Time.timeSinceLevelLoad < 1)
                return;

            Camera.main.GetComponent<resultMenu>().showingInfo = false;
            Camera.main.GetComponent<resultMenu>().Info.gameObject.SetActive(false);
            Camera.main.GetComponent<resultMenu>().GradeChange.gameObject.SetActive(false);
            Camera.main.GetComponent<resultMenu>().Buttons.gameObject.SetActive(true);
            Camera.main.GetComponent<resultMenu>().ResultList.gameObject.SetActive(true);
        }
        // Find only works while the nameChange panel is active, which holds while its cancel
        // button can be clicked.
        if (name == "cancel")
        {
			GameObject obj = GameObject.Find("nameChange");
            obj.gameObject.SetActive(false);
        }
        // Reopens the panel through the reference held by mainMenuScript rather than Find, because
        // Find can't locate an inactive object.
        if (name == "NameActivationArea")
        {
			Camera.main.GetComponent<mainMenuScript>().nameChange.gameObject.SetActive(true);
        }

        // Every purchase follows one pattern. If goldCoins covers the cost, the cost is subtracted
        // and the reward added; otherwise the SettingsMenu popup flag is set. For example, with
        // 700 coins Bullets1 leaves 100 coins and adds 10 extraBullets, while with 500 coins
        // nothing changes and the popup shows. Missing PlayerPrefs keys read as 0.
        if (name == "Bullets1")
        {
            int cost = 600;
            if (PlayerPrefs.GetInt("goldCoins") >= cost)
            {
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") - cost);
                PlayerPrefs.SetInt("extraBullets", PlayerPrefs.GetInt("extraBullets") + 10);
            }
            else
            {
                Camera.main.GetComponent<SettingsMenu>().showPopup = true;
            }
        }
        // Costs 1200 coins for 20 extra bullets.
        if (name == "Bullets2")
        {
            int cost = 1200;
            if (PlayerPrefs.GetInt("goldCoins") >= cost)
            {
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") - cost);
                PlayerPrefs.SetInt("extraBullets", PlayerPrefs.GetInt("extraBullets") + 20);
            }
            else
            {
                Camera.main.GetComponent<SettingsMenu>().showPopup = true;
            }
        }
        // Costs 2000 coins for 50 extra bullets.
        if (name == "Bullets3")
        {
            int cost = 2000;
            if (PlayerPrefs.GetInt("goldCoins") >= cost)
            {
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") - cost);
                PlayerPrefs.SetInt("extraBullets", PlayerPrefs.GetInt("extraBullets") + 50);
            }
            else
            {
                Camera.main.GetComponent<SettingsMenu>().showPopup = true;
            }
        }
        // The branch is skipped once the lock key holds 1, so an owned weapon can't be bought
        // twice; a successful purchase stores 1 in PlayerPrefs.
        if (name == "Machinegun" && PlayerPrefs.GetInt("machinegunlock") != 1)
        {
            int cost = 10000;
            if (PlayerPrefs.GetInt("goldCoins") >= cost)
            {
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") - cost);
                PlayerPrefs.SetInt("machinegunlock", 1);
            }
            else
            {
                Camera.main.GetComponent<SettingsMenu>().showPopup = true;
            }
        }
        // Same unlock rule as the machinegun, at 5000 coins.
        if (name == "Shotgun" && PlayerPrefs.GetInt("shotgunlock") != 1)
        {
            int cost = 5000;
            if (PlayerPrefs.GetInt("goldCoins") >= cost)
            {
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") - cost);
                PlayerPrefs.SetInt("shotgunlock", 1);
            }
            else
            {
                Camera.main.GetComponent<SettingsMenu>().showPopup = true;
            }
        }
        // Opens an external store page through Application.OpenURL.
        if (name == "BX5Kuva")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.PelnoVan.BiathlonX5");

            money = !money;
        }


    }
    
     /// <summary>
     /// Triggers the device's default vibration through Handheld; it runs at the start of the
     /// navigation and stage-start branches.
     /// </summary>
     void Vibrate()
    {
        // now VIBRATE!!!
       Handheld.Vibrate();
    }
}
