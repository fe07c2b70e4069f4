using UnityEngine;

public class mainMenuScript : MonoBehaviour
{
    /// <summary>
    /// The name change object, kept here because GameObject.Find cannot reach it while inactive.
    /// </summary>
    public GameObject nameChange;
}
