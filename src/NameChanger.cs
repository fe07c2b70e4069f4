/*
 * Lets the player edit their saved username in an IMGUI text field drawn over a point in the 3D
 * scene. The field starts from the "Username" PlayerPrefs value and is reset to it whenever the
 * object is disabled. SubmitName either stores the text and hides the object, or shows an error
 * message on nameInvalidNotifier. Messages are in English when "SelectedLanguage" is 0 and in the
 * other language otherwise.
 */
using UnityEngine;

public class NameChanger : MonoBehaviour
{
    public string stringToEdit;
    public GUISkin skin;
    public Vector2 targetWorldCoordinates;

    public int origFontSize;
    public TextMesh nameInvalidNotifier;

    public float origHeight = 800f;

    void Start()
    {
        stringToEdit = PlayerPrefs.GetString("Username");
        origFontSize = skin.textField.fontSize;
    }

    void OnDisable()
    {
        // Dropping unsaved edits here means the field again holds the stored name the next time
        // the object is shown.
        stringToEdit = PlayerPrefs.GetString("Username");
    }

    void OnGUI()
    {
        //Resize fonts depending on screen size
        GUI.skin = skin;
        // This uses integer division, so a 1920-pixel-wide screen gives a 64-point font, and the
        // field below is then 768 by 96 pixels.
        GUI.skin.textField.fontSize = Screen.width / 30;

        //Placing next to the 3D name box; screen y counts from the bottom, GUI y from the top
        Vector3 objectWorldPos = targetWorldCoordinates;
        // WorldToScreenPoint returns a Vector3; assigning it to a Vector2 keeps x and y and drops
        // the depth.
        Vector2 nameScreenPos = Camera.main.WorldToScreenPoint(objectWorldPos);
        nameScreenPos.y = Screen.height - nameScreenPos.y;

        GUI.SetNextControlName("NAME");
        // The last argument caps the text at 23 characters.
        stringToEdit = GUI.TextField(new Rect(nameScreenPos.x, nameScreenPos.y, Screen.width / 2.5f, Screen.width / 20), stringToEdit, 23);

        // This is checked only on repaint events; once the field is focused the error notice is
        // hidden, so an old message does not stay up while the player edits.
        if (Event.current.type == EventType.repaint && GUI.GetNameOfFocusedControl() == ("NAME"))
        {
            nameInvalidNotifier.gameObject.SetActive(false);
        }
    }

    public void SubmitName()
    {
        NameValidationResult result = Utils.CheckNameLegality(stringToEdit);

        if (result == NameValidationResult.OK)
        {
            PlayerPrefs.SetString("Username", stringToEdit);
            transform.gameObject.SetActive(false);
        }
        else
        {
            if (result != NameValidationResult.OK)
            {
                nameInvalidNotifier.gameObject.SetActive(true);
            }

            
            // Only the three failure values set a message; any other result leaves the notifier's
            // previous text.
            switch (result)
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
    }
}
