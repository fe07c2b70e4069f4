/*
 * Lets the user drag an object vertically. PressedDown starts a drag, and each frame Update adds
 * the scaled input delta to an offset clamped to minY and maxY, placing the object at its start
 * height plus that offset until input is released. With automatic bounds, half a second after
 * Start maxY and the BoxCollider are fitted to the combined renderer height.
 */
using UnityEngine;

public class ScrollableView : MonoBehaviour {
	
	public bool scrollingThis;
	public float minY;
	public float maxY;

	public float maxYExtra;
	float offset;
	float origY;

	public bool getBoundsAutomatically = true;

	// Use this for initialization
	void Start () {
	
		// Captured once; every position is this height plus the offset.
		origY = transform.position.y;

		if(getBoundsAutomatically)
			Invoke("GetBoundsDelayed",0.5f);

		
	}


	void GetBoundsDelayed()
	{
		var rendererBounds = Utils.GetCombinedRendererBounds(transform);
		// The scroll range is the content height plus the extra; the clamp keeps it from going
		// below 0.
		maxY = rendererBounds.size.y + maxYExtra;
		maxY = Mathf.Clamp(maxY,0,999999);

		BoxCollider bc = GetComponent<BoxCollider>();
		bc.size = new Vector3(GetComponent<BoxCollider>().size.x,rendererBounds.size.y,bc.size.z);
		bc.center = new Vector3(bc.center.x,rendererBounds.center.y - bc.transform.position.y,bc.center.z);
	}

	public float test;
	void GetBoundsDelayedTest()
	{
		var rendererBounds = Utils.GetCombinedRendererBounds(transform);
		maxY = rendererBounds.size.y + maxYExtra;
		maxY = Mathf.Clamp(maxY,0,999999);

		BoxCollider bc = GetComponent<BoxCollider>();
		bc.size = new Vector2(GetComponent<BoxCollider>().size.x,rendererBounds.size.y);
		bc.center = new Vector2(bc.center.x,rendererBounds.center.y - bc.transform.position.y);

		GameObject player = null;
		player = GameObject.FindGameObjectWithTag("Player");


		if(resultMenu.instance.position > 5 && player!=null)
		{
			test = transform.position.y + -player.transform.position.y;
			transform.position = new Vector3 (transform.position.x, test, transform.position.z);

			if(resultMenu.instance.position == 51)
			{
				transform.position = new Vector3 (transform.position.x, test-2, transform.position.z);
			}
		}
	}


	void OnDrawGizmosSelected() {
		var rendererBounds = Utils.GetCombinedRendererBounds(transform);

		Gizmos.DrawWireCube(rendererBounds.center,rendererBounds.size);
		
	}

	
	public void PressedDown () {
		scrollingThis = true;
	}
	
	// Update is called once per frame
	void Update () {

		if(SimpleInput.instance.justReleased)
			scrollingThis = false;

		if(scrollingThis == false)
			return;

		// Scales the drag: a delta of 100 moves the offset by 2.
		offset+=SimpleInput.instance.controlPosDelta.y/50;

		offset = Mathf.Clamp(offset,minY,maxY);

		transform.position = new Vector3(transform.position.x,offset + origY,transform.position.z);
	}
}
