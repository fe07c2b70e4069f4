/*
 * Checks the rules that track building, the shooting ranges, recovery and the timer rest on, by
 * loading scenes through Game and reading World, Progression, Timer and physics values. Layout
 * reloads the test track with fixed seeds, so that two runs can be compared position by position.
 * The range theory loads the prone level and reads the next position it chose. The pure helpers
 * are called directly with worked values.
 */
using System.Collections.Generic;
using System.Linq;
using Map.ObjectPlacer;
using UnityEngine;

namespace Biathlon.Tests
{
    /// <summary>The rules the ski and shooting jobs rest on.</summary>
    public class RuleTests : GameTest
    {
        private static List<Vector3> Layout(int objectSeed)
        {
            Game.Load("trackTest");
            // The seeds are set after Load's two frames and before the player spawns, with
            // RegenOffsets after them. Only then are frames run until the track and its objects
            // exist.
            World.currentWorld.objectSeed = objectSeed;
            World.currentWorld.trackSeed = 7;
            World.currentWorld.worldSeed = 11;
            BiathlonNoise.RegenOffsets();
            Game.RunUntil(() => World.currentWorld.playerSpawned, 10);
            // Every placed position is read in the order the sections and lists hold them, so
            // equal lists mean the same layout.
            return World.currentWorld.worldObjects.Values.SelectMany(s => s.Objects).Select(o => o.transform.position).ToList();
        }

        [Fact]
        public void SameSeedsGiveTheSameTrackAndLayout()
        {
            Game.Played();
            List<Vector3> first = Layout(42);

            // Layout reloads the scene each time, so a second run with the same seeds must match,
            // and a different object seed must not.
            Assert.Equal(first, Layout(42));
            Assert.NotEqual(first, Layout(43));
        }

        [Fact]
        public void PlacementFollowsTheStageCountsAndSections()
        {
            Game.Played();
            // The stage is set both in Progression and in the saved CurrentStage.
            Progression.PlayerCurrentStage = Progression.Stages.Challenger;
            PlayerPrefs.SetInt("CurrentStage", 1);
            World world = Game.Track();
            ObjectPlacing placer = world.objectPlacerObject.GetComponent<ObjectPlacing>();
            List<GameObject> placed = world.worldObjects.Values.SelectMany(s => s.Objects).ToList();

            // At this stage the world is 210 long, with 18 or 19 obstacles and 25 to 34 coins.
            // Every counted obstacle is placed, while only some counted coins may be.
            Assert.Equal(210, world.worldTotalLength);
            Assert.InRange(placer.ObstacleCount, 18, 19);
            Assert.InRange(placer.CoinCount, 25, 34);
            Assert.Equal(placer.ObstacleCount, placed.Count(o => o.tag == "Obstacle"));
            Assert.InRange(placed.Count(o => o.tag == "Coin"), 1, placer.CoinCount);
            Assert.All(placed.Where(o => o.tag == "Obstacle" || o.tag == "Coin"), o => Assert.True(o.GetComponent<MeshCollider>().isTrigger));
            // Each object stands in the section its registration names.
            foreach (var section in world.worldObjects)
                Assert.All(section.Value.Objects, o => Assert.Equal(section.Key, BiathlonMath.RoundToNearestIncrementalValue(o.transform.position.z, world.trackLength)));

            // With no stack listed the stage's counts still hold, and nothing is placed.
            Game.Load("trackTest");
            placer = World.currentWorld.objectPlacerObject.GetComponent<ObjectPlacing>();
            // The stacks are emptied after Load and before spawning: the counts are still drawn,
            // but no stack places anything.
            placer.SpawnObjects = new ObjectPlacing.BiathlonObjectStack[0];
            Game.RunUntil(() => World.currentWorld.playerSpawned, 10);
            Assert.InRange(placer.ObstacleCount, 18, 19);
            Assert.Empty(World.currentWorld.worldObjects.Values.SelectMany(s => s.Objects));
        }

