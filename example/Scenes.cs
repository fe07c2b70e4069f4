/*
 * Builds each scene's objects in code and registers one builder per scene name with the host, so
 * SceneManager.LoadScene can run the matching builder. Start resets the host, sets the prefs file
 * and registers ten scenes. It then creates the Progression, Localization and WeatherControl
 * objects ahead of any scene, loads mainMenu and runs one frame. Builders share small helpers:
 * Make creates a named, optionally parented and tagged object, Art creates a blank named asset,
 * and Button, Label, UiText, UiImage, Model and Cube create preset pieces. Objects that scripts
 * look up are made before the objects whose activation uses them, and panels meant to start hidden
 * are deactivated after their fields are wired.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Map.ObjectPlacer;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: each scene's objects built in code, as a scene file would hold them (names,
    /// tags, components and their wired fields, blank placeholder art).
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Starts the game as the engine would: the objects that live across scenes, then the menu.
        /// </summary>
        public static void Start(string playerPrefsFile)
        {
            Host.Reset();
            // The prefs file is set before any game component is created below.
            PlayerPrefs.FilePath = playerPrefsFile;

            // Each scene name maps to the builder that creates its objects. The prone and stand
            // range scenes share Range and differ only in its flag.
            Host.RegisterScene("mainMenu", MainMenu);
            Host.RegisterScene("Difficulty", Difficulty);
            Host.RegisterScene("trackTest", TrackTest);
            Host.RegisterScene("startAnimation", StartAnimationScene);
            Host.RegisterScene("pronePositionLevel", () => Range(true));
            Host.RegisterScene("standPositionLevel", () => Range(false));
            Host.RegisterScene("result2", Result);
            Host.RegisterScene("UserResults", UserResults);
            Host.RegisterScene("shop2", Shop);
            Host.RegisterScene("infoScene", Info);

            // Progression's two stage sprites are blank placeholders.
            Progression progression = Make("Progression", Vector3.zero).AddComponent<Progression>();
            progression.DoneSprite = Art<Sprite>("stageDone");
            progression.HalfDoneSprite = Art<Sprite>("stageHalfDone");

            // The engine fills serialized fields before Awake: the object waits inactive meanwhile.
            GameObject localization = Make("Localization", Vector3.zero);
            localization.SetActive(false);
            // Localization.json is read from AppContext.BaseDirectory, next to the executable
            // rather than the working directory. A missing or malformed file makes Start throw
            // before any scene loads. FromJsonOverwrite fills the new component's serialized
            // fields from the JSON.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization.json")),
                localization.AddComponent<NewLocalization>());
            localization.SetActive(true);

            Make("WeatherControl", Vector3.zero).AddComponent<WeatherControl>();

            // The first scene loads here, and one Host.Frame follows before Main starts reading
            // commands.
            SceneManager.LoadScene("mainMenu");
            Host.Frame();
        }

        // ---------------------------------------------------------------- helpers

        public static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = null)
        {
            // SetParent with worldPositionStays false, then setting the world position, means the
            // position is always world space even under a parent. For example, acceptName at (-2,
            // -2.5, 0) under nameChange at (0, -1.5, 0) ends at world (-2, -2.5, 0), not offset by
            // its parent.
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.transform.position = position;
            // The tag is assigned only when given; otherwise the object keeps its default tag.
            if (tag != null)
                go.tag = tag;
            return go;
        }

        /// <summary>A blank placeholder asset.</summary>
        private static T Art<T>(string name) where T : UnityEngine.Object, new()
        {
            // Only the name is set, so the asset is an empty object of type T; T needs a public
            // parameterless constructor.
            return new T { name = name };
        }

        private static GameObject MainCamera()
        {
            // The MainCamera tag makes this Camera.main, which Program's tap command projects
            // through. The camera sits at z -10, in front of scene objects laid out around z 0.
            GameObject camera = Make("Main Camera", new Vector3(0, 0, -10), null, "MainCamera");
            camera.AddComponent<Camera>();
            return camera;
        }

        /// <summary>A 3D button: a box to press, resultButtonController and its "bg" child.</summary>
        private static GameObject Button(string name, Vector3 position, Transform parent = null)
        {
            GameObject button = Make(name, position, parent);
            // The collider, 2.5 wide, 1 high and 0.2 deep, is what a click at the button's screen
            // point can hit.
            button.AddComponent<BoxCollider>().size = new Vector3(2.5f, 1, 0.2f);
            button.AddComponent<resultButtonController>();
            // The bg child gets the button's own world position, since Make places it in world
            // space, and carries only a renderer.
            Make("bg", position, button.transform).AddComponent<MeshRenderer>();
            return button;
        }

        private static TextMesh Label(string name, Vector3 position, Transform parent, string text = "")
        {
            TextMesh label = Make(name, position, parent).AddComponent<TextMesh>();
            label.text = text;
            return label;
        }

        private static Text UiText(string name, Transform parent)
        {
            return Make(name, Vector3.zero, parent).AddComponent<Text>();
        }

        private static Image UiImage(string name, Transform parent)
        {
            return Make(name, Vector3.zero, parent).AddComponent<Image>();
        }

        private static GUISkin Skin()
        {
            GUISkin skin = new GUISkin();
            // Only the text field style is changed; every other style keeps the GUISkin defaults.
            skin.textField.fontSize = 32;
            return skin;
        }

        /// <summary>A cube prefab with the given tag and size.</summary>
        private static GameObject Model(string name, string tag, Vector3 size)
        {
            // The size goes into the scale because the mesh spans a unit cube. Tree at (1, 4, 1)
            // is thus one unit wide and four tall.
            GameObject model = Host.Prefab(name);
            model.tag = tag;
            model.transform.localScale = size;
            // Each model gets its own Cube mesh instance.
            model.AddComponent<MeshFilter>().mesh = Cube();
            model.AddComponent<MeshRenderer>();
            return model;
        }

        private static Mesh Cube()
        {
            Mesh cube = new Mesh();
            // Two opposite corners and no triangles are enough for RecalculateBounds to give a
            // unit box centred on the origin, from -0.5 to 0.5 on every axis, while nothing is
            // drawn.
            cube.vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
            cube.RecalculateBounds();
            return cube;
        }

        // ---------------------------------------------------------------- scenes

        private static void MainMenu()
        {
            GameObject camera = MainCamera();
            // An empty marker object with no components, placed below the menu targets.
            Make("pronePoseTargetPad", new Vector3(0, -3, 0));

            // The five targets sit in a row at y 1 and x -6, -3, 0, 3 and 6. Each is wired with
            // itself as item and with its own tauluNosto clip.
            MenuTarget<menuTargetPlay>("Play", -6, (t, clip) => { t.item = t.gameObject; t.tauluNosto = clip; });
            MenuTarget<menuTargetResults>("Results", -3, (t, clip) => { t.item = t.gameObject; t.tauluNosto = clip; });
            MenuTarget<menuTargetSettings>("Settings", 0, (t, clip) => { t.item = t.gameObject; t.tauluNosto = clip; });
            MenuTarget<menuTargetInfo>("Info", 3, (t, clip) => { t.item = t.gameObject; t.tauluNosto = clip; });
            MenuTarget<menuTargetQuit>("Quit", 6, (t, clip) => { t.item = t.gameObject; t.tauluNosto = clip; });

            // The button that opens the name change panel sits at y -4, below the targets.
            Button("NameActivationArea", new Vector3(0, -4, 0));
            // The panel is built hidden and its object is handed to mainMenuScript on the camera.
            camera.AddComponent<mainMenuScript>().nameChange = NameChange(null);
        }

        private static void MenuTarget<T>(string name, float x, Action<T, AudioClip> wire) where T : MonoBehaviour
        {
            GameObject target = Make(name, new Vector3(x, 1, 0));
            // A 2 by 2 face, 0.2 deep, that clicks can hit.
            target.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
            target.AddComponent<Animator>();
            // The component is added before wire runs, so the lambda can set fields on it; each
            // call makes a fresh AudioClip.
            wire(target.AddComponent<T>(), Art<AudioClip>("tauluNosto"));
        }

        /// <summary>The name change field with its accept and cancel buttons, hidden until asked for.</summary>
        private static GameObject NameChange(Transform parent)
        {
            GameObject nameChange = Make("nameChange", new Vector3(0, -1.5f, 0), parent);
            NameChanger changer = nameChange.AddComponent<NameChanger>();
            changer.skin = Skin();
            // The field lies over screen point (600, 800), where nothing else can be pressed.
            changer.targetWorldCoordinates = new Vector2(-4, 3);
            // The invalid-name label and both buttons are children, so they hide and show with the
            // panel.
            changer.nameInvalidNotifier = Label("nameInvalid", new Vector3(0, -1.8f, 0), nameChange.transform);
            Button("acceptName", new Vector3(-2, -2.5f, 0), nameChange.transform);
            Button("cancel", new Vector3(2, -2.5f, 0), nameChange.transform);
            // Deactivating after wiring hides the whole subtree. GameObject.Find, and so Program's
            // click helpers by name, cannot see these objects until the panel is shown.
            nameChange.SetActive(false);
            return nameChange;
        }

        private static void Difficulty()
        {
            MainCamera();
            // The index into this array is also the index into PlayButtons and LockButtons.
            string[] stages = { "rookie", "medium", "pro", "proplus", "master" };

            GameObject buttons = Make("Difficulty buttons", Vector3.zero);
            DifficultyLock locks = buttons.AddComponent<DifficultyLock>();
            locks.PlayButtons = new GameObject[stages.Length];
            locks.LockButtons = new GameObject[stages.Length];
            for (int i = 0; i < stages.Length; i++)
            {
                // Buttons stack downward 1.5 apart from y 3: rookie at 3, medium at 1.5, pro at 0,
                // proplus at -1.5 and master at -3.
                Vector3 position = new Vector3(0, 3 - i * 1.5f, 0);
                locks.PlayButtons[i] = Button("play " + stages[i], position, buttons.transform);
                // The first stage gets no lock button, so LockButtons[0] stays null. Each lock
                // button shares its play button's position.
                if (i > 0)
                    locks.LockButtons[i] = Button("lock " + stages[i], position, buttons.transform);
            }

            // The popup sits at z -1, between the camera and the buttons at z 0.
            locks.Popup = Make("Popup", new Vector3(0, 0, -1));
            locks.Popup.AddComponent<PopUpScript>();
            locks.PopUpText = Label("PopupText", new Vector3(0, 0, -1), locks.Popup.transform);
            // The popup is hidden after its label is attached, so it starts closed.
            locks.Popup.SetActive(false);

            Button("Main menu", new Vector3(-6, -4, 0));

            GameObject master = Make("MasterButton", new Vector3(6, -4, 0));
            // PlatformDifferences gets the label, the background renderer and the two materials to
            // choose between.
            PlatformDifferences platform = master.AddComponent<PlatformDifferences>();
            platform.MasterText = Label("MasterText", new Vector3(6, -4, 0), master.transform);
            platform.MasterBG = Make("MasterBG", new Vector3(6, -4, 0), master.transform).AddComponent<MeshRenderer>();
            platform.SteelBG = Art<Material>("SteelBG");
            platform.GoldBG = Art<Material>("GoldBG");
        }

        private static void TrackTest()
        {
            MainCamera();

            // The head-up display, shown once the loading ring is full.
            GameObject skiUiObject = Make("SkiUI", Vector3.zero, null, "SkiUI");
            // SkiUI's texts and panels are all children of its object, so hiding that object hides
            // every one of them.
            SkiUI skiUi = skiUiObject.AddComponent<SkiUI>();
            skiUi.CoinsTextObject = UiText("Coins", skiUiObject.transform);
            skiUi.StartCountdownObject = Make("Countdown", Vector3.zero, skiUiObject.transform);
            skiUi.StartCountdownText = UiText("CountdownText", skiUi.StartCountdownObject.transform);
            skiUi.MovementspeedText = UiText("Speed", skiUiObject.transform);
            skiUi.StageText = UiText("Stage", skiUiObject.transform);
            skiUi.LevelText = UiText("Level", skiUiObject.transform);
            skiUi.TimeText = UiText("Time", skiUiObject.transform);
            skiUi.MedkitText = UiText("Medkits", skiUiObject.transform);
            skiUi.MagnetUI = Make("Magnet", Vector3.zero, skiUiObject.transform);
            skiUi.MagnetAmountText = UiText("MagnetTime", skiUi.MagnetUI.transform);
            skiUi.SpeedRecoveryObject = Make("SpeedRecovery", Vector3.zero, skiUiObject.transform);
            skiUi.SpeedRecoveryText = UiText("SpeedRecoveryTime", skiUi.SpeedRecoveryObject.transform);
            skiUi.MenuObject = Make("Menu", Vector3.zero, skiUiObject.transform);
            // The menu panel and then the whole head-up display start hidden.
            skiUi.MenuObject.SetActive(false);
            skiUiObject.SetActive(false);

            GameObject menuButton = Make("MenuButton", Vector3.zero);
            menuButton.SetActive(false);

            GameObject ring = Make("LoadingRing", Vector3.zero);
            // The loading ring holds references to the hidden SkiUI and menu button, and World
            // holds the ring itself.
            RadialLevelLoading loading = ring.AddComponent<RadialLevelLoading>();
            loading.loadingBar = UiImage("LoadingBar", ring.transform);
            loading.SkiUI = skiUiObject;
            loading.MenuButton = menuButton;

            GameObject progressObject = Make("SkiProgressBar", Vector3.zero);
            SkiProgressBar progressBar = progressObject.AddComponent<SkiProgressBar>();
            // The three bars get 3, 5 and 7 segments. ProgressBar returns each one hidden.
            progressBar.ProgressBar2 = ProgressBar("ProgressBar2", 3, progressObject.transform);
            progressBar.ProgressBar4 = ProgressBar("ProgressBar4", 5, progressObject.transform);
            progressBar.ProgressBar6 = ProgressBar("ProgressBar6", 7, progressObject.transform);
            // A grey tint and green are the two colours the bar component is given.
            progressBar.InCompletedColor = new Color(0.5f, 0.5f, 0.5f);
            progressBar.CompletedColor = Color.green;

            // The hurt indicator is tagged so it can be found by tag, and its image is a child.
            Flashing hurt = Make("HurtIndicator", Vector3.zero, null, "HurtIndicator").AddComponent<Flashing>();
            hurt.FlashSpeed = 10;
            hurt.ScreenImage = UiImage("HurtImage", hurt.transform);

            SkiingSound skiing = Make("SkiingSound", Vector3.zero).AddComponent<SkiingSound>();
            // The audio source is added to the same object as SkiingSound.
            skiing.PlayerSKiingSource = skiing.gameObject.AddComponent<AudioSource>();
            skiing.PlayerSkiingSound = Art<AudioClip>("skiing");
            skiing.FadeSpeed = 1;

            AudioHandler audio = Make("AudioHandler", Vector3.zero).AddComponent<AudioHandler>();
            audio.ObstacleHitClip = Art<AudioClip>("obstacleHit");
            audio.StartClip = Art<AudioClip>("start");
            audio.BeepClip = Art<AudioClip>("beep");

            GameObject medkit = Make("MedkitAnimation", Vector3.zero);
            medkit.AddComponent<Animator>();
            medkit.AddComponent<MedkitAnimation>();
            GameObject coin = Make("CoinAnimation", Vector3.zero);
            coin.AddComponent<Animator>();
            coin.AddComponent<CoinAnimation>();

            // Empty tagged objects that exist only to be found by their tags.
            Make("Rain", Vector3.zero, null, "Rain");
            Make("Snow", Vector3.zero, null, "Snow");

            GameObject placerObject = Make("ObjectPlacer", Vector3.zero);
            ObjectPlacing placer = placerObject.AddComponent<ObjectPlacing>();
            // The placer gets the object stacks, and World receives the placer's object further
            // down.
            placer.SpawnObjects = ObjectStacks();
            placer.MinDecorations = 5;
            placer.MaxDecorations = 10;
            placer.GlobalObstacleSpacing = 8;
            placer.GlobalDecorationSpacing = 3;

            // World last: its Awake makes the player, whose scripts look for the objects above.
            GameObject worldObject = Make("World", Vector3.zero);
            // World stays inactive while its components are added and every field below is set,
            // and is activated only at the end.
            worldObject.SetActive(false);
            World world = worldObject.AddComponent<World>();
            worldObject.AddComponent<CameraFading>().fadeOutTexture = Art<Texture2D>("fade");
            TutorialObjects tutorial = worldObject.AddComponent<TutorialObjects>();
            tutorial.Objects = TutorialLayout();

            // Both segment prefabs carry a SegmentGenerator, told apart by IsTrack.
            world.track = Segment("Track", true);
            world.outerWorld = Segment("OuterWorld", false);
            world.flatEnd = Host.Prefab("FlatEnd");
            // The FlatEnd component is added to the prefab object, not to an instance.
            world.flatEnd.AddComponent<FlatEnd>();
            world.trackMaterial = Art<Material>("track");
            world.outerWorldMaterial = Art<Material>("snow");
            world.trackWidth = 5;
            world.trackLength = 50;
            world.EdgeFix = 0.5f;
            world.outerWorldWidth = 20;
            world.meshRatio = 1;
            world.forwardDrawDistance = 100;
            world.objectPlacerObject = placerObject;
            world.safeZone = 10;
            world.curveDistance = 10;
            world.minCurveDistance = 5;
            world.worldScale = 150;
            world.worldMultiplier = 3;
            world.trackScale = 150;
            world.trackMultiplier = 3;
            world.threadsMax = 2;
            world.threadPriority = System.Threading.ThreadPriority.Normal;
            world.radialProgressBar = ring;
            world.skiProgressBar = progressObject;
            world.fogDensity = 0.01f;
            // The player prefab is built here and stored on World rather than placed in the scene.
            world.playerFab = Player();
            world.textObject = UiText("DebugText", worldObject.transform);
            // Activation comes after every World field, the tutorial layout and the fade texture
            // are set.
            worldObject.SetActive(true);

            // This object is created after World is activated.
            Make("SeasonSceneSelector", Vector3.zero).AddComponent<SeasonSceneSelector>();
        }

        private static GameObject ProgressBar(string name, int bars, Transform parent)
        {
            GameObject bar = Make(name, Vector3.zero, parent);
            SkiProgressbarComponent component = bar.AddComponent<SkiProgressbarComponent>();
            // Both arrays get one image per segment. For 3 bars that is Bar0 to Bar2 and Circle0
            // to Circle2, all children of the bar.
            component.ProgressbarImages = new Image[bars];
            component.CircleImages = new Image[bars];
            for (int i = 0; i < bars; i++)
            {
                component.ProgressbarImages[i] = UiImage("Bar" + i, bar.transform);
                component.CircleImages[i] = UiImage("Circle" + i, bar.transform);
            }
            // Each bar starts hidden.
            bar.SetActive(false);
            return bar;
        }

        private static GameObject Segment(string name, bool isTrack)
        {
            GameObject segment = Host.Prefab(name);
            segment.AddComponent<SegmentGenerator>().IsTrack = isTrack;
            return segment;
        }

        private static GameObject Player()
        {
            GameObject player = Host.Prefab("Player");
            player.tag = "Player";
            // The tag and a 1 by 2 by 1 collider are set on the prefab, so every instance made
            // from it carries them.
            player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            PlayerStats stats = player.AddComponent<PlayerStats>();
            PhysicsMovement movement = player.AddComponent<PhysicsMovement>();
            movement._playerAnimator = player.AddComponent<Animator>();
            // The curve runs through 0.15 at time 0, 0 at 0.4 and -0.15 at 0.8.
            movement.jumpCurve = new AnimationCurve(new Keyframe(0, 0.15f), new Keyframe(0.4f, 0), new Keyframe(0.8f, -0.15f));
            // The overwrite touches only the two fields named in the JSON and leaves the rest of
            // the component as it is.
            JsonUtility.FromJsonOverwrite("{\"minSwipeDistX\": 50, \"minSwipeDistY\": 50}", movement);
            player.AddComponent<BoosterHandler>();
            player.AddComponent<SpeedRecovery>();
            return player;
        }

        /// <summary>What the object placer may place: obstacles, coins, the magnet, decoration, edge fill.</summary>
        private static ObjectPlacing.BiathlonObjectStack[] ObjectStacks()
        {
            // Every stage value of the enum. All stacks but the edge fill list every stage, and
            // the edge fill gets an empty stage array.
            Progression.Stages[] all = (Progression.Stages[])Enum.GetValues(typeof(Progression.Stages));
            return new[]
            {
                new ObjectPlacing.BiathlonObjectStack
                {
                    // Five stacks: fences on the track, coins in groups of 3 to 5 on the safe
                    // track, the magnet in the middle of the track, trees and rocks in the outer
                    // world, and flags filling the track edge. Only the first three generate
                    // colliders.
                    ObjectType = ObjectPlacing.BiathlonObjectStack.ObjectTypes.Obstacle,
                    SpawnType = ObjectPlacing.BiathlonObjectStack.SpawnTypes.Track,
                    Tag = "Obstacle", SpawnStages = all, CanJumpOver = true, GenerateCollider = true,
                    Models = new[] { Model("Fence", "Untagged", new Vector3(1, 1, 0.5f)) },
                    PositionFix = new Vector3(0, 0.5f, 0)
                },
                new ObjectPlacing.BiathlonObjectStack
                {
                    ObjectType = ObjectPlacing.BiathlonObjectStack.ObjectTypes.Coin,
                    SpawnType = ObjectPlacing.BiathlonObjectStack.SpawnTypes.SafeTrack,
                    Tag = "Coin", SpawnStages = all, GenerateCollider = true, SpawnsInGroup = true,
                    MinSpawnStack = 3, MaxSpawnStack = 5,
                    Models = new[] { Model("Coin", "Untagged", new Vector3(0.5f, 0.5f, 0.5f)) },
                    PositionFix = new Vector3(0, 0.5f, 0)
                },
                new ObjectPlacing.BiathlonObjectStack
                {
                    ObjectType = ObjectPlacing.BiathlonObjectStack.ObjectTypes.Booster,
                    SpawnType = ObjectPlacing.BiathlonObjectStack.SpawnTypes.MiddleTrack,
                    Tag = "CoinMagnet", SpawnStages = all, GenerateCollider = true,
                    Models = new[] { Model("Magnet", "Untagged", new Vector3(0.5f, 0.5f, 0.5f)) },
                    PositionFix = new Vector3(0, 0.5f, 0)
                },
                new ObjectPlacing.BiathlonObjectStack
                {
                    ObjectType = ObjectPlacing.BiathlonObjectStack.ObjectTypes.Decoration,
                    SpawnType = ObjectPlacing.BiathlonObjectStack.SpawnTypes.OuterWorld,
                    SpawnStages = all,
                    Models = new[] { Model("Tree", "Untagged", new Vector3(1, 4, 1)), Model("Rock", "Untagged", Vector3.one) },
                    PositionFix = new Vector3(0, 2, 0)
                },
                new ObjectPlacing.BiathlonObjectStack
                {
                    ObjectType = ObjectPlacing.BiathlonObjectStack.ObjectTypes.Decoration,
                    SpawnType = ObjectPlacing.BiathlonObjectStack.SpawnTypes.TrackEdgeFill,
                    FillEdgeSpace = 5, SpawnStages = new Progression.Stages[0],
                    Models = new[] { Model("Flag", "Untagged", new Vector3(0.2f, 1, 0.2f)) }
                }
            };
        }

        /// <summary>The first launch's track: coins, a fence to jump and a bar to duck under.</summary>
        private static TutorialObjects.TutorialObject[] TutorialLayout()
        {
            // A single coin model serves all three coin entries. The fence and bar share the size
            // 5 by 1 by 0.5, and all three get trigger colliders.
            GameObject coin = Model("TutorialCoin", "Coin", new Vector3(0.5f, 0.5f, 0.5f));
            coin.AddComponent<BoxCollider>().isTrigger = true;
            GameObject fence = Model("TutorialFence", "Obstacle", new Vector3(5, 1, 0.5f));
            fence.AddComponent<BoxCollider>().isTrigger = true;
            GameObject bar = Model("TutorialBar", "Obstacle", new Vector3(5, 1, 0.5f));
            bar.AddComponent<BoxCollider>().isTrigger = true;
            return new[]
            {
                new TutorialObjects.TutorialObject { Model = coin, Position = new Vector3(0.5f, 0.5f, 40) },
                new TutorialObjects.TutorialObject { Model = coin, Position = new Vector3(0.5f, 0.5f, 42) },
                new TutorialObjects.TutorialObject { Model = coin, Position = new Vector3(0.5f, 0.5f, 44) },
                new TutorialObjects.TutorialObject { Model = fence, Position = new Vector3(2.5f, 0.5f, 110) },
                new TutorialObjects.TutorialObject { Model = bar, Position = new Vector3(2.5f, 2.2f, 160) }
            };
        }

        private static void StartAnimationScene()
        {
            MainCamera();
            Make("StartAnimation", Vector3.zero).AddComponent<StartAnimation>();
        }

        /// <summary>A shooting range: five targets in a row, the aim the shooter casts from, and the labels.</summary>
        private static void Range(bool prone)
        {
            GameObject camera = MainCamera();
            // The prone flag picks the level script on the camera, the aim's music and the shooter
            // component below.
            if (prone)
                camera.AddComponent<pronePositionLevel>();
            else
                camera.AddComponent<standPositionLevel>();

            for (int i = 1; i <= 5; i++)
            {
                // Targets Target1 to Target5 sit 2 apart at x 0, 2, 4, 6 and 8, at z 10, all
                // tagged target1.
                GameObject target = Make("Target" + i, new Vector3((i - 1) * 2, 0, 10), null, "target1");
                target.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
                target.AddComponent<Animator>();
            }
            // The back collider is centred on the row at x 4 and placed behind it at z 12. It
            // spans 40 by 20, so a shot past the targets still hits a collider.
            Make("BackCollider", new Vector3(4, 0, 12)).AddComponent<BoxCollider>().size = new Vector3(40, 20, 0.2f);

            // The aim sits at z -5, facing the targets from in front.
            GameObject aim = Make("Aim", new Vector3(0, 0, -5));
            aim.AddComponent<targetScript>();
            aim.AddComponent<AudioSource>().clip = Art<AudioClip>(prone ? "proneMusic" : "standMusic");

            // One dot object per target, TargetDot1 to TargetDot5, each with a GUITexture, passed
            // as the shooter's Targets.
            GameObject[] dots = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                dots[i] = Make("TargetDot" + (i + 1), Vector3.zero);
                dots[i].AddComponent<GUITexture>();
            }
            Sprite[] numbers = new Sprite[9];
            // Nine sprites, where index i is named round(i + 1): round1 to round9.
            for (int i = 0; i < numbers.Length; i++)
                numbers[i] = Art<Sprite>("round" + (i + 1));
            SpriteRenderer levelNumber = Make("LevelNumber", new Vector3(-6, 4, 0)).AddComponent<SpriteRenderer>();
            GameObject bulletHole = Host.Prefab("BulletHole");
            // The empty object BulletHitZ sits at z 9.8, just in front of the targets at z 10.
            GameObject bulletPlane = Make("BulletHitZ", new Vector3(0, 0, 9.8f));
            Transform floatingText = Host.Prefab("FloatingText").transform;
            // The TextMesh and MeshRenderer are added to the floating text prefab's own object.
            floatingText.gameObject.AddComponent<TextMesh>();
            floatingText.gameObject.AddComponent<MeshRenderer>();

            if (prone)
            {
                // The prone shooter takes the same assets as the stand shooter, but its level
                // number renderer goes into levelNumber1 and it gets no GUI skin.
                raycastShootLvl1 shooter = aim.AddComponent<raycastShootLvl1>();
                shooter.hitClip = Art<AudioClip>("hit");
                shooter.missClip = Art<AudioClip>("miss");
                shooter.osuuAani = Art<AudioClip>("osuu");
                shooter.ohiAani = Art<AudioClip>("ohi");
                shooter.levelNumber1 = levelNumber;
                shooter.levelNumber = numbers;
                shooter.GuiHitTexture = Art<Texture2D>("hitDot");
                shooter.GuiMissTexture = Art<Texture2D>("missDot");
                shooter.Targets = dots;
                shooter.bulletHole = bulletHole;
                shooter.bullethitz = bulletPlane;
                shooter.FloatingTextPrefab = floatingText;
            }
            else
            {
                // The stand shooter uses levelNumber2 and is also given the skin as gameStyle.
                raycastShoot shooter = aim.AddComponent<raycastShoot>();
                shooter.hitClip = Art<AudioClip>("hit");
                shooter.missClip = Art<AudioClip>("miss");
                shooter.osuuAani = Art<AudioClip>("osuu");
                shooter.ohiAani = Art<AudioClip>("ohi");
                shooter.levelNumber2 = levelNumber;
                shooter.levelNumber = numbers;
                shooter.GuiHitTexture = Art<Texture2D>("hitDot");
                shooter.GuiMissTexture = Art<Texture2D>("missDot");
                shooter.Targets = dots;
                shooter.gameStyle = Skin();
                shooter.bulletHole = bulletHole;
                shooter.bullethitz = bulletPlane;
                shooter.FloatingTextPrefab = floatingText;
            }

            GameObject progressObject = Make("LevelProgress", new Vector3(0, 4, 0));
            LevelProgress progress = progressObject.AddComponent<LevelProgress>();
            // Four renderers, Progress1 to Progress4, all children of LevelProgress, with the
            // halfDone and done sprites to assign.
            progress.stage1 = Make("Progress1", Vector3.zero, progressObject.transform).AddComponent<SpriteRenderer>();
            progress.stage2 = Make("Progress2", Vector3.zero, progressObject.transform).AddComponent<SpriteRenderer>();
            progress.stage3 = Make("Progress3", Vector3.zero, progressObject.transform).AddComponent<SpriteRenderer>();
            progress.stage4 = Make("Progress4", Vector3.zero, progressObject.transform).AddComponent<SpriteRenderer>();
            progress.halfDone = Art<Sprite>("halfDone");
            progress.done = Art<Sprite>("done");

            for (int i = 1; i <= 3; i++)
                Make("Stage" + i, new Vector3(4 + i, 4, 0), null, "Stage" + i).AddComponent<SpriteRenderer>();

            // The extra bullets and the counter labels sit in the lower corners, each with its
            // script on the label's own object.
            Label("ExtraBullets", new Vector3(6, -4, 0), null).gameObject.AddComponent<ShootingExtraBullet>();
            Label("Faults", new Vector3(-6, -4, 0), null).gameObject.AddComponent<ShootingFaultCounter>();
        }

        private static void Result()
        {
            MainCamera();

            GameObject boxObject = Make("GradeTargetBox", Vector3.zero);
            GradeTargetBox box = boxObject.AddComponent<GradeTargetBox>();
            box.GradeBox = Make("GradeBox", Vector3.zero, boxObject.transform);
            // The grade box starts hidden, while the results object beside it stays active.
            box.GradeBox.SetActive(false);
            box.ResultUi = Make("Results", Vector3.zero, boxObject.transform);

            // The list entry is a prefab holding its texts and background as children, and
            // ResultUI receives it as NewListEntry.
            GameObject entry = Host.Prefab("ListEntry");
            NewListEntry listEntry = entry.AddComponent<NewListEntry>();
            listEntry.PositionText = UiText("Position", entry.transform);
            listEntry.NameText = UiText("Name", entry.transform);
            listEntry.FaultsText = UiText("Faults", entry.transform);
            listEntry.TimeText = UiText("Time", entry.transform);
            listEntry.Background = UiImage("Background", entry.transform);
            listEntry.PlayerColor = Color.yellow;

            // ResultUI is a child of Results, so it shows and hides with that object.
            GameObject uiObject = Make("ResultUI", Vector3.zero, box.ResultUi.transform);
            ResultUI ui = uiObject.AddComponent<ResultUI>();
            ui.BackgroundImage = UiImage("Background", uiObject.transform);
            ui.ListPanel = Make("ListPanel", Vector3.zero, uiObject.transform);
            ui.NewListEntry = entry;
            ui.ObstaclesHitText = UiText("ObstaclesHit", uiObject.transform);
            ui.CoinsCollectedText = UiText("CoinsCollected", uiObject.transform);
            ui.ShotsMissedText = UiText("ShotsMissed", uiObject.transform);
            ui.PopupObject = Make("Popup", Vector3.zero, uiObject.transform);
            ui.PopupText = UiText("PopupText", ui.PopupObject.transform);
            ui.PopupHeaderText = UiText("PopupHeader", ui.PopupObject.transform);
            ui.GradeBox = box;
            ui.NextLevelButtonObject = Make("NextLevelButton", Vector3.zero, uiObject.transform);
            ui.RestartLevelButtonObject = Make("RestartLevelButton", Vector3.zero, uiObject.transform);

            // ButtonHandler shares the popup and the next-level button objects that ResultUI
            // holds.
            ButtonHandler buttons = uiObject.AddComponent<ButtonHandler>();
            buttons.PopupObject = ui.PopupObject;
            buttons.NextLevelButtonObject = ui.NextLevelButtonObject;
        }
    
        private static void UserResults()
        {
            GameObject camera = MainCamera();
            Make("SimpleInput", Vector3.zero).AddComponent<SimpleInput>();

            // The entry prefab gets a cube mesh, a renderer and six TextMesh children for one row.
            GameObject entry = Host.Prefab("ResultEntry");
            entry.AddComponent<MeshFilter>().mesh = Cube();
            entry.AddComponent<MeshRenderer>();
            UserResultListEntry row = entry.AddComponent<UserResultListEntry>();
            row.NameText = Label("Name", Vector3.zero, entry.transform);
            row.LevelText = Label("Level", Vector3.zero, entry.transform);
            row.DateText = Label("Date", Vector3.zero, entry.transform);
            row.RankText = Label("Rank", Vector3.zero, entry.transform);
            row.TimeText = Label("Time", Vector3.zero, entry.transform);
            row.FaultsText = Label("Faults", Vector3.zero, entry.transform);

            GameObject list = Make("Results", Vector3.zero);
            GameObject content = Make("ResultListContent", Vector3.zero, list.transform);
            content.AddComponent<BoxCollider>();
            // The scroll view and the list menu share the content object with its collider; minY
            // is set to 0.
            content.AddComponent<ScrollableView>().minY = 0;
            content.AddComponent<NewUserResultMenu>().ListEntry = entry;

            GameObject statistics = Make("Statistics", Vector3.zero);
            // UserResultMenu on the camera switches between the result list and the statistics
            // panel, which starts hidden.
            UserResultMenu menu = camera.AddComponent<UserResultMenu>();
            menu.ResultList = list;
            menu.Statistics = statistics;
            menu.StatisticsText = Label("StatisticsText", Vector3.zero, statistics.transform);
            statistics.SetActive(false);

            // Three buttons, each found by name when pressed: the list tab, the statistics tab and
            // the way back to the menu.
            Button("Result list", new Vector3(-6, 4, 0));
            Button("Shot statistics", new Vector3(6, 4, 0));
            Button("Main menu", new Vector3(-6, -4, 0));
        }

        private static void Shop()
        {
            GameObject camera = MainCamera();
            // SettingsMenu on the camera gets the coins popup, hidden at start, and its own hidden
            // name change panel.
            SettingsMenu settings = camera.AddComponent<SettingsMenu>();
            settings.Popup = Make("NotEnoughCoins", new Vector3(0, 0, -1));
            settings.Popup.AddComponent<PopUpScript>();
            settings.Popup.SetActive(false);
            settings.NameChange = NameChange(null);

            GameObject shop = Make("Shop", Vector3.zero);
            string[] items = { "Bullets1", "Bullets2", "Bullets3", "Machinegun", "Shotgun", "BX5Kuva" };
            for (int i = 0; i < items.Length; i++)
                Button(items[i], new Vector3(-6 + (i % 3) * 3, 3 - (i / 3) * 1.5f, 0), shop.transform);
            Button("English", new Vector3(4, 3, 0), shop.transform);
            Button("Suomi", new Vector3(7, 3, 0), shop.transform);
            // The language and name buttons sit under Shop, so they hide with it when another tab
            // is active.
            Button("change name", new Vector3(5.5f, 1.5f, 0), shop.transform);
            Label("ExtraBullets", new Vector3(4, 0, 0), shop.transform).gameObject.AddComponent<ShootingExtraBullet>();
            Button("Main menu", new Vector3(-6, -4, 0));

            ObjectLocalizationUiO localization = Make("Labels", Vector3.zero).AddComponent<ObjectLocalizationUiO>();
            var labels = new List<ObjectLocalizationUiO.UiElement>();
            // Four TextMesh labels named id plus "Label", then one UI Text for START, are
            // collected into the localization list in that order.
            foreach (string id in new[] { "shop", "changeName", "language", "bullets" })
                labels.Add(new ObjectLocalizationUiO.UiElement { id = id, text = Label(id + "Label", Vector3.zero, localization.transform).gameObject });
            labels.Add(new ObjectLocalizationUiO.UiElement { id = "START", text = UiText("StartLabel", localization.transform).gameObject });
            localization.UiElements = labels.ToArray();

            GameObject coins = Make("Coins", Vector3.zero);
            GameObject hacks = Make("Hacks", Vector3.zero);
            // The Hacks panel gets its own money and debug texts as children.
            Hacks developer = hacks.AddComponent<Hacks>();
            developer.MoneyInventory = UiText("MoneyInventory", hacks.transform);
            developer.DebugText = UiText("DebugText", hacks.transform);

            GameObject tabs = Make("TabView", Vector3.zero);
            TabView tabView = tabs.AddComponent<TabView>();
            tabView.TabViewItems = new List<TabView.TabViewItem>();
            // One window image and one tab image per panel, in the order shop, coins, hacks.
            // ContentPanels uses the same order, so indexes match.
            foreach (GameObject panel in new[] { shop, coins, hacks })
                tabView.TabViewItems.Add(new TabView.TabViewItem { TabWindow = UiImage(panel.name + "Window", tabs.transform), TabTab = UiImage(panel.name + "Tab", tabs.transform) });
            tabs.AddComponent<TabViewControl>().ContentPanels = new[] { shop, coins, hacks };
            // Only the shop panel starts visible.
            coins.SetActive(false);
            hacks.SetActive(false);

            // The IAPManager object is created last in the shop scene.
            Make("IAPManager", Vector3.zero).AddComponent<IAPManager>();
        }

        private static void Info()
        {
            MainCamera();
            // The info scene is just a camera, one fixed text and the button back to the menu.
            Label("InfoText", new Vector3(0, 2, 0), null, "Ski the track, shoot the targets, beat the time.");
            Button("Main menu", new Vector3(-6, -4, 0));
        }
    }
}

