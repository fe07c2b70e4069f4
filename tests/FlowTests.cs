/*
 * Drives the game's play flow end to end: each test first sets up saved state with Game.Fresh or
 * Game.Played, either directly or through EmptyTrack. It then advances frames with Host.Run or
 * Host.Frame, and feeds clicks and swipes as text commands to Example.Program.Run. The assertions
 * read the active scene, the values in PlayerPrefs, the UI texts and the scripts' static fields,
 * such as Counter, Progression and World.nextPosition. Because those statics carry over from one
 * test to the next, each test sets the ones it depends on before it loads a scene.
 */
using System.Linq;
using Map.ObjectPlacer;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Biathlon.Tests
{
    /// <summary>One test a job of the play flow, through the example's scenes.</summary>
    public class FlowTests : GameTest
    {
        /// <summary>
        /// Clicks the exact centre of the 1920 by 1080 screen that the stub Screen reports, so
        /// every range shot goes to the same spot.
        /// </summary>
        private static void Click()
        {
            Example.Program.Run("click 960 540");
        }

        /// <summary>A track with nothing placed on it, the player skiing.</summary>
        private static World EmptyTrack()
        {
            // Game.Played sets up a returning player, so the track is not the tutorial one that
            // FirstLaunchSkisTheTutorial gets from Game.Fresh.
            Game.Played();
            Counter.roundCounter = 1;
            World world = Game.EmptyTrack();
            // Waits until PhysicsMovement lets the player move, with 10 as the limit, so callers
            // start with the skier already past the countdown.
            Game.RunUntil(() => world.player.GetComponent<PhysicsMovement>().allowMovement, 10);
            return world;
        }

        private static GameObject Item(string tag, float z)
        {
            // Lifts the trigger 0.5 above the track's height at that z, so it sits on the surface
            // however the terrain slopes there.
            return Game.Trigger(tag, new Vector3(2.5f, BiathlonNoise.GetTrackHeightValue(z) + 0.5f, z));
        }

        [Fact]
        public void MenuOpensTheStagesAndComesBack()
        {
            Game.Fresh();
            Game.Tap("Play");
            // Tapping Play doesn't switch scenes at once; after 1.5 seconds of frames the
            // Difficulty scene must be active.
            Host.Run(1.5f);
            Assert.Equal("Difficulty", Host.ActiveScene);

            Game.Tap("Main menu");
            // A single frame is enough here, because a scene load takes effect at the end of the
            // frame in which it is asked for.
            Host.Frame();
            Assert.Equal("mainMenu", Host.ActiveScene);

            // The menu scene's own Progression, built again on the return: it keeps the saved
            // level and stays in the menu.
            PlayerPrefs.SetInt("CurrentLevel", 2);
            new GameObject("Progression again").AddComponent<Progression>();
            Host.Frame();
            // The new Progression reads the saved value 2 rather than resetting it to the start.
            Assert.Equal(2, Progression.PlayerCurrentLevel);
            Game.Load("Difficulty");
            Assert.Null(GameObject.Find("Progression again"));
        }

        [Fact]
        public void LockedStagesShowTheirPopup()
        {
            Game.Fresh();
            Game.Load("Difficulty");
            // With no stage saved, only Rookie has a play button; Medium shows a lock in its
            // place.
            Assert.NotNull(GameObject.Find("play rookie"));
            Assert.Null(GameObject.Find("play medium"));

            Game.Tap("lock medium");
            Host.Frame();
            Assert.Equal("Finish the Rookie stage to unlock Challenger.", Game.Find<TextMesh>("PopupText").text);

            // Saving stage 2 unlocks pro but leaves proplus locked, so the saved stage decides how
            // far the buttons are unlocked.
            PlayerPrefs.SetInt("CurrentStage", 2);
            Game.Load("Difficulty");
            Assert.NotNull(GameObject.Find("play pro"));
            Assert.Null(GameObject.Find("lock pro"));
            Assert.NotNull(GameObject.Find("lock proplus"));
        }

        [Fact]
        public void TrackIsBuiltBeforeThePlayerStarts()
        {
            Game.Played();
            World world = Game.Track();

            // Three track segments exist before the player starts, keyed by their start z and
            // spaced 50 apart.
            Assert.Equal(new float[] { 0, 50, 100 }, world.worldObjects.Keys.OrderBy(k => k));
            Assert.All(world.worldObjects.Values, s => Assert.NotEmpty(s.Track.GetComponent<MeshFilter>().mesh.vertices));
            Assert.Equal("Track", world.worldObjects[50].Track.tag);
            Assert.Null(GameObject.Find("LoadingRing"));
            Assert.NotNull(GameObject.FindGameObjectWithTag("SkiUI"));
            // The flat end appears one frame later at z 150, one segment length past the last
            // segment at 100.
            Host.Frame();
            GameObject flatEnd = GameObject.Find("FlatEnd(Clone)");
            Assert.Equal(150, flatEnd.transform.position.z);
            Assert.NotEmpty(flatEnd.GetComponent<MeshFilter>().mesh.vertices);

            // The end of a two-segment world, at z 100: a quad for every step but the first column
            // and the last row, four vertices each.
            GameObject end = Object.Instantiate(world.flatEnd, new Vector3(0, 0, 100), Quaternion.identity);
            // As with FlatEnd(Clone) above, the mesh is checked only after a frame, once the
            // instantiated end has built its vertices.
            Host.Frame();
            Assert.Equal((world.outerWorldWidth * 2 + world.trackWidth - 1) * world.trackLength * 4, end.GetComponent<MeshFilter>().mesh.vertices.Length);
        }

        [Fact]
        public void SkierCountsDownThenSkisChangesLaneAndJumps()
        {
            Game.Played();
            World world = Game.Track();
            Text countdown = Game.Find<Text>("CountdownText");
            // Worked timing: 1.1 seconds in, the countdown shows 3, and 3 seconds later it shows
            // START.
            Host.Run(1.1f);
            Assert.Equal("3", countdown.text);
            Host.Run(3);
            Assert.Equal("START", countdown.text);

            Transform player = world.player.transform;
            float z = player.position.z;
            // A horizontal swipe from x 1200 to 900 changes lane, which leaves the player at x 0.5
            // while still moving forward more than 5 units in a second.
            Example.Program.Run("swipe 1200 540 900 540");
            Host.Run(1);
            Assert.True(player.position.z > z + 5);
            Assert.Equal(0.5f, player.position.x);

            // A vertical swipe of 400 pixels makes the jump; 0.2 seconds later the player is more
            // than 1.5 above the track height under them.
            Example.Program.Run("swipe 960 300 960 700");
            Host.Run(0.2f);
            PhysicsMovement movement = world.player.GetComponent<PhysicsMovement>();
            Assert.True(movement.isJumping);
            Assert.True(player.position.y > BiathlonNoise.GetTrackHeightValue(player.position.z) + 1.5f);

            // Landed on a piece of track, then off its side: no longer grounded.
            Game.RunUntil(() => movement.grounded, 3);
            GameObject track = new GameObject("Track piece");
            track.tag = "Track";
            track.transform.position = player.position + Vector3.down;
            track.AddComponent<BoxCollider>().size = new Vector3(world.trackWidth, 2, 20);
            Host.Frame();
            player.position += Vector3.right * 20;
            Host.Frame();
            Assert.False(movement.grounded);
        }

        [Fact]
        public void CoinsMedkitsHurtAndTheMagnet()
        {
            World world = EmptyTrack();
            PlayerStats stats = PlayerStats.Instance;
            float z = world.player.transform.position.z;
            // The run starts with 1 medkit and 1000 coins, and the steps below trace these two
            // numbers.
            stats.MedKits = 1;
            PlayerPrefs.SetInt("goldCoins", 1000);

            // The coin 3 ahead is picked up within a second: 1000 becomes 1010.
            Item("Coin", z + 3);
            Host.Run(1);
            Assert.Equal(1010, PlayerPrefs.GetInt("goldCoins"));

            // The first obstacle uses up the one medkit, and the player is not hurt.
            Item("Obstacle", z + 10);
            Host.Run(1);
            Assert.Equal(0, stats.MedKits);
            Assert.False(stats.Hurt);

            // The second obstacle, with no medkit left, hurts the player but leaves the coins at
            // 1010.
            Item("Obstacle", z + 17);
            Host.Run(1.2f);
            Assert.True(stats.Hurt);
            Assert.Equal(1010, PlayerPrefs.GetInt("goldCoins"));

            z = world.player.transform.position.z;
            // Hitting an obstacle while already hurt costs 400 coins: 1010 becomes 610.
            Item("Obstacle", z + 3);
            Host.Run(1);
            Assert.Equal(610, PlayerPrefs.GetInt("goldCoins"));

            z = world.player.transform.position.z;
            Item("CoinMagnet", z + 2);
            // This coin sits 2 to the left at x 0.5, away from the line the magnet pickup is on;
            // the magnet still collects it, so 610 becomes 620.
            GameObject farCoin = Item("Coin", z + 12);
            farCoin.transform.position += Vector3.right * -2;
            Host.Run(2);
            Assert.True(BoosterHandler.magnetApplied);
            Assert.False(farCoin.activeSelf);
            Assert.Equal(620, PlayerPrefs.GetInt("goldCoins"));
        }

        [Fact]
        public void HeadUpDisplayShowsTheRun()
        {
            Game.Played();
            PlayerPrefs.SetInt("goldCoins", 250);
            Game.Track();
            Host.Run(5);

            // After 5 seconds of a first Rookie run, the display shows the speed, stage, level 1
            // of 3, the 250 saved coins and no medkits.
            Assert.Equal("16 Km/h", Game.Find<Text>("Speed").text);
            Assert.Equal("Rookie", Game.Find<Text>("Stage").text);
            Assert.Equal("1/3", Game.Find<Text>("Level").text);
            Assert.Equal("250", Game.Find<Text>("Coins").text);
            Assert.Equal("0", Game.Find<Text>("Medkits").text);
            Assert.StartsWith("1:2", Game.Find<Text>("Time").text);
        }

        [Theory]
        [InlineData(World.PositionType.Prone, "pronePositionLevel")]
        [InlineData(World.PositionType.Stand, "standPositionLevel")]
        public void EndOfTheLegLoadsTheRange(World.PositionType next, string range)
        {
            // HyperSpeed gets the skier to the end of the leg quickly, and World.nextPosition
            // picks which range loads after the start animation.
            EmptyTrack().HyperSpeed = true;
            World.nextPosition = next;
            Game.RunUntil(() => Host.ActiveScene == "startAnimation", 10);
            Game.RunUntil(() => Host.ActiveScene == range, 4);
        }

        [Fact]
        public void LastLegLoadsTheResults()
        {
            EmptyTrack().HyperSpeed = true;
            // With Result as the next position, the end of the leg leads to the result2 scene
            // instead of a range.
            World.nextPosition = World.PositionType.Result;
            Game.RunUntil(() => Host.ActiveScene == "result2", 10);
        }

        [Fact]
        public void FirstLaunchSkisTheTutorial()
        {
            // The first launch gets the tutorial track: no hurting, a total length of 225, the
            // object placer switched off, 5 objects in all and clear weather.
            Game.Fresh();
            World world = Game.Track();

            Assert.True(world.TutorialEnabled);
            Assert.True(world.NoHurt);
            Assert.Equal(225, world.worldTotalLength);
            Assert.False(world.objectPlacerObject.activeSelf);
            Assert.Equal(5, world.worldObjects.Values.Sum(s => s.ObjectCount));
            Assert.Equal(WeatherControl.Weather.Clear, WeatherControl.Instance.CurrentWeather);

            world.HyperSpeed = true;
            Game.RunUntil(() => Host.ActiveScene == "startAnimation", 15);
            // Finishing the tutorial leg saves notFirstLaunch as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("notFirstLaunch"));
        }

        [Fact]
        public void WeatherShowsRainOrSnow()
        {
            Game.Played();
            Game.Track();
            WeatherControl weather = WeatherControl.Instance;
            // Only the effect that matches the chosen weather is active, whichever weather the
            // track picked.
            Assert.Equal(weather.CurrentWeather == WeatherControl.Weather.Rain, weather.Rain.activeSelf);
            Assert.Equal(weather.CurrentWeather == WeatherControl.Weather.Snow, weather.Snow.activeSelf);
        }

        [Fact]
        public void ProneRangeScoresHitsInOrder()
        {
            Game.Played();
            Game.Load("pronePositionLevel");
            // The first shot, a second after the range loads, hits: 1 hit and 100 coins.
            Host.Run(1);
            Click();
            Assert.Equal(1, Counter.roundHits);
            Assert.Equal(100, PlayerPrefs.GetInt("goldCoins"));

            // Fired too soon, in the recoil: a miss that costs the next hit 25 coins.
            Host.Run(0.2f);
            Click();
            Assert.Equal(1, Counter.faults);
            Assert.Equal(1, Counter.targetMisses);

            // Recoil over, the aim not yet moved on: the target just hit again, no score, no fault.
            Host.Run(0.6f);
            Click();
            Assert.Equal(1, Counter.roundHits);
            Assert.Equal(1, Counter.faults);

            // After 1.2 seconds the aim has moved on, so this shot hits; the earlier fault makes
            // it pay between 50 and 75 coins, less than the first hit's 100.
            Host.Run(1.2f);
            Click();
            Assert.Equal(2, Counter.roundHits);
            Assert.InRange(PlayerPrefs.GetInt("goldCoins"), 100 + 50, 100 + 75);

            // Three more hits make five, which ends the round, sets the next shooting to 2 and
            // returns to trackTest with the standing range next.
            for (int i = 0; i < 3; i++)
            {
                Host.Run(1.2f);
                Click();
            }
            Assert.Equal(1, Counter.roundCounter);
            Assert.Equal(2, Progression.PlayerCurrentShooting);
            Game.RunUntil(() => Host.ActiveScene == "trackTest", 3);
            Assert.Equal(World.PositionType.Stand, World.nextPosition);
        }

        [Theory]
        [InlineData("pronePositionLevel", 1, World.PositionType.Stand)]
        [InlineData("standPositionLevel", 2, World.PositionType.Result)]
        public void SpreadGunRoundsEndTheRange(string range, int shooting, World.PositionType next)
        {
            Game.Played();
            // Both counters are set one short, so the round on this range is the one that
            // completes them.
            Counter.roundCounter = shooting - 1;
            Progression.PlayerCurrentShooting = shooting;
            // The spread gun, whose round completes for Progression too; a volley may miss.
            PlayerPrefs.SetInt("selectedGun", 2);
            Game.Load(range);
            // The pellets fly at random: a fixed seed makes the rounds repeat.
            Random.InitState(3);
            // Fires at most 30 volleys, stopping as soon as the round counter reaches the target,
            // since a volley may miss.
            for (int i = 0; i < 30 && Counter.roundCounter < shooting; i++)
            {
                Host.Run(1.2f);
                Click();
            }

            Assert.Equal(shooting, Counter.roundCounter);
            Assert.Equal(shooting + 1, Progression.PlayerCurrentShooting);
            // The round ends with the long reload, as a single shot's does.
            Assert.True(Camera.main.GetComponent<RangeController>().reloadTime > 1);
            Game.RunUntil(() => Host.ActiveScene == "trackTest", 3);
            // Prone leads on to the standing range, and the standing range leads on to the
            // results.
            Assert.Equal(next, World.nextPosition);
        }

        private static ResultUI Board()
        {
            // The board is found through the GradeTargetBox object, under its Results/ResultUI
            // child.
            return GameObject.Find("GradeTargetBox").transform.Find("Results/ResultUI").GetComponent<ResultUI>();
        }

        [Fact]
        public void ResultsBoardPlacesRecordsAndAdvances()
        {
            Game.Played();
            PlayerPrefs.SetString("Username", "Anna");
            Progression.PlayerCurrentLevel = 3;
            Progression.PlayerCurrentShooting = 3;
            // A time of 60000 on a finished Rookie 3/3 run puts the player first (index 0), saves
            // the run under stats_Rookie3 and moves progress on to Challenger level 1.
            Timer.CurrentTime = 60000;
            Game.Load("result2");

            Assert.True(Board().Players[0].RealPlayer);
            Assert.StartsWith("Anna_Rookie 3/3_", PlayerPrefs.GetString("stats_Rookie3"));
            Assert.Equal(Progression.Stages.Challenger, Progression.PlayerCurrentStage);
            Assert.Equal(1, Progression.PlayerCurrentLevel);
            Assert.NotNull(GameObject.Find("GradeBox"));
            Assert.Equal(1, PlayerPrefs.GetInt("mediumLevel"));

            // Once shown, the grade box stays away; a slow run is not placed on the board.
            Progression.PlayerCurrentStage = Progression.Stages.Rookie;
            Progression.PlayerCurrentLevel = 3;
            Game.Load("result2");
            Assert.Null(GameObject.Find("GradeBox"));

            Progression.PlayerCurrentLevel = 1;
            Timer.CurrentTime = 400000;
            Game.Load("result2");
            // With a time of 400000 the real player is at index 49 instead of 0, no next-level
            // button appears, and the level stays at 1.
            Assert.True(Board().Players[49].RealPlayer);
            Assert.Null(GameObject.Find("NextLevelButton"));
            Assert.Equal(1, Progression.PlayerCurrentLevel);
        }
    }
}
