/*
 * Generates a seeded, repeatable layout of obstacles, decorations, coins and boosters along a
 * track that is World.currentWorld.worldTotalLength units long. Generate seeds two System.Random
 * streams and walks the length once to build a safe line with curves, with one x per unit. It then
 * places paired edge decorations at a fixed spacing. Next it splits the length into zones of
 * ZoneSize and rolls each object category in turn. In each zone, one object is drawn from a
 * 1001-slot weighted table and a random number of groups is placed, filtered by safe zones,
 * per-object and per-category spacing, and per-category world caps. Every placed instance is
 * registered with the world bucket for its z position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    [Header("Objects")]
    [SerializeField] private List<BiathlonObject> _obstacles;
    [SerializeField] private List<BiathlonObject> _decorations;
    [SerializeField] private List<BiathlonObject> _coins;
    [SerializeField] private List<BiathlonObject> _boosters;

    [Header("Zone Settings")]
    public int ZoneSize;

    [Space(15)]
    public int MinObstaclesInZone;
    public int MinDecorationsInZone;
    public int MinCoinsInZone;
    public int MinBoostersInZone;

    [Space(15)]
    public int MaxObstaclesInZone;
    public int MaxDecorationsInZone;
    public int MaxCoinsInZone;
    public int MaxBoostersInZone;

    [Header("Global Settings")]
    public int GlobalObstacleSpacing;
    public int GlobalDecorationSpacing;
    public int GlobalCoinSpacing;
    public int GlobalBoosterSpacing;

    [HideInInspector]
    public int CoinCount;
    [HideInInspector]
    public int ObstacleCount;

    /// <summary>
    /// Curve rolls and object rolls use separate seeds. GetRandomAdjacentTrackSide still draws from
    /// _objectRandom, so the number of curves shifts every later object draw.
    /// </summary>
    private System.Random _objectRandom;
    private System.Random _curveRandom;

    /// <summary>
    /// One x coordinate per integer z, filled by DoTrackLine and drawn by ShowDebugLines.
    /// </summary>
    private float[] _safeTrackPoints;

    /// <summary>
    /// Maps a z-like key to the obstacle placed there; only obstacles write to it.
    /// </summary>
    private Dictionary<float, BiathlonObject> _obstacleObjects;

    private List<CurvePoint> _curvePoints;

    /// <summary>
    /// Z of the most recent spawn in each category, starting at 0 and compared by
    /// WithinGlobalSpacingRule. Init resets neither these nor the counters below.
    /// </summary>
    private int _lastObstacleZ;
    private int _lastDecorationZ;
    private int _lastCoinZ;
    private int _lastBoosterZ;

    /// <summary>
    /// Running totals per category, compared against each chosen object's MaxInWorld.
    /// </summary>
    private int _obstaclesSpawned;
    private int _decorationsSpawned;
    private int _coinsSpawned;
    private int _boostersSpawned;

    /// <summary>
    /// Order matters here. Init allocates the arrays and seeds the streams, and DoTrackLine fills
    /// the safe line that the debug line draws. Each later call consumes _objectRandom in sequence,
    /// so reordering the category calls changes the whole layout for the same seeds.
    /// </summary>
    public void Generate()
    {
        Init();

        DoTrackLine();

        if (World.currentWorld.showCurvePoints)
            ShowDebugLines();

        // Fill-edge decorations run first and are left out of the weighted table, so they appear
        // only as regular edge pairs and never as random zone picks.
        SpawnFillEdgeObjects(_decorations);

        SpawnObjects(_obstacles, BiathlonObjectType.Obstacle);
        SpawnObjects(_decorations, BiathlonObjectType.Decoration);
        SpawnObjects(_coins, BiathlonObjectType.Coin);
        SpawnObjects(_boosters, BiathlonObjectType.Booster);
    }

    private void Init()
    {
        // The same seeds give the same layout only while the order of draws below stays unchanged.
        _curveRandom = new System.Random(World.currentWorld.curveSeed);
        _objectRandom = new System.Random(World.currentWorld.objectSeed);

        // Sized to the world length so every integer z from 0 to worldTotalLength - 1 has a
        // safe-line x.
        _safeTrackPoints = new float[World.currentWorld.worldTotalLength];
        _curvePoints = new List<CurvePoint>();

        _obstacleObjects = new Dictionary<float, BiathlonObject>();
    }

    /// <summary>
    /// Empty lists are skipped entirely. Example: worldTotalLength 100 and ZoneSize 25 give zones
    /// starting at z = 0, 25, 50 and 75, and only z = 0 is flagged as the first zone.
    /// </summary>
    private void SpawnObjects(List<BiathlonObject> objectList, BiathlonObjectType objectType)
    {
        if (objectList.Count == 0)
            return;

        // Built once per category so every zone samples the same weighted table.
        BiathlonObject[] newBiathlonObjects = CreateObjectArray(objectList);

        for (int i = 0; i < World.currentWorld.worldTotalLength; i += ZoneSize)
        {
            if (i == 0)
                SpawnBiathlonObject(newBiathlonObjects, objectType, i, true);
            else
                SpawnBiathlonObject(newBiathlonObjects, objectType, i, false);
        }
    }

    private void SpawnBiathlonObjectGroup(BiathlonObject biathlonObject, BiathlonObjectType objectType, int z)
    {

    }

    /// <summary>
    /// One object is chosen per call, so all groups in a zone are the same kind. spawnCount groups
    /// are then attempted, each with groupSize members at random z within [z, z + ZoneSize).
    /// </summary>
    private void SpawnBiathlonObject(BiathlonObject[] biathlonObjects, BiathlonObjectType objectType, int z, bool firstZone = false)
    {
        int[] minMax = GetMinMaxOfObjectType(objectType);
        // Random.Next excludes its upper bound, hence the + 1: Min 2 and Max 4 yield 2, 3 or 4
        // groups.
        int spawnCount = _objectRandom.Next(minMax[0], minMax[1] + 1); // Encapsulated with minMax[]. Its there only for clarity

        BiathlonObject spawnObject = GetRandomBiathlonObject(biathlonObjects);

        for (int i = 0; i < spawnCount; i++)
        {
            // A null pick means GetRandomBiathlonObject hit empty slots 100 times. Every iteration
            // is then skipped and nothing spawns in this zone.
            if (spawnObject == null)
                continue;

            // World safety check for everything but decorations
            if ((((i + z) > (World.currentWorld.worldTotalLength - World.currentWorld.safeZone)) && objectType != BiathlonObjectType.Decoration)
                || (((i + z) < (World.currentWorld.safeZone)) && objectType != BiathlonObjectType.Decoration))
                return;
 
            // Without SpawnsInGroup each group is a single instance; otherwise the size is drawn
            // inclusively from MinGroupSize to MaxGroupSize.
            int groupSize = 1;

            if (spawnObject.SpawnsInGroup)
                groupSize = _objectRandom.Next(spawnObject.MinGroupSize, spawnObject.MaxGroupSize + 1);

            // -Vector3.one and a spawnX of -1 mark "no member placed yet" for GroupOnSameX, and
            // -9999 marks customY as unset.
            Vector3 lastPosition = -Vector3.one;

            GameObject chosenModel;
            float spawnX = -1;
            float customY = -9999;

            for (int j = 0; j < groupSize; j++)
            {
                // Each member draws its own z, so members of one group are neither ordered nor
                // adjacent along z.
                int spawnZ = _objectRandom.Next(z, (z + ZoneSize));

                // Reaching the end safe zone ends the whole call, which drops any remaining groups
                // of this zone.
                if (spawnZ > (World.currentWorld.worldTotalLength - World.currentWorld.safeZone))
                    return;

                // Boosters flagged OnlySpawnOnFirstZone are skipped in every zone except the one
                // starting at z = 0; the flag has no effect on other categories.
                if (spawnObject.OnlySpawnOnFirstZone && !firstZone && objectType == BiathlonObjectType.Booster)
                    continue;

                // Per-object spacing check. With LastSpawnZ 40 and MinSpacing 5, a spawnZ of 44 is
                // skipped and 45 is allowed. LastSpawnZ lives on the shared list entry, so this
                // spacing carries across zones.
                if (spawnObject.LastSpawnZ > (spawnZ - spawnObject.MinSpacing))
                    continue;

                // Coins and decorations bypass the category-wide spacing. Only obstacles and
                // boosters are held to GlobalObstacleSpacing and GlobalBoosterSpacing.
                if (objectType != BiathlonObjectType.Coin)
                {
                    if (objectType != BiathlonObjectType.Decoration)
                    {
                        if (!WithinGlobalSpacingRule(objectType, spawnZ))
                        {
                            continue;
                        }
                    }
                }

                // A rejected member is skipped without a retry, so a group can end up smaller than
                // groupSize.
                if (!WithingMaxInWorldRule(objectType, spawnObject))
                {
                    continue;
                }

                // Spawn new Xd only if we are not 2. object in group or spawnObject.GroupOnSameX is false 
                if (spawnObject.GroupOnSameX && lastPosition != -Vector3.one && groupSize > 1 && spawnX != -1)
                { }
                else
                {
                    // Picks the x for this member. In a GroupOnSameX group, every member after the
                    // first placed one keeps the previous spawnX.
                    switch (spawnObject.spawnType)
                    {
                        case BiathlonObject.SpawnType.FullTrackWidth:
                            // Centred objects sit at trackWidth / 2, whatever the safe line does
                            // at this z.
                            spawnX = GetTrackMiddleX();
                            break;
                        case BiathlonObject.SpawnType.LanesOnTrack:
                            if (spawnObject.SpawnOnSafeLine)
                            {
                                spawnX = GetRandomTrack();
                                Debug.Log(spawnX);
                            }
                            else
                                spawnX = GetRandomTrack();
                            break;
                        case BiathlonObject.SpawnType.OuterWorldObject:
                            // Outer-world objects take their height from the world noise at their
                            // own x and z, not from the track height.
                            spawnX = GetRandomOuterWorldX();
                            customY = BiathlonNoise.GetWorldHeightValue(spawnX, spawnZ); 
                            break;
                        case BiathlonObject.SpawnType.TrackEdge:
                            // Edge objects land just outside one side of the track.
                            spawnX = GetRandomTrackEdgeX();
                            break;
                        default:
                            Debug.LogWarning("ObjectSpawner.SpawnBiathlonObject() - Unknown spawnType. Make sure you handle all spawn types if you add more.");
                            // An unknown SpawnType skips this member, and spawnX keeps its
                            // previous value.
                            continue;
                    }

                }

                // The two branches differ only in where the height comes from: world noise for
                // outer-world objects, track height by z otherwise, unless customY was already
                // set.
                if (spawnObject.spawnType == BiathlonObject.SpawnType.OuterWorldObject)
                {
                    // Spawning outside world right or left 
                    lastPosition = new Vector3(spawnX, (customY == -9999 ? BiathlonNoise.GetWorldHeightValue(spawnX, spawnZ) : customY), spawnZ);

                    chosenModel = spawnObject.GetRandomModel(_objectRandom);

                    InstantiateObject(chosenModel,
                                      lastPosition + spawnObject.PositionFix,
                                      Quaternion.Euler(chosenModel.transform.localEulerAngles + spawnObject.RotationFix),
                                      spawnObject.Tag,
                                      spawnObject.GenerateCollider);
                }
                else
                {
                    // Track height depends only on z, so all lanes at one z share the same height.
                    lastPosition = new Vector3(spawnX, (customY == -9999 ? BiathlonNoise.GetTrackHeightValue(spawnZ) : customY), spawnZ);
                    chosenModel = spawnObject.GetRandomModel(_objectRandom);

                    InstantiateObject(chosenModel,
                                      lastPosition + spawnObject.PositionFix,
                                      Quaternion.Euler(chosenModel.transform.localEulerAngles + spawnObject.RotationFix),
                                      spawnObject.Tag,
                                      spawnObject.GenerateCollider);
                }

                // Both this entry's LastSpawnZ and the category's last z move to this member's z.
                // Later members and zones are checked against these values.
                spawnObject.LastSpawnZ = lastPosition.z;
                IncrementObjectLastSpawnZ(objectType, spawnZ);

                switch (objectType)
                {
                    case BiathlonObjectType.Booster:
                        _boostersSpawned++;
                        break;
                    case BiathlonObjectType.Coin:
                        _coinsSpawned++;
                        break;
                    case BiathlonObjectType.Decoration:
                        _decorationsSpawned++;
                        break;
                    case BiathlonObjectType.Obstacle:
                        // The key is the zone start plus the loop indices, not spawnZ.
                        _obstacleObjects[i + j + z] = spawnObject;
                        _obstaclesSpawned++;
                        break;
                }

                // Resets the marker so the next member recomputes its height instead of reusing an
                // outer-world height.
                customY = -9999;
            }
        }
    }

    /// <summary>
    /// Samples the table built by CreateObjectArray. Next(0, 1000) yields indices 0 to 999, so slot
    /// 1000 is never read. Unfilled slots are null, and after 100 null draws the method gives up
    /// and returns null.
    /// </summary>
    private BiathlonObject GetRandomBiathlonObject(BiathlonObject[] biathlonObjects)
    {
        int tries = 0;
        int failSafe = 100;
        bool objectFound = false;
        BiathlonObject objectToReturn = null;

        while (!objectFound && tries < failSafe)
        {
            objectToReturn = biathlonObjects[_objectRandom.Next(0, 1000)];
            tries++;

            if (objectToReturn != null)
                objectFound = true;
        }

        return objectToReturn;
    }

    /// <summary>
    /// Stores z as the category's latest placement, overwriting the previous value.
    /// WithinGlobalSpacingRule reads the same fields.
    /// </summary>
    private void IncrementObjectLastSpawnZ(BiathlonObjectType type, int z)
    {
        switch (type)
        {
            case BiathlonObjectType.Obstacle:
                _lastObstacleZ = z;
                break;
            case BiathlonObjectType.Decoration:
                _lastDecorationZ = z;
                break;
            case BiathlonObjectType.Coin:
                _lastCoinZ = z;
                break;
            case BiathlonObjectType.Booster:
                _lastBoosterZ = z;
                break;
            default:
                break;
        }
    }

    private int GetObjectLastSpawnZ(BiathlonObjectType type)
    {
        switch (type)
        {
            case BiathlonObjectType.Obstacle:
                return _lastObstacleZ;
            case BiathlonObjectType.Decoration:
                return _lastDecorationZ;
            case BiathlonObjectType.Coin:
                return _lastCoinZ;
            case BiathlonObjectType.Booster:
                return _lastBoosterZ;
            default:
                return 999;
        }
    }

    /// <summary>
    /// Returns a new two-element array of [min, max] for the category. Unknown types give [0, 0],
    /// which makes the spawn count 0.
    /// </summary>
    private int[] GetMinMaxOfObjectType(BiathlonObjectType type)
    {
        int[] minMax;

        switch (type)
        {
            case BiathlonObjectType.Obstacle:
                minMax = new int[] { MinObstaclesInZone, MaxObstaclesInZone };
                return minMax;
            case BiathlonObjectType.Decoration:
                minMax = new int[] { MinDecorationsInZone, MaxDecorationsInZone };
                return minMax;
            case BiathlonObjectType.Coin:
                minMax = new int[] { MinCoinsInZone, MaxCoinsInZone };
                return minMax;
            case BiathlonObjectType.Booster:
                minMax = new int[] { MinBoostersInZone, MaxBoostersInZone };
                return minMax;
            default:
                return new int[] { 0, 0 };
        }
    }

    private int GetGlobalSpacingFromObjectType(BiathlonObjectType objectType)
    {
        switch (objectType)
        {
            case BiathlonObjectType.Obstacle:
                return GlobalObstacleSpacing;

            case BiathlonObjectType.Decoration:
                return GlobalDecorationSpacing;

            case BiathlonObjectType.Coin:
                return GlobalCoinSpacing;

            case BiathlonObjectType.Booster:
                return GlobalBoosterSpacing;

            default:
                Debug.LogError("ObjectSpawner.GetGlobalSpacingFromObjectType() - Unknown object type received: " + objectType);
                return 999;
        }
    }

    /// <summary>
    /// Builds a 1001-slot weighted table in which each eligible object fills about SpawnChance ×
    /// 1000 consecutive slots, so a uniform index pick approximates the chances. Fill-edge
    /// track-edge objects are left out at every step.
    /// </summary>
    private BiathlonObject[] CreateObjectArray(List<BiathlonObject> objectList)
    {
        float chanceMarker = 0;
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i].spawnType == BiathlonObject.SpawnType.TrackEdge && objectList[i].FillEdges)
                continue;

            chanceMarker += objectList[i].SpawnChance;
        }

        // When the chances sum past 1 they are scaled down in place to sum to 1; for example,
        // chances of 1.0 and 1.0 sum to 2, the multiplier is 0.5, and each becomes 0.5. A sum at
        // or below 1 is kept as it is.
        if (chanceMarker > 1)
        {
            float multiplier = 1 / chanceMarker;

            for (int i = 0; i < objectList.Count; i++)
            {
                if (objectList[i].spawnType == BiathlonObject.SpawnType.TrackEdge && objectList[i].FillEdges)
                    continue;

                objectList[i].SpawnChance = (objectList[i].SpawnChance * multiplier);
            }
        }

        // GetRandomBiathlonObject retries past null slots, so a chance sum below 1 makes empty
        // draws more likely.
        BiathlonObject[] newBiathlonObjects = new BiathlonObject[1001];

        int k = 0;
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i].spawnType == BiathlonObject.SpawnType.TrackEdge && objectList[i].FillEdges)
                continue;

            // Worked example with chances 0.5 and 0.25. The first object fills indices 0 to 498
            // and k moves to 500; the second fills 500 to 748 and k moves to 750. Indices 499 and
            // 749 to 1000 stay null.
            for (int j = 0; j < objectList[i].SpawnChance * 1000 - 1; j++)
            {
                if (newBiathlonObjects.Length < (j + k))
                {
                    Debug.Log("Error, arrayIndex + j = " + (k + j));
                    continue;
                }

                newBiathlonObjects[j + k] = objectList[i];
            }

            // k advances by the truncated slot count, so the next object starts right after this
            // object's share.
            k += (int)(objectList[i].SpawnChance * 1000);
        }

        return newBiathlonObjects;
    }

    /// <summary>
    /// Walks every integer z, and for each fill-edge track-edge decoration places a mirrored pair
    /// once z passes LastSpawnZ + MinSpacing. Example: LastSpawnZ 0 and MinSpacing 4 give pairs at
    /// z = 5, 10, 15 and so on. Several such objects run independently at the same z.
    /// </summary>
    private void SpawnFillEdgeObjects(List<BiathlonObject> objects)
    {
        List<BiathlonObject> decorationFillEdgeObjects = new List<BiathlonObject>();

        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].FillEdges && objects[i].spawnType == BiathlonObject.SpawnType.TrackEdge)
                decorationFillEdgeObjects.Add(objects[i]);
        }

        // With no such objects, a warning is logged and no edge markers are placed.
        if (decorationFillEdgeObjects.Count == 0)
        {
            Debug.LogWarning("ObjectSpawner.SpawnFillEdgeObjects() - Did not find any objects with following rule (objects[i].FillEdges && objects[i].spawnType == BiathlonObject.SpawnType.TrackEdge). You should have something at the edge of track so player will know track bounds. Returning.");
            return;
        }

        for (int i = 0; i < World.currentWorld.worldTotalLength; i++)
        {
            for (int j = 0; j < decorationFillEdgeObjects.Count; j++)
            {
                if (i > (decorationFillEdgeObjects[j].LastSpawnZ + decorationFillEdgeObjects[j].MinSpacing))
                {
                    // Both sides reuse one model pick. Positions start from the prefab's own
                    // position plus PositionFix, the right copy is shifted by trackWidth, and the
                    // height comes from the track noise at z. Edge pairs get no tag and no
                    // collider.
                    GameObject chosenModel = decorationFillEdgeObjects[j].GetRandomModel(_objectRandom);

                    // Left side
                    InstantiateObject(chosenModel,
                                      chosenModel.transform.position + decorationFillEdgeObjects[j].PositionFix + (Vector3.forward * i) + (Vector3.up * BiathlonNoise.GetTrackHeightValue(i)),
                                      Quaternion.Euler(chosenModel.transform.localEulerAngles + decorationFillEdgeObjects[j].RotationFix),
                                      "",
                                      false);

                    // Right side
                    InstantiateObject(chosenModel,
                                      chosenModel.transform.position + decorationFillEdgeObjects[j].PositionFix + (Vector3.right * World.currentWorld.trackWidth) + (Vector3.forward * i) + (Vector3.up * BiathlonNoise.GetTrackHeightValue(i)),
                                      Quaternion.Euler(chosenModel.transform.localEulerAngles + decorationFillEdgeObjects[j].RotationFix),
                                      "",
                                      false);

                    // The next pair of this object is spaced from this z.
                    decorationFillEdgeObjects[j].LastSpawnZ = i;
                }
            }
        }
    }

    /// <summary>
    /// Null models are logged and skipped. Otherwise the instance gets an optional trigger collider
    /// and an optional tag. It is then added to World.currentWorld.worldObjects under the key that
    /// BiathlonMath.RoundToNearestIncrementalValue returns for its z and trackLength.
    /// </summary>
    private void InstantiateObject(GameObject newObject, Vector3 spawnPos, Quaternion quaternion, string objectTag = "", bool generateCollider = false)
    {
        if (newObject == null)
        {
            Debug.LogWarning("ObjectSpawner.InstantiateObject() - Got null newObject. Intended?");
            return;
        }

        GameObject obj = (GameObject)Instantiate(newObject, spawnPos, quaternion);

        if (generateCollider)
            GenerateConvexCollider(obj);

        SetTag(obj, objectTag);


        World.currentWorld.worldObjects[BiathlonMath.RoundToNearestIncrementalValue(spawnPos.z, World.currentWorld.trackLength)].AddObject(obj);
        // Counting goes by the tag string passed in, so fill-edge pairs, which pass an empty tag,
        // are never counted.
        switch (objectTag)
        {
            case "Coin":
                CoinCount++;
                break;
            case "Obstacle":
                ObstacleCount++;
                break;
            case "Decoration":
                break;
            default:
                break;
        }
    }

    [System.Serializable]
    public class BiathlonObject
    {
        [Header("Identifications")]
        public string Tag;

        [Header("Types")]
        public SpawnType spawnType;
        public bool SpawnOnSafeLine;

        [Header("Attributes")]
        public bool CanJumpOver;
        public bool CanDuckUnder;

        [Header("Options")]
        public bool GenerateCollider;
        public bool FillEdges;
        [Tooltip("Applies only to boosters")]
        public bool OnlySpawnOnFirstZone;

        [Header("Spawn")]
        public float SpawnChance;
        /// <summary>
        /// Per-object z gap, used by both zone spawning and the fill-edge pass.
        /// </summary>
        public float MinSpacing;
        public int MinInWorld;
        /// <summary>
        /// This cap is compared against the category-wide spawned total, not a per-object count.
        /// </summary>
        public int MaxInWorld;

        [Header("Group Spawning")]
        public bool SpawnsInGroup;
        /// <summary>
        /// When set, group members after the first placed one reuse its x.
        /// </summary>
        public bool GroupOnSameX;
        [Range(1,100)]
        public int MinGroupSize;
        [Range(1,100)]
        public int MaxGroupSize;

        [Header("Models")]
        public List<GameObject> Models;

        [Header("Transform Fixes")]
        public Vector3 PositionFix;
        public Vector3 RotationFix;

        [HideInInspector]
        public float LastSpawnZ;

        /// <summary>
        /// Uniform pick from Models using the given stream. With an empty Models list,
        /// Random.Next(0, 0) returns 0 and the indexing throws.
        /// </summary>
        public GameObject GetRandomModel(System.Random objectRandom)
        {
            return Models[objectRandom.Next(0, Models.Count)];
        }

        /// <summary>
        /// Selects how SpawnBiathlonObject chooses x: lanes on the track, outside the track, just
        /// past the edges, or centred.
        /// </summary>
        public enum SpawnType
        {
            LanesOnTrack,
            OuterWorldObject,
            TrackEdge,
            FullTrackWidth
        }
    }

    public enum BiathlonObjectType
    {
        Obstacle,
        Decoration,
        Coin,
        Booster
    }

    /// <summary>
    /// Lane of the safe line; curves only move between Middle and one side.
    /// </summary>
    public enum TrackSide
    {
        Left,
        Middle,
        Right
    }

    #region Curve Stuff

    /// <summary>
    /// Draws the safe line as a LineRenderer child object with one vertex per z, lifted 0.5 above
    /// the track height so it stays visible.
    /// </summary>
    private void ShowDebugLines()
    {
        GameObject line = new GameObject("Line DEBUG");
        line.transform.position = Vector3.zero;
        line.transform.parent = this.gameObject.transform;

        LineRenderer lineRenderer = line.AddComponent<LineRenderer>();
        lineRenderer.SetVertexCount(_safeTrackPoints.Length);
        lineRenderer.SetWidth(.1f, .1f);

        for (int i = 0; i < _safeTrackPoints.Length; i++)
        {
            lineRenderer.SetPosition(i, new Vector3(_safeTrackPoints[i], BiathlonNoise.GetTrackHeightValue(i) + .5f, i));
        }
    }

    /// <summary>
    /// Fills _safeTrackPoints for every z and records each lane change as a CurvePoint. At each z,
    /// a roll from 0.00 to 1.00 in steps of 0.01 is compared with curveDistance. A curve also needs
    /// more than minCurveDistance units since the last one, counting from safeZone; for example,
    /// safeZone 20 and minCurveDistance 10 make z = 31 the earliest curve.
    /// </summary>
    private void DoTrackLine()
    {
        TrackSide lastSide = TrackSide.Middle;
        TrackSide curSide;

        int lastCurveSpawn = (int)World.currentWorld.safeZone;

        for (int i = 0; i < World.currentWorld.worldTotalLength; i++)
        {
            if (i < World.currentWorld.safeZone)
            {
                // The if/else below assigns every z again, so the final value is always the x of
                // the side in effect after any curve at that z.
                _safeTrackPoints[i] = (GetXCoordFromTrackSide(TrackSide.Middle));
            }
            else if (i > (World.currentWorld.worldTotalLength - World.currentWorld.safeZone))
            {
                _safeTrackPoints[i] = (GetXCoordFromTrackSide(lastSide));
            }

            if ((_curveRandom.Next(0, 101) / 100f) < World.currentWorld.curveDistance && (i - lastCurveSpawn) > World.currentWorld.minCurveDistance)
            {
                // Left or Right always returns to Middle, and Middle goes left or right with equal
                // odds from _objectRandom. The line therefore never jumps from one side to the
                // other in one step.
                curSide = GetRandomAdjacentTrackSide(lastSide);
                _curvePoints.Add(new CurvePoint(i, curSide, lastSide));
                lastSide = curSide;
                lastCurveSpawn = i;
                _safeTrackPoints[i] = (GetXCoordFromTrackSide(lastSide));
            }
            else
            {
                _safeTrackPoints[i] = (GetXCoordFromTrackSide(lastSide));
            }
        }
    }

    /// <summary>
    /// Chooses one of three lane x values with equal odds; with trackWidth 10 and EdgeFix 1 they
    /// are 2, 5 and 8. The choice does not consult _safeTrackPoints.
    /// </summary>
    private float GetRandomTrack()
    {
        int number = _objectRandom.Next(0, 3);

        switch (number)
        {
            case 0:
                return World.currentWorld.EdgeFix * 2;
            case 1:
                return World.currentWorld.trackWidth / 2f;
            case 2:
                return World.currentWorld.trackWidth - (World.currentWorld.EdgeFix * 2);
            default:
                Debug.LogError("ObjectSpawner.GetRandomXCoord() - _curveRandom did return something else than 0-2 values.");
                return World.currentWorld.trackWidth / 2f;
        }
    }

    private float GetRandomAdjacentXCoord(TrackSide currentPos)
    {
        if (currentPos == TrackSide.Left || currentPos == TrackSide.Right)
            return World.currentWorld.trackWidth / 2f;

        int number = _objectRandom.Next(0, 2);

        if (number == 1)
            return World.currentWorld.trackWidth - World.currentWorld.EdgeFix;

        return World.currentWorld.EdgeFix;
    }

    private TrackSide GetRandomAdjacentTrackSide(TrackSide currentPos)
    {
        if (currentPos == TrackSide.Left || currentPos == TrackSide.Right)
            return TrackSide.Middle;

        int number = _objectRandom.Next(0, 2);

        if (number == 1)
            return TrackSide.Right;

        return TrackSide.Left;
    }

    /// <summary>
    /// Maps a side to its safe-line x. With trackWidth 10 and EdgeFix 1, Left is 1, Middle is 5 and
    /// Right is 9, nearer the edges than the object lanes at 2 and 8.
    /// </summary>
    private float GetXCoordFromTrackSide(TrackSide pos)
    {
        switch (pos)
        {
            case TrackSide.Left:
                return World.currentWorld.EdgeFix;
            case TrackSide.Middle:
                return World.currentWorld.trackWidth / 2f;
            case TrackSide.Right:
                return World.currentWorld.trackWidth - World.currentWorld.EdgeFix;
            default:
                Debug.LogError("ObjectSpawner.GetXCoordFromTrackSide() - Unhandled TrackSide case " + ((int)pos) + ". Please check.");
                return World.currentWorld.trackWidth / 2f;
        }
    }

    private float GetTrackMiddleX()
    {
        return World.currentWorld.trackWidth / 2f;
    }

    /// <summary>
    /// Picks a side with equal odds, then an integer x; Next excludes its upper bound. With
    /// outerWorldWidth 30 and trackWidth 10, the left range is -30 to -1 and the right range is 10
    /// to 39.
    /// </summary>
    private float GetRandomOuterWorldX()
    {
        int number = _objectRandom.Next(0, 2);

        if (number == 0)
            return _objectRandom.Next(-World.currentWorld.outerWorldWidth, 0);
        else
            return _objectRandom.Next(World.currentWorld.trackWidth, World.currentWorld.outerWorldWidth + World.currentWorld.trackWidth);
    }

    /// <summary>
    /// Returns a point EdgeFix beyond one edge: -EdgeFix on the left or trackWidth + EdgeFix on the
    /// right.
    /// </summary>
    private float GetRandomTrackEdgeX()
    {
        int number = _objectRandom.Next(0, 2);

        if (number == 0)
            return -World.currentWorld.EdgeFix;
        else
            return World.currentWorld.trackWidth + World.currentWorld.EdgeFix;
    }

    private int FindCurvePointIndex(float z)
    {
        for (int i = 0; i < _curvePoints.Count; i++)
        {
            if (_curvePoints[i].Z == z)
                return i;
        }

        return -1;
    }
    #endregion Curve Stuff

    /// <summary>
    /// Records the z where the safe line changes side, along with the sides before and after.
    /// </summary>
    public class CurvePoint
    {
        public float Z;
        public TrackSide NewSide;
        public TrackSide OldSide;

        public CurvePoint(float z, TrackSide newSide, TrackSide oldSide)
        {
            this.Z = z;
            this.NewSide = newSide;
            this.OldSide = oldSide;
        }
    }

    /// <summary>
    /// Strict comparison: with _lastObstacleZ 40 and GlobalObstacleSpacing 10, z 50 fails and 51
    /// passes. The last z fields start at 0, so the first spawn also needs a z above the spacing.
    /// </summary>
    private bool WithinGlobalSpacingRule(BiathlonObjectType objectType, int z)
    {
        switch (objectType)
        {
            case BiathlonObjectType.Booster:
                return z > (_lastBoosterZ + GlobalBoosterSpacing) ? true : false;
            case BiathlonObjectType.Coin:
                return z > (_lastCoinZ + GlobalCoinSpacing) ? true : false;
            case BiathlonObjectType.Decoration:
                return z > (_lastDecorationZ + GlobalDecorationSpacing) ? true : false;
            case BiathlonObjectType.Obstacle:
                return z > (_lastObstacleZ + GlobalObstacleSpacing) ? true : false;
            default:
                Debug.LogWarning("ObjectSpawner.WithinGlobalSpacingRule() - Unknown objectType.");
                return false;
        }
    }

    /// <summary>
    /// Compares the category's running total with the chosen object's own MaxInWorld. Because the
    /// total is shared, an object with a lower cap stops spawning once the category as a whole
    /// reaches that cap.
    /// </summary>
    private bool WithingMaxInWorldRule(BiathlonObjectType objectType, BiathlonObject spawnObject)
    {
        switch (objectType)
        {
            case BiathlonObjectType.Booster:
                if (_boostersSpawned >= spawnObject.MaxInWorld)
                    return false;
                return true;
            case BiathlonObjectType.Coin:
                if (_coinsSpawned >= spawnObject.MaxInWorld)
                    return false;
                return true;
            case BiathlonObjectType.Obstacle:
                if (_obstaclesSpawned >= spawnObject.MaxInWorld)
                    return false;
                return true;
            case BiathlonObjectType.Decoration:
                if (_decorationsSpawned >= spawnObject.MaxInWorld)
                    return false;
                return true;
            default:
                Debug.LogWarning("ObjectSpawner.WithingMaxInWorldRule() - Unknown object type.");
                return false;
        }
    }

    /// <summary>
    /// Reuses an existing MeshCollider or adds one, then makes it a convex trigger. Unity requires
    /// convex mesh colliders for triggers, and triggers report overlaps without physically
    /// blocking.
    /// </summary>
    private void GenerateConvexCollider(GameObject newObject)
    {
        MeshCollider col = newObject.GetComponent<MeshCollider>();

        if (col == null)
        {
            col = newObject.AddComponent<MeshCollider>();
        }

        col.convex = true;
        col.isTrigger = true;
    }

    /// <summary>
    /// A null or empty tag leaves the prefab's own tag in place.
    /// </summary>
    private void SetTag(GameObject newObject, string objectTag)
    {
        if (string.IsNullOrEmpty(objectTag)) return;

        newObject.tag = objectTag;
    }
}
