using UnityEngine;

/// <summary>
/// The shop and settings screen's main camera script.
/// </summary>
public class SettingsMenu : MonoBehaviour
{
    /// <summary>
    /// Set by a purchase without enough coins; opens the popup.
    /// </summary>
    public bool showPopup;
    public GameObject Popup;
    public GameObject NameChange;

    void Update()
    {
        if (showPopup)
        {
            showPopup = false;
            Popup.SetActive(true);
        }
    }

    public void ChangeName()
    {
        NameChange.SetActive(true);
    }
}
