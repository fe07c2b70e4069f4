using UnityEngine;

/// <summary>
/// Keeps the weather across scenes and shows the scene's rain or snow to match it.
/// </summary>
public class WeatherControl : MonoBehaviour
{
    public static WeatherControl Instance;

    public enum Weather
    {
        Clear,
        Rain,
        Snow
    }

    public Weather CurrentWeather;

    public GameObject Rain;
    public GameObject Snow;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void GenerateNewWather()
    {
        CurrentWeather = (Weather)Random.Range(0, 3);
    }

    public void SetClearWeather()
    {
        CurrentWeather = Weather.Clear;
    }

    /// <summary>
    /// The objects belong to the scene, so they are missing until PhysicsMovement finds them.
    /// </summary>
    public void SetWeather()
    {
        if (Rain != null)
            Rain.SetActive(CurrentWeather == Weather.Rain);
        if (Snow != null)
            Snow.SetActive(CurrentWeather == Weather.Snow);
    }
}
