using UnityEngine;

public class ScrollFix : MonoBehaviour
{
    private RectTransform rectTransform;
	// Use this for initialization
	void Start () {
        rectTransform = (RectTransform)transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
