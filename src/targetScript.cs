using UnityEngine;

/// <summary>
/// The aim the shooter casts from: recoil lifts it, and after a hit it moves on to the next target.
/// </summary>
public class targetScript : MonoBehaviour
{
    public static targetScript instance;

    public float recoilStep = 0.25f;
    public float targetSpacing = 2f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Six steps up; the shooters schedule six recoilMoveBack calls to come down again.
    /// </summary>
    public void recoilMove()
    {
        transform.position += Vector3.up * recoilStep * 6;
    }

    public void recoilMoveBack()
    {
        transform.position -= Vector3.up * recoilStep;
    }

    public void moveTarget()
    {
        transform.position += Vector3.right * targetSpacing;
    }

    public void moveTarget2()
    {
        transform.position += Vector3.right * targetSpacing * 2;
    }
}
