/*
 * Holds one progress-bar layout's bar and circle images; the count reports bar images only.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkiProgressbarComponent : MonoBehaviour {

    public int ProgressbarCount
    {
        get {
            return ProgressbarImages.Length;
        }
    }

    public Image[] ProgressbarImages;
    public Image[] CircleImages;
}
