/*
 * Builds the example's lesser components by hand and checks them through their public calls and
 * the input commands that Example.Program.Run takes. Most tests start from Game.Played or
 * Game.Fresh, so static counters and saved prefs begin from known values. They then load a scene
 * or a track, add the component under test and step frames with Host. Track gives the movement
 * tests a built track with a full-length ground collider and the player switched off. Runner adds
 * a physics body that carries one movement script. Swipes, clicks and taps go through the same
 * command strings, so the components receive them as screen input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Map.ObjectPlacer;
using UnityEngine;
using UnityEngine.UI;

namespace Biathlon.Tests
{
    /// <summary>The parts that no scene of the example starts, through their own public calls and messages.</summary>
    public class PartTests : GameTest
    {
        /// <summary>
        /// The four numbers are the start and end pixel positions. A change in x is a sideways
        /// swipe and a change in y a vertical one, as the lane and jump tests below use them.
        /// </summary>
        private static void Swipe(float x1, float y1, float x2, float y2)
        {
            Example.Program.Run(string.Format("swipe {0} {1} {2} {3}", x1, y1, x2, y2));
        }

        /// <summary>A built track with only edge fill on it, for the other runners to run on.</summary>
        private static World Track()
        {
            Game.Played();
            World world = Game.EmptyTrack();
            // The spawned player is switched off, so only the runner each test adds moves on the
            // track.
            world.player.SetActive(false);

            // A ground as deep as the hills, so the runners always touch the track.
            GameObject ground = new GameObject("Ground");
            ground.tag = "Track";
            // The box is centred at x 2.5, where the spawns in these tests put a runner, and
            // halfway along the world. Sized to the whole length, it spans z from 0 to
            // worldTotalLength, and its top lies 3 above y 0.
            ground.transform.position = new Vector3(2.5f, 0, world.worldTotalLength / 2f);
            ground.AddComponent<BoxCollider>().size = new Vector3(world.trackWidth, 6, world.worldTotalLength);
            return world;
        }

        /// <summary>
        /// The collider and rigidbody are added before T because Unity runs Awake inside
        /// AddComponent, so a script that looks them up there already finds them. The box is 1
        /// wide, 2 tall and 1 deep.
        /// </summary>
        private static GameObject Runner<T>(Vector3 position) where T : MonoBehaviour
        {
            GameObject runner = new GameObject("Runner");
            runner.transform.position = position;
            runner.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            runner.AddComponent<Rigidbody>();
            runner.AddComponent<T>();
            return runner;
        }

        [Fact]
        public void PracticeShotHitsAndMisses()
        {
            Game.Played();
            Game.Load("pronePositionLevel");
            // The rig stands at x 0 and z -5, the place from which the first shot hits TargetDot1.
            // BulletHitZ and the five dots come from the loaded range scene.
            GameObject practice = new GameObject("Practice");
            practice.transform.position = new Vector3(0, 0, -5);
            practice.AddComponent<AudioSource>();
            raycastShootDemo demo = practice.AddComponent<raycastShootDemo>();
            demo.bulletHole = new GameObject("Hole");
            demo.bullethitz = GameObject.Find("BulletHitZ");
            demo.demoRoot = practice.transform;
            demo.levelNumber1 = practice.AddComponent<SpriteRenderer>();
            demo.Targets = Enumerable.Range(1, 5).Select(i => GameObject.Find("TargetDot" + i)).ToArray();
            demo.GuiHitTexture = new Texture2D();
            // One frame lets the added demo run its Start before any shot.
            Host.Frame();

            // The test raises the shot counter itself before each shootRay.
            Counter.shots++;
            demo.shootRay();
            // A hit raises hitCount and puts GuiHitTexture on the target that was struck.
            Assert.Equal(1, demo.hitCount);
            Assert.Equal(demo.GuiHitTexture, demo.Targets[0].GetComponent<GUITexture>().texture);

            // One unit to the side, the same shot misses: hitCount stays at 1 and the miss is
            // counted as one fault.
            practice.transform.position = new Vector3(1, 0, -5);
            Counter.shots++;
            demo.shootRay();
            Assert.Equal(1, demo.hitCount);
            Assert.Equal(1, Counter.faults);
        }

        [Fact]
        public void PlayerMovementStepsLanesJumpsAndDies()
        {
            World world = Track();
            GameObject runner = Runner<PlayerMovement>(Vector3.zero);
            // Overwrites only the serialized jumpForce from JSON and leaves every other field of
            // the component as it was.
            JsonUtility.FromJsonOverwrite("{\"jumpForce\": 5}", runner.GetComponent<PlayerMovement>());
            // SpawnPlayer puts the runner at x 2.5, 4 up and z 0, whatever position it was created
            // at.
            runner.GetComponent<PlayerMovement>().SpawnPlayer();
            Assert.Equal(new Vector3(2.5f, 4, 0), runner.transform.position);
            Host.Run(1);

            // Three lanes 1.5 apart: a swipe past the outer one does nothing.
            Swipe(1200, 540, 900, 540);
            // From x 2.5, the first left swipe reaches the outer lane at 1.0 and the second is
            // ignored. The two right swipes then go to 2.5 and 4.0.
            Swipe(1200, 540, 900, 540);
            Assert.Equal(1f, runner.transform.position.x, 3);
            Swipe(900, 540, 1200, 540);
            Swipe(900, 540, 1200, 540);
            Assert.Equal(4f, runner.transform.position.x, 3);

            // A vertical swipe from screen y 300 to 700 is a jump, and the body's upward velocity
            // is already there when checked.
            Swipe(960, 300, 960, 700);
            Assert.True(runner.GetComponent<Rigidbody>().velocity.y > 0);

            // The z before the obstacle is kept, to show later that the runner did not run on past
            // it.
            float z = runner.transform.position.z;
            // The trigger stands 2 units ahead at the runner's own lane and height, so it is
            // reached within the two seconds that follow.
            Game.Trigger("Obstacle", runner.transform.position + Vector3.forward * 2);
            Host.Run(2);
            // The enabled world.textObject is the sign of the death this test looks for.
            Assert.True(world.textObject.enabled);
            Host.Run(1);
            // Three seconds after the hit, the runner is still within 3 units of where it stood
            // before the obstacle, so it stopped instead of skiing on.
            Assert.InRange(runner.transform.position.z, z, z + 3);
        }

        [Fact]
        public void MovementDebugFollowsSwipes()
        {
            // No scene is loaded for MovementDebug: the runner starts at the origin, and its Text
            // is added to the same object.
            GameObject runner = Runner<MovementDebug>(Vector3.zero);
            runner.GetComponent<MovementDebug>().text = runner.AddComponent<Text>();
            Host.Frame();

            Swipe(900, 540, 1200, 540);
            Assert.Equal(1.5f, runner.transform.position.x);
            // From 1.5, the three left swipes go to 0, then to -1.5, and the third is ignored at
            // the outer lane.
            Swipe(1200, 540, 900, 540);
            Swipe(1200, 540, 900, 540);
            Swipe(1200, 540, 900, 540);
            Assert.Equal(-1.5f, runner.transform.position.x);
            // The runner has also moved forward past z 1 on its own.
            Assert.True(runner.transform.position.z > 1);

            // A respawn puts the runner back in the middle lane: one lane each way is left.
            runner.GetComponent<MovementDebug>().SpawnPlayer();
            // From the middle lane after the respawn, the first right swipe reaches 1.5 and the
            // second is ignored.
            Swipe(900, 540, 1200, 540);
            Swipe(900, 540, 1200, 540);
            Assert.Equal(1.5f, runner.transform.position.x);
        }

        [Fact]
        public void TutorialMovementSpawnsChangesLanesAndCountsObstacles()
        {
            World world = Track();
            GameObject runner = Runner<TutorialMovement>(Vector3.zero);
            TutorialMovement movement = runner.GetComponent<TutorialMovement>();
            // A speed of 10 and a sideways limit of 2 set the lane steps traced below.
            movement.MovementSpeed = 10;
            movement.SidewayMovementLimit = 2;
            // A frame runs Start first. SpawnPlayer then places the runner at x 2.5 and z 2, two
            // units above the track height that the noise gives for z 2.
            Host.Frame();
            movement.SpawnPlayer();
            Assert.Equal(new Vector3(2.5f, BiathlonNoise.GetTrackHeightValue(2) + 2, 2), runner.transform.position);

            // A left swipe and half a second move the runner from 2.5 to 0.5, a change of 2, the
            // same as the SidewayMovementLimit set above. The right swipe brings it back to 2.5.
            Swipe(1200, 540, 900, 540);
            Host.Run(0.5f);
            Assert.Equal(0.5f, runner.transform.position.x);
            Swipe(900, 540, 1200, 540);
            Host.Run(0.5f);
            Assert.Equal(2.5f, runner.transform.position.x);

            // Two hits within one shake: the camera ends where it began.
            Vector3 camera = Camera.main.transform.localPosition;
            // The two obstacles lie 5 and 6 ahead, 1 apart, so both are hit within the one second
            // run.
            Game.Trigger("Obstacle", runner.transform.position + Vector3.forward * 5);
            Game.Trigger("Obstacle", runner.transform.position + Vector3.forward * 6);
            Host.Run(1);
            Assert.Equal(2, movement.obstaclesHit);
            // The camera's local position is compared exactly, so the second shake has to leave no
            // offset behind.
            Assert.Equal(camera, Camera.main.transform.localPosition);

            // Off the track's collider the runner is no longer grounded.
            Assert.True(movement.grounded);
            // Ten units up clears the ground box, whose top is at 3, and one frame is enough for
            // grounded to read false.
            runner.transform.position += Vector3.up * 10;
            Host.Frame();
            Assert.False(movement.grounded);
        }

        [Fact]
        public void ObjectSpawnerPlacesEveryKindApart()
        {
            World world = Track();
            // Fixed seeds make the layout the same on every run, and the spacing and kind checks
            // below depend on that. RegenOffsets follows the seed change.
            world.objectSeed = world.curveSeed = 5;
            world.trackSeed = world.worldSeed = 1;
            BiathlonNoise.RegenOffsets();
            // Each model is the host's prefab of that name with a MeshFilter added.
            GameObject Model(string name) { GameObject m = Host.Prefab(name); m.AddComponent<MeshFilter>(); return m; }
            // Kind builds one object kind. A collider is generated only when the tag is not empty,
            // so the untagged trees get none. Groups hold one object, up to 100 may exist, and
            // LastSpawnZ starts at -10.
            ObjectSpawner.BiathlonObject Kind(string tag, string model, float chance, ObjectSpawner.BiathlonObject.SpawnType type) => new ObjectSpawner.BiathlonObject
            {
                Tag = tag, spawnType = type, GenerateCollider = tag != "", SpawnChance = chance, MaxInWorld = 100, MinGroupSize = 1, MaxGroupSize = 1,
                Models = new List<GameObject> { Model(model) }, LastSpawnZ = -10
            };
            // The bar obstacle spawns in groups of two or three, unlike every other kind here.
            ObjectSpawner.BiathlonObject group = Kind("Obstacle", "BarModel", 0.5f, ObjectSpawner.BiathlonObject.SpawnType.LanesOnTrack);
            group.SpawnsInGroup = true;
            group.MinGroupSize = 2;
            group.MaxGroupSize = 3;
            ObjectSpawner spawner = new GameObject("ObjectSpawner").AddComponent<ObjectSpawner>();
            // The four kind lists are private fields, so reflection fills them. Fences and bars
            // share the obstacle list.
            foreach (var list in new[] { ("_obstacles", new[] { Kind("Obstacle", "FenceModel", 0.5f, ObjectSpawner.BiathlonObject.SpawnType.LanesOnTrack), group }),
                ("_coins", new[] { Kind("Coin", "CoinModel", 1, ObjectSpawner.BiathlonObject.SpawnType.LanesOnTrack) }),
                ("_decorations", new[] { Kind("", "TreeModel", 1, ObjectSpawner.BiathlonObject.SpawnType.OuterWorldObject) }),
                ("_boosters", new[] { Kind("Booster", "BoosterModel", 1, ObjectSpawner.BiathlonObject.SpawnType.LanesOnTrack) }) })
            {
                typeof(ObjectSpawner).GetField(list.Item1, BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(spawner, list.Item2.ToList());
            }
            // Zones are 10 long and boosters are spaced by 3. Each zone gets one to three objects
            // of each kind.
            spawner.ZoneSize = 10;
            spawner.GlobalBoosterSpacing = 3;
            spawner.MinObstaclesInZone = spawner.MinCoinsInZone = spawner.MinDecorationsInZone = spawner.MinBoostersInZone = 1;
            spawner.MaxObstaclesInZone = spawner.MaxCoinsInZone = spawner.MaxDecorationsInZone = spawner.MaxBoostersInZone = 3;
            spawner.Generate();
            // Only the spawned models are kept, picked by the Model in their names. Each name
            // begins with its model's name, which the checks below match on.
            List<GameObject> placed = world.worldObjects.Values.SelectMany(s => s.Objects).Where(o => o.name.Contains("Model")).ToList();

            Assert.True(spawner.ObstacleCount > 0 && spawner.CoinCount > 0);
            Assert.All(new[] { "FenceModel", "BarModel", "BoosterModel" }, kind => Assert.Contains(placed, o => o.name.StartsWith(kind)));
            Assert.All(placed.Where(o => o.name.StartsWith("FenceModel") || o.name.StartsWith("BarModel")), o => Assert.Equal("Obstacle", o.tag));
            List<float> boosters = placed.Where(o => o.name.StartsWith("BoosterModel")).Select(o => o.transform.position.z).OrderBy(z => z).ToList();
            // Sorted by z, each booster lies more than 3 past the one before, the
            // GlobalBoosterSpacing given above.
            Assert.All(boosters.Zip(boosters.Skip(1)), pair => Assert.True(pair.Second > pair.First + 3));
            // Coins get a generated mesh collider set as a trigger.
            Assert.All(placed.Where(o => o.name.StartsWith("CoinModel")), o => Assert.True(o.GetComponent<MeshCollider>().isTrigger));
        }

        [Fact]
        public void NamePromptSavesAGoodNameAndPhone()
        {
            Game.Fresh();
            GameObject prompt = new GameObject("NamePrompt");
            NamePrompt names = prompt.AddComponent<NamePrompt>();
            names.skin = new GUISkin();
            names.nameInvalidNotifier = new GameObject("NameMessage").AddComponent<TextMesh>();
            names.nameInvalidNotifierPhone = new GameObject("PhoneMessage").AddComponent<TextMesh>();
            names.targetWorldCoordinates = new Vector2(-4, 3);
            // One frame runs the prompt's Start before any input.
            Host.Frame();

            // The name field lies at its box, the top left of the screen.
            Example.Program.Run("click 600 800");
            Example.Program.Run("type Anna");
            Assert.Equal("Anna", names.stringToEdit);

            // A bad phone writes its complaint to the phone notifier. A 4-character number is too
            // short, and a space counts as an illegal character.
            names.SubmitName("A", "+358");
            Assert.Equal("Phone number is too short.", names.nameInvalidNotifierPhone.text);
            names.SubmitName("Anna", "+358 40");
            Assert.Equal("Phone number has illegal characters.", names.nameInvalidNotifierPhone.text);
            // The refused submits saved nothing.
            Assert.False(PlayerPrefs.HasKey("Username"));

            // A good pair saves both prefs and switches the prompt's object off.
            names.SubmitName("Anna", "+358401234567");
            Assert.Equal("Anna", PlayerPrefs.GetString("Username"));
            Assert.Equal("+358401234567", PlayerPrefs.GetString("Phone"));
            Assert.False(prompt.activeSelf);
        }

        [Fact]
        public void ObjectPoolHandsOutInTurnAndFindsByZ()
        {
            Game.Fresh();
            GameObject[] items = Enumerable.Range(0, 3).Select(i => new GameObject("Item" + i)).ToArray();
            items[1].transform.position = new Vector3(0, 0, 12.5f);
            ObjectPool pool = new ObjectPool();
            // The second PopulatePool, with an empty array, leaves the three items in place, as
            // the GetNext order below shows.
            pool.PopulatePool(items);
            pool.PopulatePool(new GameObject[0]);

            // GetNext hands the items out in turn and starts over after the last one.
            Assert.Equal(new[] { items[0], items[1], items[2], items[0] }, Enumerable.Range(0, 4).Select(i => pool.GetNext()));
            // The z lookup needs the exact value: 12.5 finds Item1, and 12.4 finds nothing.
            Assert.Same(items[1], pool.GetSpecificObjectFromZ(12.5f));
            Assert.Null(pool.GetSpecificObjectFromZ(12.4f));
        }

        [Fact]
        public void InventoryHasDefaultsUntilSaved()
        {
            Game.Fresh();
            // Instance is cached in this static field, so clearing it makes the next Instance read
            // PlayerPrefs again.
            FieldInfo cached = typeof(PlayerInventory).GetField("_inventory", BindingFlags.NonPublic | BindingFlags.Static);
            cached.SetValue(null, null);
            // With nothing saved, the defaults are 1 medkit, 0 speed upgrades and a magnet time of
            // 5.
            Assert.Equal(new[] { 1, 0, 5 }, new[] { PlayerInventory.Instance.Medkits, PlayerInventory.Instance.SpeedUpgrade, PlayerInventory.Instance.MagnetTime });

            PlayerPrefs.SetInt("MedKitAmount", 3);
            PlayerPrefs.SetInt("SpeedUpgrade", 2);
            PlayerPrefs.SetInt("MagnetTime", 9);
            // Saving to PlayerPrefs alone leaves the cached instance at its old values until the
            // cache is cleared.
            Assert.Equal(1, PlayerInventory.Instance.Medkits);
            cached.SetValue(null, null);
            Assert.Equal(new[] { 3, 2, 9 }, new[] { PlayerInventory.Instance.Medkits, PlayerInventory.Instance.SpeedUpgrade, PlayerInventory.Instance.MagnetTime });
        }

        /// <summary>The old results screen, as its scene holds it: the info over the list and the buttons.</summary>
        private static void OldResults()
        {
            // The menu sits on a main camera with its info shown, while its buttons and result
            // list start hidden.
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            resultMenu menu = camera.AddComponent<resultMenu>();
            menu.showingInfo = true;
            menu.Info = new GameObject("Info");
            menu.GradeChange = new GameObject("GradeChange");
            menu.Buttons = new GameObject("Buttons");
            menu.ResultList = new GameObject("ResultList");
            menu.Buttons.SetActive(false);
            menu.ResultList.SetActive(false);
            string[] names = { "RetryLevel", "NextLevel", "Main menu", "Ok" };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject button = new GameObject(names[i]);
                // The four buttons stand in a row at y -3 and x -6, -2, 2 and 6. Each has a
                // collider for taps to hit and a bg child with a renderer.
                button.transform.position = new Vector3(-6 + i * 4, -3, 0);
                button.AddComponent<BoxCollider>();
                button.AddComponent<resultButtonController>();
                new GameObject("bg").transform.SetParent(button.transform, false);
                button.transform.Find("bg").gameObject.AddComponent<MeshRenderer>();
            }
        }

        [Fact]
        public void OldResultsButtonsWaitForTheInfo()
        {
            Game.Fresh();
            // The builder is registered before Load, so the result scene is built from OldResults.
            Host.RegisterScene("result", OldResults);
            Counter.level = 4;
            Game.Load("result");

            // While the info shows, NextLevel does nothing, and neither does Ok before a second
            // has passed.
            Game.Tap("NextLevel");
            Assert.Equal(4, Counter.level);
            Game.Tap("Ok");
            Assert.True(resultMenu.instance.showingInfo);
            // After a second, Ok hides the info and the Buttons become active, which
            // GameObject.Find can now find because it returns only active objects.
            Host.Run(1);
            Game.Tap("Ok");
            Assert.False(resultMenu.instance.showingInfo);
            Assert.NotNull(GameObject.Find("Buttons"));

            // NextLevel raises the level from 4 to 5, clears the faults, sets the next range to
            // prone and loads the track.
            Counter.faults = 2;
            Game.Tap("NextLevel");
            Assert.Equal(5, Counter.level);
            Assert.Equal(0, Counter.faults);
            Assert.Equal(World.PositionType.Prone, World.nextPosition);
            Assert.Equal("trackTest", Host.ActiveScene);

            Game.Load("result");
            // showingInfo is cleared by hand, so the buttons respond at once.
            resultMenu.instance.showingInfo = false;
            // RetryLevel keeps level 5 and loads the track again, while Main menu resets the level
            // to 0.
            Game.Tap("RetryLevel");
            Assert.Equal(5, Counter.level);
            Assert.Equal("trackTest", Host.ActiveScene);

            Game.Load("result");
            resultMenu.instance.showingInfo = false;
            Game.Tap("Main menu");
            Assert.Equal(0, Counter.level);
            Assert.Equal("mainMenu", Host.ActiveScene);
        }
    }
}
