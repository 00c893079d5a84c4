/*
 * Shows one of the images at a time and moves on to the next every alternationInterval seconds
 * while the component stays enabled.
 */
using UnityEngine;
using System.Collections;

public class AlternateActive : MonoBehaviour {

	public GameObject[] images = null;
	private int activeIndex = 0;
	public float alternationInterval = 1;

	IEnumerator Start() {

		while(enabled) {

			for(int i = 0; i < images.Length; ++i) {
				images[i].gameObject.SetActive(false);
			}

			images[activeIndex].gameObject.SetActive(true);

			// The index wraps after the last entry, so three images show in the order 0, 1, 2, 0.
			activeIndex = (activeIndex + 1) % images.Length;

			yield return new WaitForSeconds(alternationInterval);
		}
	}
}
