/*
 * Tracks the player's progress through the stages in static fields that outlive scenes, and
 * decides which scene comes next. The first instance keeps itself across scene loads. On each
 * load, OnLevelWasLoaded sets World.nextPosition and refreshes the round markers on shooting
 * scenes. On the result scene it decides whether a level was won and which panel to show, then
 * saves stage and level to PlayerPrefs. Static per-stage tables give level, round, track length,
 * time and object counts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Progression : MonoBehaviour
{
    #region public enum Stages { Rookie, Challenger, Pro, ProPlus, Master }

    [SerializeField]
    public Stages CurrentStage;

    /// <summary>
    /// Saved to PlayerPrefs as its int value, so the order of these members is the order used when
    /// keeping the highest stage reached.
    /// </summary>
    public enum Stages
    {
        Rookie,
        Challenger,
        Pro,
        ProPlus,
        Master
    }
    #endregion

    /// <summary>
    /// Markers that each cover two shooting rounds, found by tag whenever a shooting scene loads.
    /// </summary>
    private SpriteRenderer _stage1SpriteRenderer;
    private SpriteRenderer _stage2SpriteRenderer;
    private SpriteRenderer _stage3SpriteRenderer;

    public Sprite DoneSprite;
    public Sprite HalfDoneSprite;

    #region public static int PlayerCurrentLevel = 1;
    public static int PlayerCurrentLevel = 1;
    #endregion
    #region public static int PlayerCurrentShooting = 1;
    /// <summary>
    /// Round within the current level, counting from 1; CompleteShooting raises it and the result
    /// scene sets it back to 1.
    /// </summary>
    public static int PlayerCurrentShooting = 1;
    #endregion
    #region public static Stages PlayerCurrentStage;
    public static Stages PlayerCurrentStage;
    #endregion

    #region public static int CoinsCollected = 0;
    public static int CoinsCollected = 0;
    #endregion
    #region public static int ObstaclesHit = 0;
    public static int ObstaclesHit = 0;
    #endregion
    #region public static int MissedShots = 0;
    public static int MissedShots = 0;
    #endregion
    #region public static int CurrentMedkits = 0;
    public static int CurrentMedkits = 0;
    #endregion

    #region private Color _normalColor;
    private Color _normalColor;
    #endregion
    #region private Color _fadeColor;
    private Color _fadeColor;
    #endregion
    #region private Color _hideColor;
    private Color _hideColor;
    #endregion

    #region private static bool _loaded;
    /// <summary>
    /// Static, so it stays true through scene reloads and marks that a persistent instance already
    /// exists.
    /// </summary>
    private static bool _loaded;
    #endregion

    public int CurrentLevel;

    public int CurrentShooting;



    /// <summary>
    /// Runs on every instance, including a copy in a reloaded scene, so level, round and counters
    /// go back to their start values each time; the stage is left alone, and Start reloads the
    /// saved level afterwards.
    /// </summary>
    void Awake()
    {
        PlayerCurrentLevel = 1;
        PlayerCurrentShooting = 1;
        CoinsCollected = 0;
        ObstaclesHit = 0;
        MissedShots = 0;
        CurrentMedkits = 0;
    }
    // Use this for initialization
    void Start ()
    {
        // A copy that a reloaded scene brings only reads back the saved progress its Awake reset,
        // and stays in its scene.
        if (_loaded == true)
        {
            GetPlayerProgress();
            return;
        }

        // Only the first instance reaches this; Init sets the marker colours and reads saved
        // progress.
        Init();

        // Keeps this instance through scene loads so its OnLevelWasLoaded handles every later
        // scene.
        DontDestroyOnLoad(this);
        _loaded = true;
    }
	
    // Update is called once per frame
	void Update ()
	{
	    // Copies the static progress into public instance fields each frame so it shows on the
	    // component.
	    CurrentLevel = PlayerCurrentLevel;
	    CurrentShooting = PlayerCurrentShooting;
	    CurrentStage = PlayerCurrentStage;

	}

    /// <summary>
    /// Each scene that calls this needs objects tagged Stage1 to Stage3 with a SpriteRenderer;
    /// FindGameObjectWithTag returns null when no object carries the tag, and GetComponent then
    /// throws.
    /// </summary>
    private void GetStageSprites()
    {
        _stage1SpriteRenderer = GameObject.FindGameObjectWithTag("Stage1").GetComponent<SpriteRenderer>();
        _stage2SpriteRenderer = GameObject.FindGameObjectWithTag("Stage2").GetComponent<SpriteRenderer>();
        _stage3SpriteRenderer = GameObject.FindGameObjectWithTag("Stage3").GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// The steps run in a fixed order: the position reset for result and menu scenes, the marker
    /// and position update on shooting scenes, the level decision on the result scene, and last the
    /// save, which sees any level raised here.
    /// </summary>
    void OnLevelWasLoaded(int index)
    {
        string scene = SceneManager.GetActiveScene().name;

        if (scene == "result2" || scene == "mainMenu")
        {
            World.nextPosition = World.PositionType.Prone;
        }
            

        if (scene == "standPositionLevel" || scene == "pronePositionLevel")
        {
            GetStageSprites();

            UpdateShootingProgressionSprites();

            SetNextLevel();
        }

        // Entered only after every round of the level: Rookie has 2 shooting points, so after
        // CompleteShooting runs twice the round is 3 and 2 < 3 holds.
        if (scene == "result2" && GetShootingPoints(PlayerCurrentStage) < PlayerCurrentShooting)
        {
            PlayerCurrentShooting = 1;
            // The round resets either way, but the level rises only when the timer was beaten.
            if(Timer.PlayerBeatTimeLimit)
            {
                Debug.Log("Progression - Timer.PlayerBeatTimeLimit");
                PlayerCurrentLevel++;
            }

            GradeTargetBox box = FindObjectOfType<GradeTargetBox>();

            Debug.Log(string.Format("GetLevels(PlayerCurrentStage): {0}\nPlayerCurrentLevel: {1}\nTimer.PlayerBeatTimeLimit: {2}", GetLevels(PlayerCurrentStage), PlayerCurrentLevel, Timer.PlayerBeatTimeLimit));

            // Same test as NextStageUnlocked: for Rookie with 3 levels, winning level 3 raises it
            // to 4, and 3 < 4 means the stage is cleared.
            if (GetLevels(PlayerCurrentStage) < PlayerCurrentLevel && Timer.PlayerBeatTimeLimit)
            {
                Debug.Log(1);
                // The grade box appears only while the stage's unlock flag in PlayerPrefs is not
                // yet 1; otherwise the normal result panel is shown.
                if (CheckNewUnlock())
                {
                    ShowGradeBox();
                    Debug.Log("CheckNewUnlock: " + CheckNewUnlock());
                }
                else
                {
                    Debug.Log("ShowResultUI");
                    ShowResultUI();
                }
            }
            else
            {
                Debug.Log(2);
                ShowResultUI();    
            }
            
        }

        SetPlayerProgress();

    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key never set, so a stage whose flag was never written
    /// counts as a new unlock; Rookie has no case and takes the default, which logs an error and
    /// returns true.
    /// </summary>
    private bool CheckNewUnlock()
    {
        switch (PlayerCurrentStage)
        {
            default:
                Debug.LogError("Something funny happened");
                return true;
            case Stages.Challenger:
                return PlayerPrefs.GetInt("mediumLevel") != 1;
            case Stages.Pro:
                return PlayerPrefs.GetInt("proLevel") != 1;
            case Stages.ProPlus:
                return PlayerPrefs.GetInt("proplusLevel") != 1;
            case Stages.Master:
                return PlayerPrefs.GetInt("masterLevel") != 1;
        }
    }

    /// <summary>
    /// Logs an error and does nothing when the loaded scene has no GradeTargetBox.
    /// </summary>
    private void ShowGradeBox()
    {
        GradeTargetBox box = FindObjectOfType<GradeTargetBox>();

        if (box == null)
        {
            Debug.LogError("Something funny happened. Could not find GradeTargetBox");
            return;
        }

        box.ShowGradeBox();
    }

    private void ShowResultUI()
    {
        GradeTargetBox box = FindObjectOfType<GradeTargetBox>();

        if (box != null)
            box.ShowResultUi();
        else
            Debug.LogError("Something funny happened. Could not find GradeTargetBox");
    }

    /// <summary>
    /// Reads the static level and timer flag at call time, so its answer depends on whether the
    /// result-scene step has already raised the level.
    /// </summary>
    public static bool NextStageUnlocked()
    {
        Debug.Log(string.Format("NextStageUnlocked = {0}", GetLevels(PlayerCurrentStage) < PlayerCurrentLevel && Timer.PlayerBeatTimeLimit));
        return GetLevels(PlayerCurrentStage) < PlayerCurrentLevel && Timer.PlayerBeatTimeLimit;
    }

    /// <summary>
    /// Uses the round reached before this load; Rookie and Challenger send round 1 to the standing
    /// range and round 2 to results, and any other round leaves World.nextPosition as it was.
    /// </summary>
    private void SetNextLevel()
    {
        switch (PlayerCurrentStage)
        {
                
            case Stages.Rookie:
            case Stages.Challenger:
  
                if (PlayerCurrentShooting == 1)
                {
                    World.nextPosition = World.PositionType.Stand;
                }
                else if (PlayerCurrentShooting == 2)
                {
                    World.nextPosition = World.PositionType.Result;
                }
                break;

            case Stages.Pro:
            case Stages.ProPlus:

                int a;

                // After an odd round the next range is Stand and after an even one Prone, so round 3
                // leads to Stand and round 4 to Prone. Round 6 overrides this with Result.
                if (PlayerCurrentShooting % 2 == 1)
                {
                    a = (int)World.PositionType.Stand;
                }
                else
                {
                    a = (int)World.PositionType.Prone;
                }

                World.nextPosition = (World.PositionType)a;

                if (PlayerCurrentShooting == 6)
                {
                    World.nextPosition = World.PositionType.Result;
                }
                break;

            case Stages.Master:

                // Same alternation as the Pro stages, but results come at round 8.
                int b;

                if (PlayerCurrentShooting%2 == 1)
                {
                    b = (int)World.PositionType.Stand;
                }
                else
                {
                    b = (int)World.PositionType.Prone;
                }

                World.nextPosition = (World.PositionType)b;

                if (PlayerCurrentShooting == 8)
                {
                    World.nextPosition = World.PositionType.Result;
                }
                break;
        }

    }

    /// <summary>
    /// The colours differ only in alpha (opaque, half, transparent) for current, upcoming and
    /// unused round markers; the screen is kept awake for the whole session.
    /// </summary>
    void Init()
    {
        _normalColor = new Color(1f, 1f, 1f, 1f);
        _fadeColor = new Color(1f, 1f, 1f, 0.5f);
        _hideColor = new Color(1f, 1f, 1f, 0f);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GetPlayerProgress();
    }

    /// <summary>
    /// Markers 2 and 3 start faded when the stage has more than 2 or 4 shooting points and hidden
    /// otherwise, then the round marks earlier markers done or half done. For Pro with 4 points,
    /// marker 2 fades and marker 3 hides; at round 3 marker 1 is done and marker 2 fully shown.
    /// </summary>
    private void UpdateShootingProgressionSprites()
    {
        _stage2SpriteRenderer.color = GetShootingPoints(PlayerCurrentStage) > 2 ? _fadeColor : _hideColor;
        _stage3SpriteRenderer.color = GetShootingPoints(PlayerCurrentStage) > 4 ? _fadeColor : _hideColor;

        switch (PlayerCurrentShooting)
        {
            case 2:
                _stage1SpriteRenderer.sprite = HalfDoneSprite;
                break;
            case 3:
                _stage1SpriteRenderer.sprite = DoneSprite;
                _stage2SpriteRenderer.color = _normalColor;
                break;
            case 4:
                _stage1SpriteRenderer.sprite = DoneSprite;
                _stage2SpriteRenderer.color = _normalColor;
                _stage2SpriteRenderer.sprite = HalfDoneSprite;
                break;
            case 5:
                _stage1SpriteRenderer.sprite = DoneSprite;
                _stage2SpriteRenderer.color = _normalColor;
                _stage2SpriteRenderer.sprite = DoneSprite;
                _stage3SpriteRenderer.color = _normalColor;
                break;
            case 6:
                _stage1SpriteRenderer.sprite = DoneSprite;
                _stage2SpriteRenderer.color = _normalColor;
                _stage2SpriteRenderer.sprite = DoneSprite;
                _stage3SpriteRenderer.color = _normalColor;
                _stage3SpriteRenderer.sprite = HalfDoneSprite;
                break;
            case 7:
                _stage1SpriteRenderer.sprite = DoneSprite;
                _stage2SpriteRenderer.color = _normalColor;
                _stage2SpriteRenderer.sprite = DoneSprite;
                _stage3SpriteRenderer.color = _normalColor;
                _stage3SpriteRenderer.sprite = DoneSprite;
                break;
                
        }

        
    }

    /// <summary>
    /// Master and any unlisted value take the default of 6 levels.
    /// </summary>
    public static int GetLevels(Stages stage)
    {
        switch (stage)
        {
            case Stages.Rookie:
                return 3;
            case Stages.Challenger:
                return 3;
            case Stages.Pro:
                return 3;
            case Stages.ProPlus:
                return 4;
            default:
                return 6;
        }
    }

    /// <summary>
    /// Once the round passes the stage's shooting points the player goes to results: for Rookie,
    /// round 2 becomes 3 and 3 &gt; 2 sets Result.
    /// </summary>
    public static void CompleteShooting()
    {
        PlayerCurrentShooting++;

        if (PlayerCurrentShooting > GetShootingPoints(PlayerCurrentStage))
        {
            World.nextPosition = World.PositionType.Result;
        }
    }

    /// <summary>
    /// Rounds per level are 2, 2, 4, 4, and 6 for Master through the default.
    /// </summary>
    public static int GetShootingPoints(Stages stage)
    {
        switch (stage)
        {
            case Stages.Rookie:
                return 2;
            case Stages.Challenger:
                return 2;
            case Stages.Pro:
                return 4;
            case Stages.ProPlus:
                return 4;
            default:
                return 6;
        }
    }

    /// <summary>
    /// Master and any unlisted value take the default of 360.
    /// </summary>
    public static int GetTrackLenght(Stages stage)
    {

        switch (stage)
        {
            default:
                return 360;
            case Stages.Rookie:
                return 110;
            case Stages.Challenger:
                return 210;
            case Stages.Pro:
                return 190;
            case Stages.ProPlus:
                return 250;
        }
    }

    /// <summary>
    /// Each value is read only if its key exists, so with nothing saved the current static values
    /// stay.
    /// </summary>
    public static void GetPlayerProgress()
    {
        if (PlayerPrefs.HasKey("CurrentStage"))
        {
            PlayerCurrentStage = (Stages)PlayerPrefs.GetInt("CurrentStage");
        }

        if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            PlayerCurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        }
    }

    /// <summary>
    /// A missing key reads as 0 (Rookie), and the stage is written only when higher, so replaying
    /// an earlier stage never lowers it: with Pro (2) stored and Challenger (1) current, 2 stays.
    /// The level is overwritten every time.
    /// </summary>
    public static void SetPlayerProgress()
    {
        if (PlayerPrefs.GetInt("CurrentStage") < (int)PlayerCurrentStage)
        {
            PlayerPrefs.SetInt("CurrentStage", (int)PlayerCurrentStage);
        }

        PlayerPrefs.SetInt("CurrentLevel", PlayerCurrentLevel);
    }

    /// <summary>
    /// Keyed on the current stage rather than a parameter; Master returns 0, and only an undefined
    /// enum value reaches the logged default.
    /// </summary>
    public static int GetLevelTime()
    {
        switch (PlayerCurrentStage)
        {
            default:
                Debug.LogError("Unknown stage at GetLevelTime()");
                return 120000;
            case Stages.Rookie:
                return 88000;
            case Stages.Challenger:
                return 112000;
            case Stages.Pro:
                return 224000;
            case Stages.ProPlus:
                return 304000;
            case Stages.Master:
                return 0;
        }
    }

    /// <summary>
    /// Builds a new six-element array on each call, so callers may change it; a value outside the
    /// five stages leaves every entry 0.
    /// </summary>
    public static int[] GetObjectCount(Stages stage)
    {
        int[] countArray = new int[6];
        switch (stage)
        {
            case Stages.Rookie:
                countArray[0] = 7;
                countArray[1] = 10;
                countArray[2] = 15;
                countArray[3] = 25;
                countArray[4] = 1;
                countArray[5] = 1;
                break;
            case Stages.Challenger:
                countArray[0] = 18;
                countArray[1] = 20;
                countArray[2] = 25;
                countArray[3] = 35;
                countArray[4] = 1;
                countArray[5] = 1;
                break;
            case Stages.Pro:
                countArray[0] = 20;
                countArray[1] = 25;
                countArray[2] = 35;
                countArray[3] = 45;
                countArray[4] = 1;
                countArray[5] = 1;
                break;
            case Stages.ProPlus:
                countArray[0] = 30;
                countArray[1] = 35;
                countArray[2] = 45;
                countArray[3] = 55;
                countArray[4] = 1;
                countArray[5] = 1;
                break;
            case Stages.Master:
                countArray[0] = 40;
                countArray[1] = 45;
                countArray[2] = 65;
                countArray[3] = 85;
                countArray[4] = 1;
                countArray[5] = 2;
                break;
        }
        return countArray;
    }

}
