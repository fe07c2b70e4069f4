/*
 * Fades an Image's alpha up and down in a coroutine while a flag stays set. StartFlash sets the
 * flag and starts the loop. StopFlash clears it, so the loop exits and sets the alpha to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Flashing : MonoBehaviour {		
	
	[Range(1, 100)]
	public int FlashSpeed;
	public Image ScreenImage;

	private bool flash = false; //Start flashing or not

	public void StartFlash() {
		flash = true;
		StartCoroutine(StartFlashing ());
	}

	public void StopFlash() {
		flash = false;

		Color col = ScreenImage.color;
		col.a = 0.0f;
	}

	private IEnumerator StartFlashing() {
		Color startColor = ScreenImage.color;
		bool decrease = true;
		while (flash) {
			if (decrease) {
				// Each step moves alpha by 0.001 × FlashSpeed (0.01 at FlashSpeed 10). Alpha is
				// not clamped, so the direction flips only once it has reached 1 or passed 0.
				startColor.a -= 0.01f * FlashSpeed / 10;
			} else {
				startColor.a += 0.01f * FlashSpeed / 10;
			}

			ScreenImage.color = startColor;

			if (startColor.a >= 1) {
				decrease = true;
			} else if (startColor.a <= 0) {
				decrease = false;
			}
				
			yield return new WaitForSeconds(0.003921569f / (FlashSpeed / 10f));
		}

		startColor.a = 0.0f;
		ScreenImage.color = startColor;
	}


}
