/*
 * Holds the player's medkits, speed upgrades and hurt flag, and derives from the current
 * Progression stage both the world movement speed and a display speed for the animator. Stats are
 * loaded in Start, so other components should read them only after that.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats Instance;
    public int MedKits;
    public int SpeedUpgrades;
    public bool Hurt;

    public float PlayerMovementSpeed
    {
        get
        {
            // Speed is 6 × stage multiplier, times the hurt ratio when hurt; for example, Pro
            // gives 6 × 1.26 = 7.56, or 7.56 × 0.65 ≈ 4.91 when hurt.
            var speed = 6f;

            if (Hurt)
                return speed * _playerMovementMultiplier * PhysicsMovement.Instance.HurtSlowdownRatio;

            return speed * _playerMovementMultiplier;
        }
    }

    public int NormalizedPlayerMovementSpeed
    {
        get
        {
            // Fixed per-stage values, which PhysicsMovement divides by 16 for the animator.
            switch (Progression.PlayerCurrentStage)
            {
                case Progression.Stages.Rookie:
                    if (Hurt)
                        return 10;

                    return 16;

                case Progression.Stages.Challenger:
                    if (Hurt)
                        return 10;

                    return 16;

                case Progression.Stages.Pro:
                    if (Hurt)
                        return 11;

                    return 18;
                
                case Progression.Stages.ProPlus:
                    if(Hurt)
                        return 13;
                    
                        return 20;
                        
                case Progression.Stages.Master:
                    if(Hurt)
                        return 14;
                    
                        return 22;
                    
                    
                default:
                    Debug.LogError("Unable to get current stage for calculating speed for UI");

                    if (Hurt)
                        return 10;

                    return 16;
            }
        }
    }

    private void GetStats()
    {
        SpeedUpgrades = PlayerPrefs.HasKey("SpeedUpgrades") ? PlayerPrefs.GetInt("SpeedUpgrades") : 0;

        // The first shooting reloads medkits from PlayerPrefs and seeds Progression. Later
        // shootings take the carried count, so medkits spent earlier stay spent.
        if (Progression.PlayerCurrentShooting == 1)
        {
            MedKits = PlayerPrefs.HasKey("MedkitUpgrades") ? PlayerPrefs.GetInt("MedkitUpgrades") : 0;
            Progression.CurrentMedkits = MedKits;
        }
        else
        {
            MedKits = Progression.CurrentMedkits;
        }
    }

    private float _playerMovementMultiplier
    {
        get
        {
            // An unknown stage logs an error and falls back to the Rookie multiplier.
            switch (Progression.PlayerCurrentStage)
            {
                case Progression.Stages.Rookie:
                    return 1.16f;

                case Progression.Stages.Challenger:
                    return 1.16f;

                case Progression.Stages.Pro:
                    return 1.26f;

                case Progression.Stages.ProPlus:
                    return 1.37f;

                case Progression.Stages.Master:
                     return 1.48f;
                    
                default:
                    Debug.LogError("Unable to get current stage for calculating speed multiplier");
                    return 1.16f;
            }
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GetStats();
    }
}
