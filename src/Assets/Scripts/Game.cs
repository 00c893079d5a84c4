/*
 * Runs the end-of-game sequence. Over starts a coroutine that spawns randomly placed, rotated and
 * tinted splats, one every splatInterval seconds. It then fades in the backdrop and shows the
 * truncated score only after that fade completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Game : MonoBehaviour {

	public Fade backFade = null;
	public ScoreLabel scoreLabel = null;

	[Header( "Splat Config" )]
	public RectTransform splatParent = null;
	public Splat[] splatPrefabs = null;
	public float splatInterval = 0.1f;

	public void Over(float finalScore) {
		StartCoroutine (Splats (finalScore));
	}

	private IEnumerator Splats(float finalScore) {

		// The score is truncated to an int and clamped to 1..100. So 0.4 still yields one splat,
		// and 250 yields 100 splats.
		int numSplats = Mathf.Clamp ((int)finalScore, 1, 100);

		for(int i = 0; i < numSplats; ++i) {

			// Create splats + spawn them in
			Splat splat = Instantiate(splatPrefabs[Random.Range(0, splatPrefabs.Length)]);
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position under the new parent.
			splat.transform.SetParent(splatParent, false);

			// Play around with different params for randomness
			Vector2 randomAnchoredPos = new Vector2(
				Random.Range(-splatParent.rect.width / 2, splatParent.rect.width / 2),
				Random.Range(-splatParent.rect.height / 2, splatParent.rect.height / 2));

			splat.rectT.anchoredPosition = randomAnchoredPos;
			splat.rectT.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
			splat.image.color = new Color(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f), 1);

			yield return new WaitForSeconds(splatInterval);
		}

		// When all splats have been spawned, fade the rest of the UI in
		backFade.gameObject.SetActive(true);
		// DisplayScore runs as the fade callback, so the score label appears only once the
		// backdrop's alpha reaches 1.
		backFade.In(1f, () =>  { DisplayScore(finalScore); } );
	}

	private void DisplayScore(float finalScore) {

		scoreLabel.gameObject.SetActive (true);
		scoreLabel.label.text = ((int)finalScore).ToString( ) ;
	}
}
