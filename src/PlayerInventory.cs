using UnityEngine;

/// <summary>
/// Inventory read from PlayerPrefs, with DefaultInventory values used for missing keys.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    private static PlayerInventory _inventory;

    public int Medkits;
    public int SpeedUpgrade;
    public int MagnetTime;

    /// <summary>
    /// Loads the saved values as soon as the component is added.
    /// </summary>
    private void Awake()
    {
        GetSavedInventory();
    }

    /// <summary>
    /// Created on its own object on first access and cached after that.
    /// </summary>
    public static PlayerInventory Instance
    {
        get
        {
            if (_inventory == null) _inventory = new GameObject("PlayerInventory").AddComponent<PlayerInventory>();

            return _inventory;
        }
    }

    private void GetSavedInventory()
    {
        if (PlayerPrefs.HasKey("MedKitAmount"))
            Medkits = PlayerPrefs.GetInt("MedKitAmount");
        else
            Medkits = DefaultInventory.MedKits;
        if (PlayerPrefs.HasKey("SpeedUpgrade"))
            SpeedUpgrade = PlayerPrefs.GetInt("SpeedUpgrade");
        else
            SpeedUpgrade = DefaultInventory.SpeedUpgrade;
        if (PlayerPrefs.HasKey("MagnetTime"))
            MagnetTime = PlayerPrefs.GetInt("MagnetTime");
        else
            MagnetTime = DefaultInventory.MagnetTime;
    }

    /// <summary>
    /// Values used when no saved key exists: 1 medkit, 0 speed upgrades, magnet time 5.
    /// </summary>
    public static class DefaultInventory
    {
        public static int MedKits = 1;
        public static int SpeedUpgrade;
        public static int MagnetTime = 5;
    }
}
