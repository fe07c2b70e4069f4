using UnityEngine;

public class PlatformDifferences : MonoBehaviour {

    public Material SteelBG;
    public Material GoldBG;
    public TextMesh MasterText;
    public MeshRenderer MasterBG;

	// Use this for initialization
	void Start () {
        // Start text comes from the localization; the background is always the gold material here.
        MasterText.text = NewLocalization.Instance.GetText("START");
        MasterBG.material = GoldBG;
	}
}
