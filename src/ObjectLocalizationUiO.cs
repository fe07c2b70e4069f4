using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates a fixed set of scene objects once, when Start runs; later language changes are not
/// applied.
/// </summary>
public class ObjectLocalizationUiO : MonoBehaviour
{
    //array of ui elements containing data of what localization to use
    [System.Serializable]
    public class UiElement
    {
        public string id;       //this id is used when fetching correct translation
        public GameObject text;     //this is what we want to translate ui.Text or TextMesh object provide
    }
   
    public UiElement[] UiElements;

    void Start()
    {
        ApplyText();
    }

    //translate the texts of these UiElements
    void ApplyText() {

        //no localization class created yet
        if (NewLocalization.Instance == null) {
            return;
        }

        //translate all the ui.Texts / TextMesh fields in UiElements attribute
        foreach(UiElement ui in UiElements)
        {
            // TextMesh is checked before ui.Text, so an object carrying both gets only its
            // TextMesh translated; a null text reference throws here.
            if (ui.text.GetComponent<TextMesh>() != null)
            {
                ui.text.GetComponent<TextMesh>().text =
                    NewLocalization.Instance.GetText(ui.id);
            }
            else if (ui.text.GetComponent<Text>() != null)
            {
                ui.text.GetComponent<Text>().text =
                NewLocalization.Instance.GetText(ui.id);
            }
            else
            {
                Debug.LogError("Unable to identify object type, can't translate to right language. Binded id: "+ui.id);
            }
        }
    }
}
