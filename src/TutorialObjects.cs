using System.Collections;
using UnityEngine;

/// <summary>
/// The first launch's fixed layout: each object stands on the tutorial track at its place.
/// </summary>
public class TutorialObjects : MonoBehaviour
{
    [System.Serializable]
    public class TutorialObject
    {
        public GameObject Model;
        /// <summary>
        /// x and z on the track; y is added to the track height there.
        /// </summary>
        public Vector3 Position;
    }

    public TutorialObject[] Objects;

    public void Generate()
    {
        var placed = new GameObject[Objects.Length];
        for (int i = 0; i < Objects.Length; i++)
        {
            Vector3 position = Objects[i].Position + Vector3.up * BiathlonNoise.GetTrackHeightValue(Objects[i].Position.z);
            placed[i] = (GameObject)Instantiate(Objects[i].Model, position, Objects[i].Model.transform.rotation);
        }

        StartCoroutine(Register(placed));
    }

    /// <summary>
    /// World makes its sections right after Generate, so the objects join them a frame later.
    /// </summary>
    private IEnumerator Register(GameObject[] placed)
    {
        yield return null;

        foreach (GameObject tutorialObject in placed)
        {
            float section = BiathlonMath.RoundToNearestIncrementalValue(tutorialObject.transform.position.z, World.currentWorld.trackLength);
            World.currentWorld.worldObjects[section].AddObject(tutorialObject);
        }
    }
}
