/*
 * Drives one skiing level: it fixes the generation settings, lays out the track and outer-world
 * segments along z, and waits for their generation to finish. It then spawns the player onto the
 * terrain and keeps active only the segments near the player. The static currentWorld is set in
 * Awake before anything else, so that BiathlonNoise can read the settings. The pending count
 * _threadsWaiting, exposed through ThreadsWaiting, gates both the loading bar and the spawn step.
 * Once the player passes worldTotalLength minus safeZone, the level fades out and loads either the
 * result scene or the start animation, depending on nextPosition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class World : MonoBehaviour {

    public enum PositionType
    {
        Stand,
        Prone,
        Result,
    }

    /// <summary>
    /// This is static, so the value survives scene loads and decides in FadeToNextScene whether the
    /// result scene follows.
    /// </summary>
    private static PositionType _nextPosition = PositionType.Stand;
    public static PositionType nextPosition { get { return _nextPosition; } set { _nextPosition = value; } }
    public bool TutorialEnabled { get; set; }

    public static World currentWorld;

    [Header("World Generation Script")]
    public GameObject track;
    public GameObject outerWorld;
    public GameObject flatEnd;
    public GameObject shootingRange;

    [Header("Materials")]
    public Material trackMaterial;
    public Material outerWorldMaterial;

    [Header("Track bounds")]
    public int trackWidth;
    public int trackLength;
    public float EdgeFix;

    [Header("World bounds")]
    public int outerWorldWidth;
    public int worldTotalLength;

    [Header("World Details")]
    public float meshRatio;
    public int forwardDrawDistance;
    public bool trackFollowsOuterWorld;

    [Header("Object Placement")]
    public GameObject objectPlacerObject;

    public float safeZone;
    public int curveDistance;
    public float minCurveDistance;

    public int objectSeed;
    public int curveSeed;

    [Header("Noise Manipulation")]
    public int worldSeed;
    public int trackSeed;
    public float worldScale;
    public float worldMultiplier;
    public float trackScale;
    public float trackMultiplier;

    [Header("Threading")]
    public int threadsMax;
    public int currentThreads;
    public ThreadPriority threadPriority;
    [HideInInspector]
    public Dictionary<float, WorldObjects> worldObjects = new Dictionary<float, WorldObjects>();

    [Header("UI")]
    public GameObject radialProgressBar;
    public GameObject skiProgressBar;

    [Header("Fog")]
    public float fogDensity;

    [Header("Player")]
    public GameObject playerFab;
    public float playerMovementSpeed;
    [HideInInspector]
    public GameObject player;
    [HideInInspector]
    public bool playerSpawned = false;

    [Header("Debug")]
    public bool keepRegeneratingMesh;
    public bool noCollider;
    public bool noObstacleCollider;
    public bool showCurvePoints;
    public bool backToRestart;
    public bool showLevelInfo;
    public bool disableFog;
    public bool HyperSpeed;
    public bool NoHurt;
    public Text textObject;

    private bool _allowThreading = false;

    private int _threadsCurrent;
    public bool AllowThreading
    {
        get
        {
            return _allowThreading;
        }
    }
    public int CurrentThreads
    {
        get
        {
            return _threadsCurrent;
        }
        set
        {
            _threadsCurrent = value;
        }
    }


    private int _threadsWaiting;
    public int ThreadsWaiting
    {
        get
        {
            return _threadsWaiting;
        }
        set
        {
            _threadsWaiting = value;
        }
    }
    private int _totalThreads;

    /// <summary>
    /// Starting at -999 makes the first ActivateNeededObjects call after generation run its loop,
    /// unless the rounded player position happens to be -999.
    /// </summary>
    private int _lastPos = -999;

    private bool _loadingNextLevel = false;

    void Awake()
    {
        Application.targetFrameRate = 30;
        currentWorld = this;

        // Without the "notFirstLaunch" key this is the first run: fixed noise settings, seeds and
        // length give the tutorial the same terrain each time. Init only randomizes seeds that are
        // zero, so these values stay.
        if (!PlayerPrefs.HasKey("notFirstLaunch"))
        {
            worldScale = 150;
            trackScale = 150;
            trackMultiplier = 3;
            worldMultiplier = 3;
            worldTotalLength = 225;

            worldSeed = -432893261;
            trackSeed = -1794116796;
        }
        else
        {
            worldTotalLength = Progression.GetTrackLenght(Progression.PlayerCurrentStage);
        }


        // Init runs after the seeds are chosen above, because it rebuilds the noise offsets from
        // them.
        Init();
    }

    void Start()
    {
        TutorialObjects tutorialObjects = gameObject.GetComponent<TutorialObjects>();
        
        if (!PlayerPrefs.HasKey("notFirstLaunch"))
        {
            Debug.Log("First launch! Enabling tutorial mode");
            TutorialEnabled = true;
            objectPlacerObject.SetActive(false);
            tutorialObjects.Generate();
            WeatherControl.Instance.SetClearWeather();
            WeatherControl.Instance.SetWeather();
            NoHurt = true;
        }
        else
        {
            TutorialEnabled = false;
            tutorialObjects.enabled = false;
            // New weather is generated only on the first round; later rounds reapply the existing
            // weather.
            if (Counter.roundCounter == 0 && WeatherControl.Instance != null)
            {
                WeatherControl.Instance.GenerateNewWather();
                
            }

            if (WeatherControl.Instance != null)
            {
                WeatherControl.Instance.SetWeather();
            }
        }

        InstantiateWorldObjects();

        Timer.PlayerBeatTimeLimit = false;
    }

    void Update()
    {
        // This is the fraction of pending items done: with 10 segments _totalThreads is 20, and
        // with 5 still waiting the bar shows (20 - 5) / 20 = 0.75.
        radialProgressBar.GetComponent<RadialLevelLoading>().UpdateCurrentAmount((1.0f / _totalThreads) * (_totalThreads - _threadsWaiting));

        if (!playerSpawned && _threadsWaiting == 0)
        {
            // If smoothing the edge normals throws, the "trackTest" scene is loaded again instead
            // of the level continuing.
            try { BiathlonMath.FixEdgeNormals(true); }
            catch (Exception e) { Debug.LogError("Failed to calculate smooth normals, RELOADING. Error: " + e.Message); SceneManager.LoadScene("trackTest"); }

            if (PlayerPrefs.HasKey("notFirstLaunch"))
            {
                objectPlacerObject.GetComponent<Map.ObjectPlacer.ObjectPlacing>().Generate();
            }
            else
            {
                WeatherControl.Instance.SetClearWeather();
            }
            // This is set before spawning, so this block runs only once per level.
            playerSpawned = true;
            player.GetComponent<PhysicsMovement>().SpawnPlayer();

            ActivateNeededObjects();
        }


        #region DEBUG STUFF
        if (Input.GetKeyDown(KeyCode.Escape) && backToRestart)
        {
            SceneManager.LoadScene(0);
        }

        RenderSettings.fog = !disableFog;
        RenderSettings.fogDensity = fogDensity;
        #endregion

        // Called every frame; it returns early until generation is done and while the rounded
        // player position stays the same.
        ActivateNeededObjects();

        // Load the next scene if player has reached the end of the level
        NextLevel();

        // This is the fraction of the level covered: at z 112.5 on a level 225 long, the bar reads
        // 0.5.
        skiProgressBar.GetComponent<SkiProgressBar>().UpdateProgressBar((1.0f / worldTotalLength) * player.transform.position.z);
    }

    private void NextLevel()
    {
        // With worldTotalLength 225 and safeZone 15, this triggers once z passes 210;
        // _loadingNextLevel keeps the fade from starting again on later frames.
        if (player.transform.position.z > worldTotalLength - safeZone && !_loadingNextLevel)
        {
            SkiingSound.Instance.FadeOut();
            _loadingNextLevel = true;
            StartCoroutine(FadeToNextScene());
        }
    }

    IEnumerator FadeToNextScene()
    {
        if (!PlayerPrefs.HasKey("notFirstLaunch"))
        {
            // Marking the first run complete here means the next World.Awake takes the normal path
            // and the tutorial is not repeated.
            PlayerPrefs.SetInt("notFirstLaunch", 1);
        }
        float fadeTime = GetComponent<CameraFading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);

        AnalyticManager.CompleteSkiingLevel(Counter.level, Counter.roundCounter);
        int coinsCollected = player.GetComponent<PhysicsMovement>().coinsCollected;
        Counter.UpdateCoins(coinsCollected);

        if (nextPosition == PositionType.Result)
        {
            Progression.SetPlayerProgress();
            Debug.Log("Loading result scene");
            SceneManager.LoadScene("result2");
        }
        else
        {
            SceneManager.LoadScene("startAnimation");
        }
    }

    void Init()
    {
        player = (GameObject)Instantiate(playerFab, new Vector3(0, 500, 0), Quaternion.identity);

        if (curveSeed == 0)
        {
            // A seed of 0 means none was set; Random.Range with int bounds excludes the upper
            // bound, so int.MaxValue never comes out.
            curveSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        }

        if (objectSeed == 0)
        {
            objectSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        }

        if (trackSeed == 0)
        {
            trackSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        }

        if (worldSeed == 0)
        {
            worldSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        }

        // This must follow the seed choices above, since it rebuilds the BiathlonNoise offsets
        // from trackSeed and worldSeed.
        BiathlonNoise.RegenOffsets();
    }

    void InstantiateWorldObjects()
    {
        // trackLength must be positive; with worldTotalLength 225 and trackLength 50, this loop
        // makes segments at 0, 50, 100, 150 and 200.
        for (int i = 0; i < worldTotalLength; i += trackLength)
        {
            WorldObjects thisObject = new WorldObjects
            {
                Track = (GameObject)Instantiate(track, new Vector3(0, 0, i), Quaternion.identity),
                OuterWorld = (GameObject)Instantiate(outerWorld, new Vector3(0, 0, i), Quaternion.identity)
            };

            if (!worldObjects.ContainsKey(i))
            {
                worldObjects.Add(i, thisObject);
            }

            // Each segment adds two pending items, one for the track and one for the outer world.
            _threadsWaiting += 2;
        }

        // The flat end piece starts where the last segment ends.
        Instantiate(flatEnd, new Vector3(0, 0, worldObjects.Count * trackLength), Quaternion.identity);

        // Saved as the loading bar's total; Update measures _threadsWaiting against it.
        _totalThreads = _threadsWaiting;

        // This is set only after every segment exists, so AllowThreading reads true once the
        // dictionary is complete.
        _allowThreading = true;
    }

    void ActivateNeededObjects()
    {
        if (_threadsWaiting != 0) { return; }

        int roundedPos = BiathlonMath.RoundToNearestIncrementalValue(player.transform.position.z, trackLength);

        if (roundedPos == _lastPos) { return; }

        for (int i = 0; i < worldObjects.Count; i++)
        {
            if (worldObjects.ContainsKey(i * trackLength))
            {
                // The segment one trackLength past this World object's own z, rounded by the same
                // helper, is never toggled; with World at z 0 that is the segment starting at
                // trackLength.
                if (i * trackLength - trackLength == BiathlonMath.RoundToNearestIncrementalValue(transform.position.z, trackLength))
                    continue;

                // A segment stays active from two lengths behind the player to forwardDrawDistance
                // ahead. With trackLength 50, forwardDrawDistance 150 and the player at z 130, the
                // segment at 0 (below 30) is hidden and those from 50 to 200 are shown.
                if (i * trackLength < player.transform.position.z - (trackLength * 2) ||
                    i * trackLength > forwardDrawDistance + player.transform.position.z)
                {
                    worldObjects[i * trackLength].Track.SetActive(false);
                    worldObjects[i * trackLength].OuterWorld.SetActive(false);
                    for (int y = 0; y < worldObjects[i * trackLength].ObjectCount; y++)
                    {
                        worldObjects[i * trackLength].Objects[y].SetActive(false);
                    }
                }
                else
                {
                    worldObjects[i * trackLength].Track.SetActive(true);
                    worldObjects[i * trackLength].OuterWorld.SetActive(true);
                    for (int y = 0; y < worldObjects[i * trackLength].ObjectCount; y++)
                    {
                        worldObjects[i * trackLength].Objects[y].SetActive(true);
                    }
                }
            }
            else
            {
                Debug.LogWarning("World.UpdateWorldObjects() - Could not find world position " + i);
            }
        }
        // The position is recorded only after a full pass, so the loop runs again only when the
        // rounded player position changes.
        _lastPos = roundedPos;
    }
}
