/*
 * Holds inspector-assigned sprites for three bar states (disabled, active, enabled), each split
 * into left, middle and right pieces, plus a total width and step count; its Start and Update do
 * nothing.
 */
using UnityEngine;


public class ProgressBar : MonoBehaviour {

    [Space(5)]
    public Sprite Disabled_Left;
    public Sprite Disabled_Middle;
    public Sprite Disabled_Right;
    [Space(5)]
    public Sprite Active_Left;
    public Sprite Active_Middle;
    public Sprite Active_Right;
    [Space(5)]
    public Sprite Enabled_Left;
    public Sprite Enabled_Middle;
    public Sprite Enabled_Right;

    [Space(15)]
    public int TotalWidth;
    public int Steps;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
