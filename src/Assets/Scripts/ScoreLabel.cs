/*
 * Animates the final-score label. On Start, three coroutines run together: one scales it from 0.1
 * to 1, one fades its canvas group in, and one cycles the text hue. Clicked fades the screen and
 * loads the title scene only after that fade finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreLabel : MonoBehaviour {

	public Text label = null;
	public CanvasGroup opacity = null;

	[Header("Config")]
	public Fade fade;
	public string titleScreenName = "Title Screen";
	public float fadeSpeed = 1;
	public float rainbowSpeed = 0.1f;

	void Start() {
		StartCoroutine(ScaleIn());
		StartCoroutine(FadeIn());
		StartCoroutine(Rainbow());
	}

	private IEnumerator ScaleIn() {

		float t = 0;

		// Growth ends when the x scale reaches 1, which happens because Lerp clamps t. With
		// fadeSpeed 1 this takes about a second.
		while(transform.localScale.x < 1) {
			float newScale = Mathf.Lerp(0.1f, 1, t);
			transform.localScale = new Vector3(newScale, newScale, newScale);
			t += Time.deltaTime * fadeSpeed;
			yield return null;
		}
	}

	private IEnumerator FadeIn() {

		float t = 0;

		while(opacity.alpha != 1) {
			opacity.alpha = Mathf.Lerp(0, 1, t);
			t += Time.deltaTime * fadeSpeed;
			yield return null;
		}
	}

	private IEnumerator Rainbow() {

		float t = 0;

		while(enabled) {
			label.color = GetColor.getColorFromHSV(t);
			// The hue wraps with % 1, so rainbowSpeed 0.1 cycles through every hue in 10 seconds.
			t = (t + Time.deltaTime * rainbowSpeed) % 1;
			yield return null;
		}
	}

	public void Clicked() {
		fade.gameObject.SetActive (true);
		// The scene named by titleScreenName is loaded inside the callback, after the fade reaches
		// full alpha.
		fade.In(fadeSpeed, () => SceneManager.LoadScene(titleScreenName) );
	}
}
