/*
 * Each physics step shows the saved extraBullets count as "x" plus the number.
 */
using UnityEngine;

public class ShootingExtraBullet : MonoBehaviour {

	void FixedUpdate () {

		TextMesh text = this.transform.GetComponent<TextMesh> ();
		text.text = "x" + PlayerPrefs.GetInt ("extraBullets");

	}
}
