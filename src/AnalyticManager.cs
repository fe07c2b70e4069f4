/*
 * Each method makes a single Analytics.CustomEvent call. It names the event with a fixed string
 * and packs its arguments into a new dictionary, with each argument under a key matching its
 * parameter name. Nothing is kept between calls, so the methods can be called in any order and any
 * number of times.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's named analytics events with their values.
/// </summary>
public static class AnalyticManager
{
    public static void OpensRMShop(string from)
    {
        Analytics.CustomEvent("opensRMShop", new Dictionary<string, object> { { "from", from } });
    }

    public static void AddCoins(int coins)
    {
        Analytics.CustomEvent("addCoins", new Dictionary<string, object> { { "coins", coins } });
    }

    /// <summary>
    /// The fourteen arguments become fourteen event parameters, so one event holds every value used
    /// to set up the level; the ints and floats are boxed as objects.
    /// </summary>
    public static void StartSkiingLevel(int level, int round, int worldSeed, int trackSeed, int curveSeed, int objectSeed,
        float worldScale, float trackScale, float worldMultiplier, float trackMultiplier, int curveDistance,
        float minCurveDistance, float safeZone, float playerMovementSpeed)
    {
        Analytics.CustomEvent("startSkiingLevel", new Dictionary<string, object>
        {
            { "level", level }, { "round", round }, { "worldSeed", worldSeed }, { "trackSeed", trackSeed },
            { "curveSeed", curveSeed }, { "objectSeed", objectSeed }, { "worldScale", worldScale },
            { "trackScale", trackScale }, { "worldMultiplier", worldMultiplier }, { "trackMultiplier", trackMultiplier },
            { "curveDistance", curveDistance }, { "minCurveDistance", minCurveDistance }, { "safeZone", safeZone },
            { "playerMovementSpeed", playerMovementSpeed }
        });
    }

    public static void CompleteSkiingLevel(int level, int round)
    {
        Analytics.CustomEvent("completeSkiingLevel", new Dictionary<string, object> { { "level", level }, { "round", round } });
    }

    /// <summary>
    /// The same as CompleteSkiingLevel, plus the shot count for the round.
    /// </summary>
    public static void CompleteShootingLevel(int level, int round, int shots)
    {
        Analytics.CustomEvent("completeShootingLevel", new Dictionary<string, object> { { "level", level }, { "round", round }, { "shots", shots } });
    }
}
