using UnityEngine;

/// <summary>
/// On "Difficulty buttons": each stage shows its play button once reached (the saved
/// "CurrentStage"), else its lock button, whose press opens the popup.
/// </summary>
public class DifficultyLock : MonoBehaviour
{
    public bool showPopup;
    public TextMesh PopUpText;
    public GameObject Popup;

    /// <summary>
    /// One entry per stage from rookie to master; rookie has no lock button.
    /// </summary>
    public GameObject[] PlayButtons;
    public GameObject[] LockButtons;

    void Start()
    {
        int reached = PlayerPrefs.GetInt("CurrentStage");

        for (int i = 0; i < PlayButtons.Length; i++)
        {
            PlayButtons[i].SetActive(i <= reached);
            if (LockButtons[i] != null)
                LockButtons[i].SetActive(i > reached);
        }
    }

    void Update()
    {
        if (showPopup)
        {
            showPopup = false;
            Popup.SetActive(true);
        }
    }
}
