/*
 * Collects a player name and phone number through two IMGUI text fields drawn over points in the
 * 3D scene. Each field shows a placeholder (defaultName, defaultPhone) while it is empty and
 * unfocused. On every repaint, OnGUI keeps the placeholders in step with focus and hides both
 * error notices as soon as either field is focused. SubmitName validates the values it is given,
 * not the fields directly, using Utils.CheckNameLegality and Utils.CheckPhoneLegality. Only when
 * both pass are they written to PlayerPrefs and the object hidden; otherwise each failing value
 * gets a message on its own notifier, in the language chosen by "SelectedLanguage".
 */
using System;
using UnityEngine;

public class NamePrompt : MonoBehaviour
{
    public string stringToEdit;
    public string stringToEditPhone;
    public GUISkin skin;
    public Vector2 targetWorldCoordinates;
    public Vector2 targetWorldCoordinatesPhone;

    public int origFontSize;
    public TextMesh nameInvalidNotifier;
    public TextMesh nameInvalidNotifierPhone;

    /// <summary>
    /// These are the placeholder texts; a field holding exactly one of them is cleared when it
    /// gains focus.
    /// </summary>
    public string defaultName = "Anonymous";
    public string defaultPhone = "+358";

    public float origHeight = 800f;

    void Awake()
    {
    }

    void Start()
    {
        origFontSize = skin.textField.fontSize;
    }

    void Update()
    {

    }

    void OnGUI()
    {
        //Resize fonts depending on screen size
        GUI.skin = skin;
        // This uses integer division: a 1200-pixel-wide screen gives a 40-point font and fields of
        // 480 by 60 pixels.
        GUI.skin.textField.fontSize = Screen.width / 30;

        // Placing text field on screen next to name and phone number; screen y counts from the
        // bottom, GUI y from the top
        // Placing next to the 3D name box
        Vector3 objectWorldPos = targetWorldCoordinates;
        Vector2 nameScreenPos = Camera.main.WorldToScreenPoint(objectWorldPos);
        nameScreenPos.y = Screen.height - nameScreenPos.y;

        // Placing next to the 3D phone number box
        Vector3 objectWorldPhone = targetWorldCoordinatesPhone;
        Vector2 phoneScreenPos = Camera.main.WorldToScreenPoint(objectWorldPhone);
        phoneScreenPos.y = Screen.height - phoneScreenPos.y;

        // Name
        GUI.SetNextControlName("PLAYERNAME");
        // Both fields cap their text at 15 characters; the control names set just before each
        // field let the focus checks below tell them apart.
        stringToEdit = GUI.TextField(new Rect(nameScreenPos.x, nameScreenPos.y, Screen.width / 2.5f, Screen.width / 20), stringToEdit, 15);

        // Phone 
        GUI.SetNextControlName("PLAYERPHONE");
        stringToEditPhone = GUI.TextField(new Rect(phoneScreenPos.x, phoneScreenPos.y, Screen.width / 2.5f, Screen.width / 20), stringToEditPhone, 15);


        // Focus is read only on repaint, so each clearing or restoring happens at most once per
        // drawn frame, and the change shows on the next draw.
        if (Event.current.type == EventType.repaint)
        {
            if (GUI.GetNameOfFocusedControl() == ("PLAYERNAME"))
            {
                // Clearing the placeholder on focus lets the player type without deleting it
                // first; if they leave the field empty, the else branch below puts it back.
                if (stringToEdit == defaultName)
                {
                    stringToEdit = String.Empty;
                }
                print("noes");

                // Focusing either field hides both notices, not only the one for that field.
                nameInvalidNotifier.gameObject.SetActive(false);
                nameInvalidNotifierPhone.gameObject.SetActive(false);
            }
            else
            {
                if (stringToEdit == string.Empty)
                {
                    stringToEdit = defaultName;
                }
            }

            if (GUI.GetNameOfFocusedControl() == ("PLAYERPHONE"))
            {
                if (stringToEditPhone == defaultPhone)
                {
                    stringToEditPhone = String.Empty;
                }
                print("noes2");

                nameInvalidNotifier.gameObject.SetActive(false);
                nameInvalidNotifierPhone.gameObject.SetActive(false);
            }
            else
            {
                if (stringToEditPhone == string.Empty)
                {
                    stringToEditPhone = defaultPhone;
                }
            }
        }
    }

