/*
 * On start, asks the shared WeatherControl instance to apply the weather, doing nothing when there
 * is none; Start reads none of the terrain, effect or skybox fields set on this component.
 */
using UnityEngine;

public class SeasonSceneSelector : MonoBehaviour
{
    public Transform TerrainWinter;
    public Transform TerrainSummer;
    public Transform BackgroundWinter;
    public Transform BackgroundSummer;
    public Transform Rain;
    public Transform Snow;
    public Transform SceneLight;

    public Material skyboxclear;
    public Material skyboxfog;
    public Material skyboxevening;
    public Material skyboxnight;

    public Transform RainGroundEffect;
    public Transform LightningEffect;

    // Use this for initialization
    void Start()
    {
        if (WeatherControl.Instance == null)
            return;

        WeatherControl.Instance.SetWeather();
    }
    
}
