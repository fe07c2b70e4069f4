using UnityEngine;

/// <summary>
/// The pointer for scrolling: whether it was released this frame and how far it moved.
/// </summary>
public class SimpleInput : MonoBehaviour
{
    public static SimpleInput instance;

    public bool justReleased;
    public Vector2 controlPosDelta;

    private Vector2 _lastPosition;

    void Awake()
    {
        instance = this;
        _lastPosition = Input.mousePosition;
    }

    void Update()
    {
        justReleased = Input.GetMouseButtonUp(0);

        Vector2 position = Input.mousePosition;
        controlPosDelta = position - _lastPosition;
        _lastPosition = position;
    }
}