    /// <summary>
    /// Both name and phone must pass before anything is saved, so a valid name is not stored while
    /// the phone is rejected.
    /// </summary>
    public void SubmitName(string name, string phone)
    {
        NameValidationResult resultName = Utils.CheckNameLegality(name);
        NameValidationResult resultPhone = Utils.CheckPhoneLegality(phone);

        if (resultName == NameValidationResult.OK && resultPhone == NameValidationResult.OK)
        {
            PlayerPrefs.SetString("Username", name);
            PlayerPrefs.SetString("Phone", phone);
            transform.gameObject.SetActive(false);
        }
        else
        {
            // The name notice is touched only when the submission fails; with a valid name it
            // keeps whatever state it had.
            if (resultName != NameValidationResult.OK)
            {
                nameInvalidNotifier.gameObject.SetActive(true);
            }

            switch (resultName)
            {
                case NameValidationResult.TooShort:
                    if (PlayerPrefs.GetInt("SelectedLanguage") == (int)0)
                    {
                        nameInvalidNotifier.text = "Name is too short.";
                    }
                    else
                    {
                        nameInvalidNotifier.text = "Nimi on liian lyhyt.";
                    }
                    break;
                case NameValidationResult.TooLong:
                    if (PlayerPrefs.GetInt("SelectedLanguage") == (int)0)
                    {
                        nameInvalidNotifier.text = "Name is too long.";
                    }
                    else
                    {
                        nameInvalidNotifier.text = "Nimi on liian pitk\xE4.";
                    }
                    break;
                case NameValidationResult.IllegalCharacters:
                    if (PlayerPrefs.GetInt("SelectedLanguage") == (int)0)
                    {
                        nameInvalidNotifier.text = "Name has illegal characters.";
                    }
                    else
                    {
                        nameInvalidNotifier.text = "Nimess\xE4 on kiellettyj\xE4 kirjaimia.";
                    }
                    break;
            }
        }

        // This check sits outside the else, but after a successful save resultPhone is OK, so
        // nothing here runs in that case. A failing phone shows its notice whether or not the name
        // passed.
        if (resultPhone != NameValidationResult.OK)
        {
            nameInvalidNotifierPhone.gameObject.SetActive(true);
        }

        // For example, a phone judged TooShort with "SelectedLanguage" 0 gets the English
        // too-short text and shows the notice.
        switch (resultPhone)
        {
            case NameValidationResult.TooShort:
                if (PlayerPrefs.GetInt("SelectedLanguage") == (int)0)
                {
                    nameInvalidNotifierPhone.text = "Phone number is too short.";
                }
                else
                {
                    nameInvalidNotifierPhone.text = "Puhelinnumero on liian lyhyt.";
                }
                break;
            case NameValidationResult.TooLong:
                if (PlayerPrefs.GetInt("SelectedLanguage") == (int)0)
                {
                    nameInvalidNotifierPhone.text = "Phone number is too long.";
                }
                else
                {
                    nameInvalidNotifierPhone.text = "Puhelinnumero on liian pitk\xE4.";
                }
                break;
            case NameValidationResult.IllegalCharacters:
                if (PlayerPrefs.GetInt("SelectedLanguage") == (int)0)
                {
                    nameInvalidNotifierPhone.text = "Phone number has illegal characters.";
                }
                else
                {
                    nameInvalidNotifierPhone.text = "Puhelinnumerossa on v\xE4\xE4ri\xE4 merkkej\xE4.";
                }
                break;
        }

        print("switch testi");
    }

    void OnApplicationQuit()
    {
    }

}
