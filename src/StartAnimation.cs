using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "startAnimation" scene: after the animation, the range World.nextPosition names is loaded.
/// </summary>
public class StartAnimation : MonoBehaviour
{
    public float AnimationTime = 3f;

    void Start()
    {
        Invoke("LoadRange", AnimationTime);
    }

    void LoadRange()
    {
        SceneManager.LoadScene(World.nextPosition == World.PositionType.Prone ? "pronePositionLevel" : "standPositionLevel");
    }
}
