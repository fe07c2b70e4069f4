using UnityEngine;

/// <summary>
/// The old results screen's state on its main camera.
/// </summary>
public class resultMenu : MonoBehaviour
{
    public static resultMenu instance;

    /// <summary>
    /// The player's place in the result list.
    /// </summary>
    public int position;
    public bool showingInfo;

    public GameObject Info;
    public GameObject GradeChange;
    public GameObject Buttons;
    public GameObject ResultList;

    void Awake()
    {
        instance = this;
    }
}