        [Theory]
        [InlineData(Progression.Stages.Rookie, 1, World.PositionType.Stand)]
        [InlineData(Progression.Stages.Rookie, 2, World.PositionType.Result)]
        [InlineData(Progression.Stages.Pro, 3, World.PositionType.Stand)]
        [InlineData(Progression.Stages.ProPlus, 4, World.PositionType.Prone)]
        [InlineData(Progression.Stages.Pro, 6, World.PositionType.Result)]
        [InlineData(Progression.Stages.Master, 7, World.PositionType.Stand)]
        [InlineData(Progression.Stages.Master, 8, World.PositionType.Result)]
        public void RangeSetsTheNextPosition(Progression.Stages stage, int shooting, World.PositionType next)
        {
            Game.Played();
            Progression.PlayerCurrentStage = stage;
            Progression.PlayerCurrentShooting = shooting;
            Game.Load("pronePositionLevel");

            Assert.Equal(next, World.nextPosition);
        }

        [Fact]
        public void SpeedUpgradesLetTheHurtSkierRecover()
        {
            Game.Played();
            // With two upgrades the skier is still slowed at 4.5 s and fully recovered by 5.5 s.
            // With none it is still hurt and slowed at 6 s.
            PlayerPrefs.SetInt("SpeedUpgrades", 2);
            Game.Track().NoHurt = true;
            PlayerStats.Instance.Hurt = true;
            Host.Run(4.5f);
            Assert.True(SpeedRecovery.Slowed);
            Host.Run(1);
            Assert.False(PlayerStats.Instance.Hurt || SpeedRecovery.Slowed);

            PlayerPrefs.SetInt("SpeedUpgrades", 0);
            Game.Track().NoHurt = true;
            PlayerStats.Instance.Hurt = true;
            Host.Run(6);
            Assert.True(PlayerStats.Instance.Hurt && SpeedRecovery.Slowed);
        }

        [Fact]
        public void HillsSlowAndSpeedTheSkierWithinBounds()
        {
            // With a base speed of 10, a rise of 0.5 over a run of 1 gives 5, a drop of 0.2 gives
            // 12 and a drop of 3 gives 15.
            Assert.Equal(5f, BiathlonPhysics.CalculateHillForwardVelocity(new Vector2(0, 0), new Vector2(0.5f, 1), 10));
            Assert.Equal(15f, BiathlonPhysics.CalculateHillForwardVelocity(new Vector2(0, 0), new Vector2(-3, 1), 10));
            Assert.Equal(12f, BiathlonPhysics.CalculateHillForwardVelocity(new Vector2(0, 0), new Vector2(-0.2f, 1), 10), 3);
        }

        [Fact]
        public void TimerStrings()
        {
            Progression.PlayerCurrentStage = Progression.Stages.Rookie;
            // Times are in milliseconds: 22500 shows as 0:22.5 elapsed and 1:05.5 remaining, so
            // the two add up to 1:28.0 for Rookie.
            Timer.CurrentTime = 22500;
            Assert.Equal("1:05.5", Timer.GetRemainingTimeString());
            Assert.Equal("0:22.5", Timer.GetTotalTimeString());
            Assert.Equal("1:5.3", Timer.ConvertToTimeString(65300, true));
            // Without the flag the input is in seconds: 65 reads as 1:5.0, and 70 minus 8 gives
            // 1:2.0. Parsing accepts padded or single-digit seconds and turns text that is not a
            // time into 0.
            Assert.Equal("1:5.0", Timer.ConvertToTimeString(65));
            Assert.Equal(65300, Timer.ConvertStringToTime("1:05.300"));
            Assert.Equal(65900, Timer.ConvertStringToTime("1:5.9"));
            Assert.Equal(0, Timer.ConvertStringToTime("fast"));
            Assert.Equal("2.5", Timer.GetTimeDifferenceString(12500, 10000, true));
            Assert.Equal("-2.5", Timer.GetTimeDifferenceString(10000, 12500, true));
            Assert.Equal("1:2.0", Timer.GetTimeDifferenceString(70, 8, false));
        }
    }
}
