/*
 * Starts the fade-and-load of sceneToLoad when Space is pressed after lockInputDuration seconds,
 * or when Clicked is called. The fading flag blocks repeated requests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class TitleInput : MonoBehaviour {

	public string sceneToLoad = null;
	public Fade fade = null;
	public float lockInputDuration = 1f;
	private bool fading = false;

	private float timer = 0;

	void Update() {
		timer += Time.deltaTime;

		// Ignores Space until lockInputDuration seconds have passed since this component started
		// updating.
		if(timer < lockInputDuration) {
			return;
		}

		if(Input.GetKeyDown(KeyCode.Space)) {
			Clicked ();
		}
	}

	public void Clicked() {

		if(fading) {
			return;
		}

		fading = true;

		fade.In(1f, () => SceneManager.LoadScene(sceneToLoad));

		// The lock lifts after one second, whether or not the scene has loaded by then.
		StartCoroutine (Unlock ());
	}

	private IEnumerator Unlock() {
		yield return new WaitForSeconds (1f);

		fading = false;
	}
}
