/*
 * Computes terrain heights from simplex noise using the settings and seeds on World.currentWorld.
 * The outer terrain samples 2D noise at a seeded offset. The track samples its own 1D noise, or,
 * when trackFollowsOuterWorld is set, the same 2D field along x = 0 so that track and terrain
 * meet. RegenOffsets must run once the seeds are final.
 */
using System;
using UnityEngine;
using SimplexNoise;

public static class BiathlonNoise
{
    /// <summary>
    /// These initializers read World.currentWorld, so it must be set before the class is first
    /// used.
    /// </summary>
    public static System.Random trackRandom = new System.Random(World.currentWorld.trackSeed);
    public static System.Random outerWorldRandom = new System.Random(World.currentWorld.worldSeed);

    private static float trackOffset = trackRandom.Next(0, 10000);
    private static Vector2 outerWorldOffset = new Vector2(outerWorldRandom.Next(0, 10000), outerWorldRandom.Next(0, 10000));

    public static void RegenOffsets()
    {
        trackRandom = new System.Random(World.currentWorld.trackSeed);
        outerWorldRandom = new System.Random(World.currentWorld.worldSeed);

        // Next(0, 10000) gives 0 to 9999, so one seed always yields the same offset.
        trackOffset = trackRandom.Next(0, 10000);
        outerWorldOffset = new Vector2(outerWorldRandom.Next(0, 10000), outerWorldRandom.Next(0, 10000));
    }

    public static float GetWorldHeightValue(float x, float z)
    {
        if (World.currentWorld.trackFollowsOuterWorld)
        {
            if (x < 0)
            {
                return (SimplexNoise.Noise.Generate((x + outerWorldOffset.x) / World.currentWorld.worldScale, (z + outerWorldOffset.y) / World.currentWorld.worldScale)) * World.currentWorld.worldMultiplier;
            }
            
            // Right of the track, x is shifted back by trackWidth, which cuts the strip out of the
            // noise: x = trackWidth samples the same point as x = 0, so both sides meet the track
            // at equal height.
            return (SimplexNoise.Noise.Generate((x + outerWorldOffset.x - World.currentWorld.trackWidth) / World.currentWorld.worldScale, (z + outerWorldOffset.y) / World.currentWorld.worldScale)) * World.currentWorld.worldMultiplier;

        }
        return (SimplexNoise.Noise.Generate((x + outerWorldOffset.x) / World.currentWorld.worldScale, (z + outerWorldOffset.y) / World.currentWorld.worldScale)) * World.currentWorld.worldMultiplier;
        
    }

    public static float GetTrackHeightValue(float z)
    {
        if (World.currentWorld.trackFollowsOuterWorld)
        {
            // Uses the x = 0 column that the world samples at both track edges.
            return (SimplexNoise.Noise.Generate((0f + outerWorldOffset.x) / World.currentWorld.worldScale, (z + outerWorldOffset.y) / World.currentWorld.worldScale) * World.currentWorld.worldMultiplier);
        }

        return (SimplexNoise.Noise.Generate((z + trackOffset) / World.currentWorld.trackScale) * World.currentWorld.trackMultiplier);


    }
}
