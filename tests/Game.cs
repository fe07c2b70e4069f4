using System.Linq;
using System.Reflection;
using Example;
using Map.ObjectPlacer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Biathlon.Tests
{
    /// <summary>
    /// The engine logs a script's exception and plays on; a test fails on one all the same.
    /// </summary>
    public abstract class GameTest : System.IDisposable
    {
        public void Dispose()
        {
            Assert.Empty(Host.Errors);
        }
    }

    /// <summary>
    /// Starts the game through the example's scene builders, as a fresh process would, and drives it.
    /// </summary>
    public static class Game
    {
        public static void Fresh()
        {
            // The scripts' static state outlives one test; a new process starts with these values.
            typeof(Counter).GetFields().ToList().ForEach(f => f.SetValue(null, f.FieldType == typeof(int) ? (object)0 : 0f));
            Progression.PlayerCurrentStage = Progression.Stages.Rookie;
            Progression.CoinsCollected = 0;
            Timer.CurrentTime = 0;
            Timer.PlayerBeatTimeLimit = false;
            World.nextPosition = World.PositionType.Stand;
            typeof(NewLocalization).GetField("_loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(Progression).GetField("_loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Host.Echo = false;
            Scenes.Start(null);
            Assert.Equal("mainMenu", Host.ActiveScene);
        }

        /// <summary>A fresh game past its tutorial: the next track is the stage's own.</summary>
        public static void Played()
        {
            Fresh();
            PlayerPrefs.SetInt("notFirstLaunch", 1);
        }

        /// <summary>Loads a scene and runs its first frame, where Start is called.</summary>
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Host.Frame();
            Host.Frame();
            Assert.Equal(scene, Host.ActiveScene);
        }

        public static void Tap(string name)
        {
            Program.Run("tap " + name);
        }

        public static T Find<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
        public static void RunUntil(System.Func<bool> condition, float seconds)
        {
            for (float t = 0; t < seconds && !condition(); t += Host.FrameTime)
                Host.Frame();
            Assert.True(condition(), "not reached in " + seconds + " s");
        }

        /// <summary>A track with only edge fill on it, run until the player is spawned.</summary>
        public static World EmptyTrack()
        {
            Load("trackTest");
            ObjectPlacing placer = GameObject.Find("ObjectPlacer").GetComponent<ObjectPlacing>();
            placer.SpawnObjects = placer.SpawnObjects.Where(s => s.SpawnType == ObjectPlacing.BiathlonObjectStack.SpawnTypes.TrackEdgeFill).ToArray();
            RunUntil(() => World.currentWorld.playerSpawned, 10);
            return World.currentWorld;
        }

        /// <summary>A trigger with the tag, as the objects placed on the track are.</summary>
        public static GameObject Trigger(string tag, Vector3 position)
        {
            GameObject item = new GameObject(tag);
            item.tag = tag;
            item.transform.position = position;
            item.AddComponent<BoxCollider>().isTrigger = true;
            return item;
        }

        /// <summary>Loads the track and runs until the player is spawned.</summary>
        public static World Track()
        {
            Load("trackTest");
            World world = World.currentWorld;
            RunUntil(() => world.playerSpawned, 10);
            return world;
        }
    }
}
