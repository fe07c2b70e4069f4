using UnityEngine;

/// <summary>
/// Fades the screen in (direction -1) or out (direction 1) over fadeTime seconds.
/// </summary>
public class CameraFading : MonoBehaviour
{
    public Texture2D fadeOutTexture;
    public float fadeTime = 0.8f;

    private float alpha = 1.0f;
    private int fadeDir = -1;

    void OnGUI()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * Time.deltaTime / fadeTime);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    /// <summary>
    /// Returns the fade's length in seconds.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeTime;
    }
}
