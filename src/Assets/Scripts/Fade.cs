/*
 * Animates a UI image's alpha toward 0 (Out) or toward 1 (In) in a coroutine, then runs an
 * optional callback. Other scripts use In with a callback to change scene or show results once the
 * screen is covered.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fade : MonoBehaviour{

	public Image fadeImage = null;
	public bool fadeOnStart = false;

	void Start() {
		// Fade screen in when level is loaded
		if(fadeOnStart) {
			Out ();
		}
	}

	public void Out(float speed = 1, System.Action callback = null) {
		StartCoroutine(FadeTo(0, speed, callback));
	}

	public void In(float speed = 1, System.Action callback = null) {
		StartCoroutine(FadeTo(1, speed, callback));
	}

	private IEnumerator FadeTo(float target, float speed, System.Action callback) {
		// Store the original color for lerping
		Color origColor = fadeImage.color;

		float time = 0;

		// The loop ends only when alpha equals the target exactly. That happens because Lerp
		// returns the target once time reaches 1; at speed 1 this takes about one second.
		while(fadeImage.color.a != target) {

			Color imageCol = fadeImage.color;
			imageCol.a = Mathf.Lerp(origColor.a, target, time);
			fadeImage.color = imageCol;

			time += Time.deltaTime * speed;

			yield return null;
		}

		if(callback != null) {
			callback();
		}
	}
}
