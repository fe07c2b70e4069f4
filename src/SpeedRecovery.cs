using UnityEngine;

/// <summary>
/// While the player is hurt they are slowed. With speed upgrades they recover after
/// SpeedRecoveryTime seconds (BaseRecoveryTime shared by the upgrades); with none
/// SpeedRecoveryTime is 0 and they stay slowed.
/// </summary>
public class SpeedRecovery : MonoBehaviour
{
    public static bool Slowed;
    public static float SpeedRecoveryTime;
    public static float SlowTimer;

    public float BaseRecoveryTime = 10f;

    void Update()
    {
        int upgrades = PlayerStats.Instance.SpeedUpgrades;
        SpeedRecoveryTime = upgrades > 0 ? BaseRecoveryTime / upgrades : 0f;

        if (!PlayerStats.Instance.Hurt)
        {
            Slowed = false;
            SlowTimer = 0;
            return;
        }

        Slowed = true;
        SlowTimer += Time.deltaTime;

        if (SpeedRecoveryTime > 0 && SlowTimer >= SpeedRecoveryTime)
        {
            PlayerStats.Instance.Hurt = false;
            Slowed = false;
            SlowTimer = 0;
        }
    }
}
