/*
 * Each physics step writes Counter.faults into this object's TextMesh as plain text.
 */
using UnityEngine;

public class ShootingFaultCounter : MonoBehaviour {

	void FixedUpdate () {

		TextMesh text = this.transform.GetComponent<TextMesh> ();
		text.text = string.Empty + Counter.faults;

	}
}
