/*
 * Places a run's counted objects (obstacles, coins, boosters, decorations) and its edge fill along
 * a track measured in whole z steps, using a Mersenne Twister generator seeded with the world's
 * object seed, so the layout depends on that seed and on the exact order of draws. Generate drives
 * it all: Init sorts the configured stacks by type and stage and draws target counts,
 * SpawnSafeLine fills a per-z lane array, edge fill is laid down, then each counted type is placed
 * in turn. Placement draws a z, maps the stack's spawn type to an x, spaces it against earlier
 * picks, and InstantiateObject builds the copies, registers them in the world's per-section object
 * table and counts them against the caps. Model choice and outer-world x come from
 * UnityEngine.Random, which is seeded with the same value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MersenneTwister;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Map.ObjectPlacer
{
    /// <summary>
    /// Public fields are set in the inspector, and Generate is the single public entry point.
    /// </summary>
    public class ObjectPlacing : MonoBehaviour
    {
        /// <summary>
        /// Init sends TrackEdgeFill stacks to edge fill whatever their stages, and keeps any other
        /// stack only if it lists the player's current stage.
        /// </summary>
        public BiathlonObjectStack[] SpawnObjects;
        [Space]
        public int MinDecorations;
        public int MaxDecorations;
        [Space]
        public int GlobalObstacleSpacing;
        /// <summary>
        /// Decoration spacing applies to both z and x, as a square box around each earlier
        /// decoration.
        /// </summary>
        public int GlobalDecorationSpacing;
        [HideInInspector]
        public int ObstacleCount;
        [HideInInspector]
        public int CoinCount;
        [HideInInspector]
        public int BoosterCount;
        [HideInInspector]
        public int DecorationCount;
    
        /// <summary>
        /// Copied from Progression's per-stage array in Init: entries 0 and 1 for obstacles, 2 and
        /// 3 for coins, 4 and 5 for boosters.
        /// </summary>
        [HideInInspector]
        public int MinObstacles;
        [HideInInspector]
        public int MaxObstacles;
        [HideInInspector]
        public int MinCoins;
        [HideInInspector]
        public int MaxCoins;
        [HideInInspector]
        public int MinBoosters;
        [HideInInspector]
        public int MaxBoosters;

        /// <summary>
        /// Stacks per type for the current stage, rebuilt on each Init.
        /// </summary>
        private List<BiathlonObjectStack> _obstacles;
        private List<BiathlonObjectStack> _coins;
        private List<BiathlonObjectStack> _boosters;
        private List<BiathlonObjectStack> _decorations;
        private List<BiathlonObjectStack> _fillEdgeObjects;
        /// <summary>
        /// Lane of the safe line at each z from 0 to worldTotalLength - 1, filled by SpawnSafeLine
        /// and read by Track spawns and the debug line.
        /// </summary>
        private TrackSide[] _safeLines;
    
        /// <summary>
        /// Lane per z, read by TrackObjectAt; Init replaces it with an empty dictionary.
        /// </summary>
        private Dictionary<int, TrackSide> _obstacleSpawns;
    
        /// <summary>
        /// Every draw made through RandomRange and every group size advances this generator, so
        /// adding or reordering a draw anywhere shifts all later positions for the same seed.
        /// </summary>
        private RandomMT _mersenneTwisterRandom;

        /// <summary>
        /// Objects placed so far per type, raised by IncrementSpawnCount and compared with the
        /// matching target count in CanSpawn.
        /// </summary>
        private int _currentCoins;
        private int _currentObstacles;
        private int _currentBoosters;
        private int _currentDecorations;

        /// <summary>
        /// Order matters: Init creates the lists, generator and counts everything else uses; the
        /// safe line must exist before Track spawns read it; and the type order fixes which draws
        /// each type consumes.
        /// </summary>
        public void Generate()
        {
            Init();
            SpawnSafeLine();

            if (World.currentWorld.showCurvePoints)
            {
                // Debug aid only; it makes no random draws, so turning it on leaves the layout
                // unchanged.
                GenerateVisualSafeLine();
            }
        
            // Edge fill comes before counted objects and is never capped, since InstantiateObject
            // skips both the limit check and the count for TrackEdgeFill stacks.
            SpawnFillEdge();

            SpawnObjectStack(_obstacles, ObstacleCount, BiathlonObjectStack.ObjectTypes.Obstacle);
        
            SpawnObjectStack(_coins, CoinCount, BiathlonObjectStack.ObjectTypes.Coin);
        
            SpawnObjectStack(_boosters, BoosterCount, BiathlonObjectStack.ObjectTypes.Booster);

            SpawnObjectStack(_decorations, DecorationCount, BiathlonObjectStack.ObjectTypes.Decoration);
        }
    
        private void Init()
        {
            _obstacles = new List<BiathlonObjectStack>();
            _coins = new List<BiathlonObjectStack>();
            _boosters = new List<BiathlonObjectStack>();
            _decorations = new List<BiathlonObjectStack>();
            _fillEdgeObjects = new List<BiathlonObjectStack>();
            _obstacleSpawns = new Dictionary<int, TrackSide>();

            _safeLines = new TrackSide[World.currentWorld.worldTotalLength];

            foreach (BiathlonObjectStack objectStack in SpawnObjects)
            {
                if (objectStack.SpawnType == BiathlonObjectStack.SpawnTypes.TrackEdgeFill)
                {
                    _fillEdgeObjects.Add(objectStack);
                }
                else
                {
                    // Stage filtering applies only to counted types; edge fill stacks skip it.
                    if (!objectStack.SpawnsInStage(Progression.PlayerCurrentStage))
                    {
                        continue;
                    }

                    switch (objectStack.ObjectType)
                    {
                        case BiathlonObjectStack.ObjectTypes.Obstacle:
                            _obstacles.Add(objectStack);
                            break;
                        case BiathlonObjectStack.ObjectTypes.Coin:
                            _coins.Add(objectStack);
                            break;
                        case BiathlonObjectStack.ObjectTypes.Booster:
                            _boosters.Add(objectStack);
                            break;
                        case BiathlonObjectStack.ObjectTypes.Decoration:
                            _decorations.Add(objectStack);
                            break;
                        default:
                            Debug.LogError("Unknown object type!");
                            break;
                    }
                }
            }

            int[] objectCount = Progression.GetObjectCount(Progression.PlayerCurrentStage);
            MinObstacles = objectCount[0];
            MaxObstacles = objectCount[1];
            MinCoins = objectCount[2];
            MaxCoins = objectCount[3];
            MinBoosters = objectCount[4];
            MaxBoosters = objectCount[5];

            // The generator is made from the seed after the stacks are sorted, so the draws that
            // follow start from the beginning of the seed's sequence, even with no stack listed.
            _mersenneTwisterRandom = new RandomMT((ulong) World.currentWorld.objectSeed);

            // Seeds UnityEngine.Random, which GetRandomModel and GetRandomOuterWorldX use, so
            // model picks and outer-world x also repeat for a seed.
            Random.InitState(World.currentWorld.objectSeed);
            // Four draws in this fixed order; a max of zero skips its draw entirely, shifting
            // every later value. Example: with MaxCoins 0, CoinCount becomes 0 and the booster
            // count takes the draw coins would have used.
            ObstacleCount = RandomRange(MinObstacles, MaxObstacles);
            CoinCount = RandomRange(MinCoins, MaxCoins);
            BoosterCount = RandomRange(MinBoosters, MaxBoosters);
            DecorationCount = RandomRange(MinDecorations, MaxDecorations);
        }

        private void SpawnFillEdge()
        {
            // Each fill stack gets a pair of objects, one beyond each outer edge, every
            // FillEdgeSpace units of z from 0; FillEdgeSpace has to be positive for z to advance.
            // Example: length 100 and spacing 25 place pairs at z 0, 25, 50 and 75.
            foreach (BiathlonObjectStack objectStack in _fillEdgeObjects)
            {
                for (int z = 0; z < World.currentWorld.worldTotalLength; z += objectStack.FillEdgeSpace)
                {
                    Vector3 leftPosition = new Vector3(GetOuterTrackX(TrackSide.Left), 0, z);
                    Vector3 rightPosition = new Vector3(GetOuterTrackX(TrackSide.Right), 0, z);

                    // groupSpawn is false, so each call builds exactly one object and draws no
                    // group size.
                    InstantiateObject(objectStack, leftPosition, false);
                    InstantiateObject(objectStack, rightPosition, false);
                }
            }
        }

        /// <summary>
        /// Runs amount rounds, each picking a random stack and a spot for it; spots are compared
        /// only with earlier ones from this same call, so different types are not spaced against
        /// each other. The early return leaves the generator untouched when there is nothing to
        /// place.
        /// </summary>
        private void SpawnObjectStack(List<BiathlonObjectStack> objectList, int amount, BiathlonObjectStack.ObjectTypes objectType) 
        {

            List<int> spawnedZValues = new List<int>();
            List<float> spawnedXValues = new List<float>();
        
            if (amount == 0 || objectList.Count == 0)
            {
                return;   
            }

            int i;

            for (i = 0; i < amount; i++)
            {
                // RandomRange(0, Count) hands the generator Count - 1 as its upper bound.
                BiathlonObjectStack randomStack = objectList[RandomRange(0, objectList.Count)];

                int z = 0;
                float x = 0;
            
                // Up to 100 tries to find a free spot; a clean try ends the loop by pushing
                // attempts to 1000. If every try clashes, the spot from the last try is used
                // anyway.
                for (int attempts = 0; attempts < 100; attempts++)
            
                {
                    bool failed = false;
                    bool breakAllLoops = false;
                    
                    switch (objectType)
                    {
                        case BiathlonObjectStack.ObjectTypes.Obstacle:
                            // Obstacles, and coins through the default case, stay out of the safe
                            // zone at both ends; boosters only go in the first half past the start
                            // zone; decorations anywhere but within two units of each end.
                            z = RandomRange((int) World.currentWorld.safeZone, World.currentWorld.worldTotalLength - (int) World.currentWorld.safeZone);
                            x = GetXFromSpawnType(randomStack.SpawnType, z);
                            break;
                        case BiathlonObjectStack.ObjectTypes.Booster:
                            z = RandomRange((int) World.currentWorld.safeZone, World.currentWorld.worldTotalLength / 2);
                            x = GetXFromSpawnType(randomStack.SpawnType, z);
                            break;
                        case BiathlonObjectStack.ObjectTypes.Decoration:
                            z = RandomRange(2, World.currentWorld.worldTotalLength - 2);
                            x = GetXFromSpawnType(randomStack.SpawnType, z);
                            break;
                        default:
                            z = RandomRange((int) World.currentWorld.safeZone, World.currentWorld.worldTotalLength - (int) World.currentWorld.safeZone);
                            x = GetXFromSpawnType(randomStack.SpawnType, z);
                            break;
                    }

                    // Only obstacles and decorations are spaced. Coins and boosters take any drawn
                    // position, even one already in use.
                    // Each stored z is checked with the x stored beside it.
                    for (int n = 0; n < spawnedZValues.Count; n++)
                    {
                        int zIndex = spawnedZValues[n];
                        foreach (float xIndex in spawnedXValues.GetRange(n, 1))
                        {

                            switch (objectType)
                            {
                                case BiathlonObjectStack.ObjectTypes.Obstacle:
                                    // Strict bounds: with spacing 10 and an earlier obstacle at z
                                    // 50, draws from 41 to 59 clash while 40 and 60 pass.
                                    if (Mathf.Abs(z) > zIndex - GlobalObstacleSpacing && Mathf.Abs(z) < zIndex + GlobalObstacleSpacing)
                                    {
                                        if (attempts == 98)
                                        {
                                            Debug.Log($"Obstacle over the loop, z={z}, zIndex={zIndex}, spacing={GlobalObstacleSpacing}");
                                        }
                                        failed = true;
                                        breakAllLoops = true;
                                    }
                                    break;
                                case BiathlonObjectStack.ObjectTypes.Decoration:
                                    // Example: spacing 3 and an earlier decoration at z 20, x 5; a
                                    // draw at z 22, x 6 clashes, while z 22, x 9 passes because 9
                                    // is not below 8.
                                    if (z > zIndex - GlobalDecorationSpacing && z < zIndex + GlobalDecorationSpacing && x > xIndex - GlobalDecorationSpacing && x < xIndex + GlobalDecorationSpacing)
                                    {
                                        failed = true;
                                        breakAllLoops = true;
                                    }
                                    break;
                            }

                            if (!failed)
                            {
                                continue;
                            }

                            breakAllLoops = true;
                            break;
                        }

                        if (breakAllLoops)
                        {
                            break;
                        }
                    }

                    if (!failed)
                    {
                        attempts = 1000;
                    }
                }

                // Called even once the type's cap is reached; InstantiateObject then builds
                // nothing, but the round's draws, including a group size, are still spent.
                InstantiateObject(randomStack, new Vector3(x, 0 , z), randomStack.SpawnsInGroup);

                // Recorded whether or not the spot passed the check, so later rounds space
                // themselves from it.
                spawnedZValues.Add(z);
                spawnedXValues.Add(x);
            }
        }

        /// <summary>
        /// A max of zero returns 0 without a draw; otherwise the generator receives max - 1 as its
        /// upper bound, so RandomRange(0, 3) passes 0 and 2.
        /// </summary>
        private int RandomRange(int min, int max)
        {
            if (max == 0)
            {
                return 0;
            }

            return _mersenneTwisterRandom.RandomRange(min, max -1);
        }
    
        /// <summary>
        /// Maps a stack's spawn type to a world x; MiddleTrack and the default make no draw, Track
        /// draws only when the safe lane at z is Middle, and the other types always draw.
        /// </summary>
        private float GetXFromSpawnType(BiathlonObjectStack.SpawnTypes spawnType, int z)
        {
            switch (spawnType)
            {
                case BiathlonObjectStack.SpawnTypes.SafeTrack:
                    // SafeTrack may land in any lane, the safe one included.
                    return TracksideToX(GetRandomTrackSide());
                case BiathlonObjectStack.SpawnTypes.Track:
                    // Track takes a lane next to the safe lane at z, never the safe lane itself:
                    // Middle when the safe lane is a side, otherwise a side from the draw.
                    return TracksideToX(GetAdjacentTrackSide(_safeLines[z]));
                case BiathlonObjectStack.SpawnTypes.TrackEdge:
                    return GetOuterTrackX(GetRandomTrackEdge());
                case BiathlonObjectStack.SpawnTypes.OuterWorld:
                    return GetRandomOuterWorldX();
                case BiathlonObjectStack.SpawnTypes.MiddleTrack:
                    return TracksideToX(TrackSide.Middle);
                default:
                    Debug.LogError("Unhandled SpawnType: " + spawnType);
                    // TrackEdgeFill would land here, but Init keeps such stacks out of
                    // SpawnObjectStack.
                    return -1000;
            }
        }

        /// <summary>
        /// Lane counterpart of GetXFromSpawnType, making the same draws for the lane-based types;
        /// OuterWorld and any other type give Middle without drawing.
        /// </summary>
        private TrackSide GetTrackSideFromSpawnType(BiathlonObjectStack.SpawnTypes spawnType, int z) 
        {
            switch (spawnType) 
            {
                case BiathlonObjectStack.SpawnTypes.SafeTrack:
                    return GetRandomTrackSide();
                case BiathlonObjectStack.SpawnTypes.Track:
                    return GetAdjacentTrackSide(_safeLines[z]);
                case BiathlonObjectStack.SpawnTypes.TrackEdge:
                    return GetRandomTrackEdge();
                case BiathlonObjectStack.SpawnTypes.MiddleTrack:
                    return TrackSide.Middle;
                default:
                    return TrackSide.Middle;
            }
        }

        /// <summary>
        /// Builds one object, or a group laid one unit apart along z, at pos. Each copy is checked
        /// against its type's cap first, and the first refused copy ends the method, so a group can
        /// be cut short.
        /// </summary>
        private void InstantiateObject(BiathlonObjectStack newObject, Vector3 pos, bool groupSpawn)
        {
            pos.y = 0;
            // The group size comes straight from the generator rather than through RandomRange, so
            // neither the zero shortcut nor the max - 1 adjustment applies here.
            int groupAmount = groupSpawn ? _mersenneTwisterRandom.RandomRange(newObject.MinSpawnStack, newObject.MaxSpawnStack) : 1;

            for (int i = 0; i < groupAmount; i++)
            {
                if (!CanSpawn(newObject.ObjectType) && newObject.SpawnType != BiathlonObjectStack.SpawnTypes.TrackEdgeFill)
                    return;
            
                var model = newObject.GetRandomModel();

            
                // The position adds the stack's offset, the prefab's own position, i units of z
                // per copy and a height: outer-world objects use terrain height at their x and z,
                // all others track height at z only. The rotation likewise adds the prefab's
                // rotation, the stack's fix and the edge flip.
                var instantiatedObject = (GameObject) Instantiate(model, pos + newObject.PositionFix + model.transform.position + Vector3.forward * i + (newObject.SpawnType == BiathlonObjectStack.SpawnTypes.OuterWorld ? Vector3.up * BiathlonNoise.GetWorldHeightValue(pos.x + newObject.PositionFix.x + model.transform.position.x, pos.z + i) : Vector3.up * BiathlonNoise.GetTrackHeightValue(pos.z + i)), Quaternion.Euler(model.transform.rotation.eulerAngles + newObject.RotationFix + GetNormalizedTrackEdgeRotation(pos.x, newObject)));
                
                if (newObject.GenerateCollider)
                {
                    // Reuses a MeshCollider already on the copy or adds one; convex is set because
                    // Unity only lets convex mesh colliders act as triggers.
                    var meshCollider = instantiatedObject.GetComponent<MeshCollider>() ? instantiatedObject.GetComponent<MeshCollider>() : instantiatedObject.AddComponent<MeshCollider>();
                    meshCollider.convex = true;
                    meshCollider.isTrigger = true;
                }

                if (!string.IsNullOrEmpty(newObject.Tag))
                {
                    instantiatedObject.tag = newObject.Tag;
                }

                // Objects, group copies too, are registered under the track section whose start is
                // their own z rounded to a multiple of trackLength.
                World.currentWorld.worldObjects[(float) BiathlonMath.RoundToNearestIncrementalValue(pos.z + i, World.currentWorld.trackLength)].AddObject(instantiatedObject);
                
                if (newObject.SpawnType != BiathlonObjectStack.SpawnTypes.TrackEdgeFill)
                {
                    IncrementSpawnCount(newObject.ObjectType);
                }
            }
        }

        /// <summary>
        /// With trackWidth 10, a TrackEdge object at x 10 + EdgeFix is past 5 and turns 180 degrees
        /// about y, while one at -EdgeFix keeps its rotation. Edge fill never turns, since only
        /// TrackEdge qualifies.
        /// </summary>
        private Vector3 GetNormalizedTrackEdgeRotation(float x, BiathlonObjectStack newObject)
        {
            return x > World.currentWorld.trackWidth / 2f && newObject.SpawnType == BiathlonObjectStack.SpawnTypes.TrackEdge ? new Vector3(0, 180, 0) : Vector3.zero;
        }
    
        /// <summary>
        /// Middle through the start safe zone, then a lane change whenever more than curveDistance
        /// steps have passed since the last one, and no changes inside the end safe zone. A side
        /// always switches back to Middle, so the line alternates between Middle and a side.
        /// </summary>
        private void SpawnSafeLine()
        {
            // Holds the z of the last change; starting at the safe zone puts the first change
            // curveDistance + 1 steps past it. Example: safeZone 10 and curveDistance 20 give
            // changes at z 31, 52, 73 and so on.
            int safeLineOffset = (int) World.currentWorld.safeZone;

            for (int z = 0; z < World.currentWorld.worldTotalLength; z++)
            {
                // This branch is what fills index 0; every other branch reads index z - 1.
                if (z < World.currentWorld.safeZone)
                {
                    _safeLines[z] = TrackSide.Middle;
                }
                else if (z > World.currentWorld.worldTotalLength - World.currentWorld.safeZone)
                {
                    _safeLines[z] = _safeLines[z - 1];
                }
                else if (z - safeLineOffset > World.currentWorld.curveDistance)
                {
                    // Only a switch away from Middle uses a draw.
                    _safeLines[z] = GetAdjacentTrackSide(_safeLines[z - 1]);
                    safeLineOffset = z;
                }
                else
                {
                    _safeLines[z] = _safeLines[z - 1];    
                }
            }
        }

        /// <summary>
        /// Draws a LineRenderer with one point per z, at the safe lane's x and the track height.
        /// </summary>
        private void GenerateVisualSafeLine()
        {
            GameObject safeLine = new GameObject("Safe Line");
            safeLine.transform.position = Vector3.zero;
        
            LineRenderer lr = safeLine.AddComponent<LineRenderer>();
            lr.SetWidth(0.1f, 0.1f);
            lr.SetVertexCount(_safeLines.Length);

            for (int i = 0; i < _safeLines.Length; i++)
            {
                lr.SetPosition(i, new Vector3(TracksideToX(_safeLines[i]), BiathlonNoise.GetTrackHeightValue(i), i));
            }
        }
    
        /// <summary>
        /// A side always maps to Middle; Middle maps to a draw cast to TrackSide, where 0 is Left
        /// and 1 is Right.
        /// </summary>
        private TrackSide GetAdjacentTrackSide(TrackSide startSide)
        {
            if (startSide == TrackSide.Left || startSide == TrackSide.Right)
            {
                return TrackSide.Middle;
            }

            return (TrackSide) RandomRange(0, 2);
        }
    
        /// <summary>
        /// Any of the three lanes.
        /// </summary>
        private TrackSide GetRandomTrackSide()
        {
            return (TrackSide) RandomRange(0, 3);
        }

        /// <summary>
        /// Unknown types are refused with an error log.
        /// </summary>
        private bool CanSpawn(BiathlonObjectStack.ObjectTypes objectType)
        {
            switch (objectType)
            {
                case BiathlonObjectStack.ObjectTypes.Booster:
                    return _currentBoosters < BoosterCount;
                case BiathlonObjectStack.ObjectTypes.Coin:
                    return _currentCoins < CoinCount;
                case BiathlonObjectStack.ObjectTypes.Decoration:
                    return _currentDecorations < DecorationCount;
                case BiathlonObjectStack.ObjectTypes.Obstacle:
                    return _currentObstacles < ObstacleCount;
                default:
                    Debug.LogError("CheckSpawnLimit got unknown object type.");
                    return false;
            }
        }

        private void IncrementSpawnCount(BiathlonObjectStack.ObjectTypes objectType)
        {
            switch (objectType)
            {
                case BiathlonObjectStack.ObjectTypes.Booster:
                    _currentBoosters++;
                    break;
                case BiathlonObjectStack.ObjectTypes.Coin:
                    _currentCoins++;
                    break;
                case BiathlonObjectStack.ObjectTypes.Decoration:
                    _currentDecorations++;
                    break;
                case BiathlonObjectStack.ObjectTypes.Obstacle:
                    _currentObstacles++;
                    break;
                default:
                    Debug.LogError("CheckSpawnLimit got unknown object type.");
                    break;
            }
        }

        /// <summary>
        /// Lane positions inside the track: with trackWidth 10 and EdgeFix 1.5, Left is 1.5, Right
        /// 8.5 and Middle 5. Any value other than Left or Right counts as Middle.
        /// </summary>
        private float TracksideToX(TrackSide trackSide)
        {
            switch (trackSide)
            {
                case TrackSide.Left:
                    return World.currentWorld.EdgeFix;
                case TrackSide.Right:
                    return World.currentWorld.trackWidth - World.currentWorld.EdgeFix;
                default: // Middle
                    return World.currentWorld.trackWidth / 2f;
            }
        }

        /// <summary>
        /// Just outside the track: with the same numbers, -1.5 for Left and 11.5 for any other
        /// side.
        /// </summary>
        private float GetOuterTrackX(TrackSide trackSide) 
        {
            return trackSide == TrackSide.Left ? -World.currentWorld.EdgeFix : World.currentWorld.trackWidth + World.currentWorld.EdgeFix;
        }
    
        /// <summary>
        /// Relies on Left and Right being the first two TrackSide values.
        /// </summary>
        private TrackSide GetRandomTrackEdge() 
        {
            return (TrackSide) RandomRange(0, 2);
        }

        /// <summary>
        /// True only when an entry exists for z and it holds exactly trackSide.
        /// </summary>
        private bool TrackObjectAt(int z, TrackSide trackSide)
        {
            if (!_obstacleSpawns.ContainsKey(z))
            {
                return false;
            }

            if (_obstacleSpawns[z] != trackSide)
            {
                return false;
            }

            return true;
        }
    
        /// <summary>
        /// The side comes from the Mersenne Twister, the x from UnityEngine.Random's float range,
        /// which includes both ends. Example: trackWidth 10 and outerWorldWidth 20 give -20 to -4
        /// on the left and 14 to 34 on the right, four units clear of the track each way.
        /// </summary>
        private float GetRandomOuterWorldX() 
        {
            TrackSide randomTrackEdge = GetRandomTrackEdge();

            if (randomTrackEdge == TrackSide.Left)
            {
                return UnityEngine.Random.Range((float) -World.currentWorld.outerWorldWidth, -4f);
            }
        
            return UnityEngine.Random.Range(World.currentWorld.trackWidth + 4f, World.currentWorld.trackWidth + 4f + World.currentWorld.outerWorldWidth);
        }

        /// <summary>
        /// Random ints are cast to this enum, so 0 and 1 must stay the two sides and 2 Middle.
        /// </summary>
        public enum TrackSide 
        { 
            Left,
            Right,
            Middle
        }

        /// <summary>
        /// Inspector settings for one kind of spawnable object, shared by every copy built from it.
        /// </summary>
        [Serializable]
        public class BiathlonObjectStack
        {
            public ObjectTypes ObjectType;
            public SpawnTypes SpawnType;

            /// <summary>
            /// SpawnFillEdge uses FillEdgeSpace as the z step between fill pairs.
            /// </summary>
            [Space]
            public int FillEdgeSpace;
        
            [Space]
            public string Tag;

            public Progression.Stages[] SpawnStages;

            [Space]
            public bool CanJumpOver;
            public bool CanDuckUnder;
            public bool GenerateCollider;

            public bool SpawnsInGroup;
            public bool GroupOnSameLane;
            /// <summary>
            /// Group size bounds, given straight to the generator by InstantiateObject when
            /// SpawnsInGroup is set.
            /// </summary>
            [Range(0, 100)]
            public int MinSpawnStack;
            [Range(0, 100)]
            public int MaxSpawnStack;

            [Space]
            public GameObject[] Models;

            /// <summary>
            /// Added to the position and rotation of every object built from this stack.
            /// </summary>
            [Space]
            public Vector3 PositionFix;
            public Vector3 RotationFix;

            /// <summary>
            /// UnityEngine.Random's int range excludes its max, so any model index can come up; at
            /// least one model is needed.
            /// </summary>
            public GameObject GetRandomModel()
            {
                return Models[Random.Range(0, Models.Length)];
            }

            /// <summary>
            /// An empty SpawnStages means the stack spawns in no stage.
            /// </summary>
            public bool SpawnsInStage(Progression.Stages spawnStage) 
            {
                return SpawnStages.Any(t => t == spawnStage);
            }
        
            /// <summary>
            /// Init and the switches route by these values; a value none of them handles reaches
            /// their error branches.
            /// </summary>
            public enum ObjectTypes
            {
                Obstacle,
                Coin,
                Booster,
                Decoration
            }

            /// <summary>
            /// TrackEdgeFill is handled apart from the rest: Init sends it to edge fill, and the
            /// spawn limits ignore it.
            /// </summary>
            public enum SpawnTypes
            {
                TrackEdgeFill,
                TrackEdge,
                SafeTrack,
                Track, 
                MiddleTrack,
                OuterWorld
            }
        }
    }
}
