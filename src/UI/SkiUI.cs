/*
 * Refreshes the in-run HUD every frame from shared game state: coins from player prefs, speed and
 * medkits from player stats, stage, level and remaining time from progression and timer, and the
 * magnet and slow indicators. It also drives the start countdown text, playing a start sound or a
 * beep, and opens the menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class SkiUI : MonoBehaviour
    {
        public Text CoinsTextObject;
        public Text StartCountdownText;
        public GameObject StartCountdownObject;
        public Text MovementspeedText;
        public Text StageText;
        public Text LevelText;
        public Text TimeText;
        public Text MedkitText;
        public GameObject MagnetUI;
        public Text MagnetAmountText;
        public GameObject SpeedRecoveryObject;
        public Text SpeedRecoveryText;
        public GameObject MenuObject;

        void Update()
        {
            // This coin text is written again later in the same frame, so the later assignment is
            // what shows.
            if (CoinsTextObject != null) CoinsTextObject.text =  PlayerPrefs.GetInt("goldCoins").ToString();

            //display an indicator when player gets slowed down and revert back to black when slow has ended
            MovementspeedText.color = PlayerStats.Instance.Hurt ? Color.red : Color.black;

            MovementspeedText.text = PlayerStats.Instance.NormalizedPlayerMovementSpeed + " Km/h";

            
            if (CoinsTextObject != null) CoinsTextObject.text = PlayerPrefs.HasKey("goldCoins") ? PlayerPrefs.GetInt("goldCoins").ToString() : "0";

            // Without a localization instance the stage reads START; otherwise the lower-cased
            // stage name is the lookup id.
            StageText.text = NewLocalization.Instance == null? "START" : NewLocalization.Instance.GetText(Progression.PlayerCurrentStage.ToString().ToLower());
            LevelText.text = Progression.PlayerCurrentLevel + "/" + Progression.GetLevels(Progression.PlayerCurrentStage);
            // A dash is prefixed only while the beat-time-limit flag is set; the remaining time
            // string is appended after it.
            TimeText.text = Timer.PlayerBeatTimeLimit ? "-" : string.Empty; //too lazy to localize
            TimeText.text += Timer.GetRemainingTimeString();

            MedkitText.text = PlayerStats.Instance.MedKits.ToString();
            if (BoosterHandler.magnetApplied)
            {
                MagnetUI.SetActive(true);
                MagnetAmountText.text = BoosterHandler.Instance.magnetTime.ToString();
            }
            else
            {
                MagnetUI.SetActive(false);
            }

            if (SpeedRecovery.Slowed)
            {
                SpeedRecoveryObject.SetActive(true);
                if (SpeedRecovery.SpeedRecoveryTime == 0f)
                {
                    SpeedRecoveryText.text = string.Empty;
                }
                else
                {
                    // Shows remaining seconds plus one: recovery time 3.0 and slow timer 1.4 give
                    // (int)1.6 = 1, then 1 + 1 = 2.
                    SpeedRecoveryText.text = ((int)(SpeedRecovery.SpeedRecoveryTime - SpeedRecovery.SlowTimer)+1).ToString();
                }
            }
            else
            {
                SpeedRecoveryObject.SetActive(false);
            }
            // During a tutorial both indicators are forced visible with empty texts, overriding
            // the states set above.
            if (World.currentWorld.TutorialEnabled)
            {
                SpeedRecoveryObject.SetActive(true);
                SpeedRecoveryText.text = string.Empty;

                MagnetAmountText.text = string.Empty;
                MagnetUI.SetActive(true);
            }
        }


        public void SetStartCountdownObjectState(bool active)
        {
            StartCountdownObject.SetActive(active);
        }

        public void SetStartCountdownText(string text)
        {
            //used to play a start sound, beep otherwise
            if (text.ToLower() == "start" || text.ToLower() == "aloita")
            {
                AudioHandler.Instance.PlayStart();
            }
            else if(text != string.Empty)
            {
                // An empty text plays no sound, so clearing the countdown is silent.
                AudioHandler.Instance.PlayBeep();
            }

            StartCountdownText.text = text;
        }
        public void OpenMenu()
        {
            MenuObject.SetActive(true);
        }
    }
}
