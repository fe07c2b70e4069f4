using UnityEngine;

/// <summary>
/// Run-wide counters shared by the skiing and shooting scenes; static, so they outlive scene loads.
/// </summary>
public static class Counter
{
    public static int roundCounter;
    public static int score;
    public static int shots;
    public static int faults;
    public static int roundHits;
    public static int levelCoins;
    public static int targetMisses;
    public static int machinegunMisses;
    public static int level;

    public static float timer;
    public static float timerCoin;

    /// <summary>
    /// Adds coins to this level's count and to the saved "goldCoins" total.
    /// </summary>
    public static void UpdateCoins(int coins)
    {
        levelCoins += coins;
        PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") + coins);
    }
}
