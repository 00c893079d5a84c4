/*
 * Grows a spawned splat from its current scale to a random size between 1 and maxSize, at a random
 * speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Splat : MonoBehaviour {

	public RectTransform rectT = null;
	public Image image = null;

	public float maxSize = 2;
	public float minSpeed = 0.1f;
	public float maxSpeed = 0.5f;

	IEnumerator Start() {
		// Grow the splat to a random size at a random speed
		float targetScale = Random.Range(1, maxSize);
		float randomSpeed = Random.Range(minSpeed, maxSpeed);

		float t = 0;

		// Each frame lerps from the current scale, so growth eases out. The loop stops once t
		// reaches 1 and Lerp returns exactly targetScale.
		while(transform.localScale.x != targetScale) {
			float lerpToScale = Mathf.Lerp(transform.localScale.x, targetScale, t);
			transform.localScale = new Vector3(lerpToScale, lerpToScale, lerpToScale);
			t += Time.deltaTime * randomSpeed;
			yield return null;
		}
	}
}
