/*
 * Handles UI button presses, each sent as an integer id matching the Buttons enum, after a 50 ms
 * vibration. Presses either load a scene or hide the popup. Restart and next-level reset the
 * timer, the Counter statistics and the shooting progress before loading the track scene.
 * Next-level also raises the level count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI {
    public class ButtonHandler : MonoBehaviour
    {
        public GameObject PopupObject;
        public GameObject NextLevelButtonObject;

        /// <summary>
        /// Values run from 0 to 3 in declaration order, and buttons send these ints. Reordering the
        /// members changes which action a button triggers.
        /// </summary>
        public enum Buttons {
            PopupContinue,
            MainMenu,
            RestartLevel,
            NextLevel
        }

        public void HandleButtonPress(int buttonId)
        {
            Vibration.Vibrate(50);
            // An id outside 0 to 3 matches no case, so only the vibration happens.
            switch ((Buttons)buttonId)
            {
                case Buttons.MainMenu :
                    SceneManager.LoadScene("mainMenu");
                    break;

                case Buttons.PopupContinue :
                    PopupObject.SetActive(false);
                    break;

                case Buttons.RestartLevel :
                    // Static fields keep their values across scene loads. Without this reset, the
                    // reloaded track would start with the old time and counts.
                    Timer.ResetTimer();
                    Counter.roundCounter = 0;
                    Counter.score = 0;
                    Counter.shots = 0;
                    Counter.timer = 0;
                    Counter.faults = 0;
                    Counter.roundHits = 0;
                    Counter.levelCoins = 0;
                    Counter.targetMisses = 0;
                    Counter.machinegunMisses = 0;
                    Progression.PlayerCurrentShooting = 1;
                    // Each run begins again at the first shooting, in the prone position.
                    World.nextPosition = World.PositionType.Prone;
                    SceneManager.LoadScene("trackTest");
                    break;

                case Buttons.NextLevel :
                    Timer.ResetTimer();
                    Counter.roundCounter = 0;
                    Counter.score = 0;
                    Counter.shots = 0;
                    Counter.timer = 0;
                    Counter.faults = 0;
                    Counter.roundHits = 0;
                    // This increment is the only step that RestartLevel lacks.
                    Counter.level += 1;
                    Counter.levelCoins = 0;
                    Counter.targetMisses = 0;
                    Counter.machinegunMisses = 0;
                    Progression.PlayerCurrentShooting = 1;
                    World.nextPosition = World.PositionType.Prone;
                    SceneManager.LoadScene("trackTest");
                    break;
            }
        }
    }    
}
