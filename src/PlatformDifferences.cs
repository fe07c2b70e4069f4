using UnityEngine;

public class PlatformDifferences : MonoBehaviour {

    public Material SteelBG;
    public Material GoldBG;
    public TextMesh MasterText;
    public MeshRenderer MasterBG;

	// Use this for initialization
	void Start () {
        // Start text comes from the locale table; the background is always the gold material here.
        MasterText.text = Locale.GetStringByKey("START");
        MasterBG.material = GoldBG;
	}
}
