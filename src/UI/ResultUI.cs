using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace UI
{
    public class ResultUI : MonoBehaviour
    {
        /// <summary>
        /// One row of the results board; RealPlayer marks the row filled from the user's own run.
        /// </summary>
        public class Player
        {
            public static readonly string[] AllNames = new string[]
            {
            "Donna Price",  "Nicole Rogers",    "Deborah Collins",  "Tina Garcia",      "Thomas Lee",       "Linda Evans",      "Julie Allen",      "Irene Hughes",     "Ryan Carter",      "Gary Ross" ,
            "Sean Allen",   "Keith Harris",     "Scott Howard",     "Michelle Harris",  "Brian Cooper",     "Beverly Campbell", "Richard Ramirez",  "Stephanie Ross",   "Linda Morgan",     "Fred Brown" ,
            "Joyce Barnes", "Evelyn Patterson", "Martha Davis",     "Jose Price",       "Carol Adams",      "Douglas Lee",      "Maria Gray",       "Frank Russell",    "Eric Martin",      "Anna Powell" ,
            "Susan Watson", "Dorothy Bailey",   "Sandra Wright",    "Clarence Gray",    "Timothy Coleman",  "Stephen Bailey",   "Joan Miller",      "Terry Alexander",  "Eugene Carter",    "Lori Long" ,
            "Martha Reed",  "Mark Clark",       "Judy Garcia",      "Anne Stewart",     "Harry Roberts",    "Sharon Cox",       "John Green",       "Arthur Edwards",   "Jane Robinson",    "Johnny Bell"
            };

            public string Name;
            public int Faults;
            public string Time;
            public bool RealPlayer = false;
        }

        public Image BackgroundImage;
        public GameObject ListPanel;
        public GameObject NewListEntry;

        public Player[] Players;

        public Text ObstaclesHitText;
        public Text CoinsCollectedText;
        public Text ShotsMissedText;

        [Header("Popup")]
        public string LevelFailedText;
        public string LevelCompletedText;

        public Text PopupText;
        public GameObject PopupObject;
        public Text PopupHeaderText;
        public GradeTargetBox GradeBox;

        [Header("Result2")]
        public GameObject NextLevelButtonObject;
        public GameObject RestartLevelButtonObject;

        private bool _playerBeatLevel = false; //is false before player havent beat level

        /// <summary>
        /// Order matters: players are generated and the list built before button and popup setup,
        /// because GeneratePlayers may set Timer.PlayerBeatTimeLimit. UpdatePopupTextObjects also
        /// clears the run counters after showing them, so it must come after AddCoins reads
        /// CoinsCollected.
        /// </summary>
        void Start()
        {
            AnalyticManager.AddCoins(Progression.CoinsCollected);
            GeneratePlayers();
            SetPlayerList();
            HandleResultSceneButtonActivation();
            UpdatePopupTextObjects();
            
            
            // Progression is advanced only after the board and record have used the current stage
            // and level. On the last level of a stage, the level resets to 1 and the stage moves
            // on.
            if ( Progression.PlayerCurrentLevel >= Progression.GetLevels(Progression.PlayerCurrentStage) && Timer.PlayerBeatTimeLimit)
            {
                Debug.Log("Progression.PlayerCurrentLevel = 1\nProgression.PlayerCurrentStage++\n\nProgression.PlayerCurrentStage: "+ Progression.PlayerCurrentStage + "\nProgression.PlayerCurrentLevel: "+ Progression.PlayerCurrentLevel+ "\nProgression.GetLevels(Progression.PlayerCurrentStage): "+ Progression.GetLevels(Progression.PlayerCurrentStage));
                //if current level would increment next level to the next stage, reset level to 1
                Progression.PlayerCurrentLevel = 1;

                //next level would go to the next stage, so set next stage now
                Progression.PlayerCurrentStage += 1;
                
            }
            else if (Timer.PlayerBeatTimeLimit)
            {
                Debug.Log("Progression.PlayerCurrentLevel++");
                Progression.PlayerCurrentLevel++; //this is not triggered if not first
            }
            
        }

        void Update()
        {
           
        }

        //generates player which are given to ui
        void GeneratePlayers()
        {
            //just generate players
            //because of the linq ordering, names are given in random order
            Players = new Player[Player.AllNames.Length];
            for (int i = 0; i < Players.Length; i++)
            {
                Players[i] = new Player() { Name = Player.AllNames[i]};
            }

            //ToArray needed for players to be array
            var rnd = new System.Random();
            Players = Players.OrderBy(name => rnd.Next()).ToArray();



            //now that the array is created, replace one of the elements with actual player
            //(find a slot which has a smaller time that player)
            // Timer.CurrentTime; is player time
            int levelTime = Progression.PlayerCurrentStage == Progression.Stages.Master ? 520000 : Progression.GetLevelTime();
            // tempTime grows by 200 to 1199 per row, so row i's threshold is levelTime plus three
            // times the accumulated offset. For example, offsets 1, 501, 1301 give thresholds
            // levelTime+3, +1503, +3903.
            int tempTime = 1;
            bool added = false;

            for (int i = 0; i < Players.Length; i++)
            {
                // The player takes the first row whose threshold their time is under, so faster
                // runs get a better position; "added" stops a second placement.
                if (Timer.CurrentTime < levelTime + tempTime*3 && !added) //dirty fix for issue where times are same so there will be no competition
                {
                    _playerBeatLevel = true;

                    //if player is first, give him time, otherwise give the time seconds/its  difference
                    //(if this is not the first time, dont print total time but just time difference) 
                    Players[i].Name = PlayerPrefs.GetString("Username");
                    Players[i].Faults = Counter.faults;

                    // Row 0 shows an absolute time; other rows show the gap to levelTime.
                    Players[i].Time = i == 0 ? Timer.GetTotalTimeString() : "+" + Timer.GetTimeDifferenceString(Timer.CurrentTime, levelTime, true);
                    Players[i].RealPlayer = true;
                    added = true;
                    // On the Master stage, records are not saved and the beat flag is not set.
                    if(Progression.PlayerCurrentStage != Progression.Stages.Master)
                    {
                        SetPlayerRecordToPrefs(i); //active fields for saving records are index, username, level, date, time, faults
                        Timer.PlayerBeatTimeLimit = true; //this should be in some other place (happens when player gets final check pass)

                    }
                }
                else
                {
                   // Should be at least faults:0 and time:left time to first.
                    
                    Players[i].Faults = UnityEngine.Random.Range(0, i); //if 0 then at least someone has perfect
                    Players[i].Time = i == 0 ? Timer.ConvertToTimeString(levelTime, true) : "+" + Timer.GetTimeDifferenceString(levelTime + tempTime*3, levelTime,true); //ugly fix

                    //Time increments by random amount
                }


                tempTime += UnityEngine.Random.Range(200, 1200);

            }

            //if player didnt have time to beat level, then store it in fake entry 50, which is irrelevant because it is unseen
            //and doing this saves us from doing the non template runtime list
            if (!added)
            {
                Timer.PlayerBeatTimeLimit = false; //this should be in some other place (happens when player fails check)
                Players[49].Name = PlayerPrefs.GetString("Username");
                Players[49].Faults = Counter.faults;
                Players[49].Time = "+" + Timer.GetTimeDifferenceString(Timer.CurrentTime, levelTime, true);
                Players[49].RealPlayer = true;
            }

            

            //you can get a new setting from a level only after you have completed a stage (level count == current level and beat level successfully)
            if(Progression.GetLevels(Progression.PlayerCurrentStage) == Progression.PlayerCurrentLevel  )
            {
                if(Timer.PlayerBeatTimeLimit)
                {              
                    if(CheckNewUnlock())
                    {
                        Debug.Log("Showing gtb");
                        GradeBox.ShowGradeBox();
                    } else
                    {
                        Debug.Log("Not new unlock");
                    }
                }   
            }
        }

        //used by generatePlayers just for cleaner code
        bool CheckNewUnlock()
        {
            // This relies on the Stages enum being ordered so that +1 gives the next stage.
            switch(Progression.PlayerCurrentStage+1)
            {
                case Progression.Stages.Challenger:
                    return PlayerPrefs.GetInt("mediumLevel") != 1;
                case Progression.Stages.Pro:
                    return PlayerPrefs.GetInt("proLevel") != 1;
                case Progression.Stages.ProPlus:
                    return PlayerPrefs.GetInt("proplusLevel") != 1;
                case Progression.Stages.Master:
                    return PlayerPrefs.GetInt("masterLevel") != 1;
                // Unknown next stage counts as a new unlock.
                default:
                    Debug.LogError("Something funny happened");
                    return true;
            }

        }

        //takes care of player records
        void SetPlayerRecordToPrefs(int index)
        {
            //Label- level/stage
            //Date - today
            //Time - time
            //Index - pos

            //would be prudent to check if key exists, and then compare time and only save if time is lower
            if (PlayerPrefs.HasKey("stats_" + Progression.PlayerCurrentStage + Progression.PlayerCurrentLevel))
            {
                string[] d = PlayerPrefs.GetString("stats_" + Progression.PlayerCurrentStage + Progression.PlayerCurrentLevel).Split('_');
                Debug.Log("Old entry found: "+Timer.ConvertStringToTime(d[4]) + " > "+Timer.CurrentTime  );
                // Overwrites only when the stored time is slower than the current one.
                if (Timer.ConvertStringToTime(d[4]) > Timer.CurrentTime)
                {
                    PlayerPrefs.SetString("stats_" + Progression.PlayerCurrentStage + Progression.PlayerCurrentLevel,
                       string.Format("{0}_{1}_{2}_{3}_{4}_{5}", PlayerPrefs.GetString("Username") ,
                        Progression.PlayerCurrentStage + " " + Progression.PlayerCurrentLevel+"/"+Progression.GetLevels(Progression.PlayerCurrentStage),
                        DateTime.Now.ToShortDateString(), index + 1, Timer.ConvertToTimeString(Timer.CurrentTime, true), Counter.faults));
                    Debug.Log("Saving new record: "+ string.Format("{0}_{1}_{2}_{3}_{4}_{5}", PlayerPrefs.GetString("Username"),
                        Progression.PlayerCurrentStage + " " + Progression.PlayerCurrentLevel + "/" + Progression.GetLevels(Progression.PlayerCurrentStage),
                        DateTime.Now.ToShortDateString(), index + 1, Timer.ConvertToTimeString(Timer.CurrentTime, true), Counter.faults));

                }
            }
            else { //no record yet

                PlayerPrefs.SetString("stats_" + Progression.PlayerCurrentStage + Progression.PlayerCurrentLevel,
                    string.Format("{0}_{1}_{2}_{3}_{4}_{5}", PlayerPrefs.GetString("Username"),
                    Progression.PlayerCurrentStage + " " + Progression.PlayerCurrentLevel + "/" + Progression.GetLevels(Progression.PlayerCurrentStage),
                    DateTime.Now.ToShortDateString(), index + 1, Timer.ConvertToTimeString(Timer.CurrentTime, true), Counter.faults));

                Debug.Log("Saving new record: " + string.Format("{0}_{1}_{2}_{3}_{4}_{5}", PlayerPrefs.GetString("Username"),
                        Progression.PlayerCurrentStage + " " + Progression.PlayerCurrentLevel + "/" + Progression.GetLevels(Progression.PlayerCurrentStage),
                        DateTime.Now.ToShortDateString(), index + 1, Timer.ConvertToTimeString(Timer.CurrentTime, true), Counter.faults));

            }
        }
        //button activation for different scenarios
        //could also do it with a boolean in editor in case there would be need for both buttons at once
        void HandleResultSceneButtonActivation()
        {

            //if player didnt beat time limit, hide next level button
            if (!Timer.PlayerBeatTimeLimit)
            {
                NextLevelButtonObject.SetActive(false);
            }
            
        }

        void UpdatePopupTextObjects()
        {
            UpdateTexts();

            // The counters are cleared after display, so UpdateTexts must run first.
            Progression.CoinsCollected = 0;
            Progression.ObstaclesHit = 0;
            Progression.MissedShots = 0;
        }
        //self explanatory
        void UpdateTexts()
        {

            Debug.Log("Updating texts: " + Progression.ObstaclesHit.ToString());
            ObstaclesHitText.text = Progression.ObstaclesHit.ToString();
            CoinsCollectedText.text = Progression.CoinsCollected.ToString();
            ShotsMissedText.text = Progression.MissedShots.ToString();

            PopupText.text = NewLocalization.Instance.GetText(Timer.PlayerBeatTimeLimit ? "first" : "notFirst");
            PopupText.color = Timer.PlayerBeatTimeLimit ? Color.white : Color.red;
            PopupHeaderText.text = NewLocalization.Instance.GetText(Timer.PlayerBeatTimeLimit ? "awesomeShooting" : "notFirstHeader");
          
        }

        void SetPlayerList()
        {
            for (int i = 0; i < Players.Length; i++)
            {
                GameObject listObjectInstance = (GameObject)Instantiate(NewListEntry, Vector3.zero, Quaternion.identity);
				NewListEntry listItem = listObjectInstance.GetComponent<NewListEntry>();

				// A player not placed, kept in the hidden row 49, gets a random displayed position
				// from 80 to 299, so they appear to rank far down.
				int index = (i == 49 && Players[i].RealPlayer && !_playerBeatLevel) ? UnityEngine.Random.Range(80,300) : i + 1;

				listItem.SetValues(index, Players[i].Name, Players[i].Faults, Players[i].Time);
				listObjectInstance.transform.SetParent(ListPanel.transform, false);
            }
        }
            
        public void LoadMainMenu()
        {
            SceneManager.LoadScene("mainMenu");
        }

        

    }
}
