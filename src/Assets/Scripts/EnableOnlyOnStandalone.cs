/*
 * Deactivates the assigned object in Awake, before its Start would run.
 */
using UnityEngine;

public class EnableOnlyOnStandalone : MonoBehaviour {

	public GameObject objectToEnable = null;

	void Awake() {
		objectToEnable.SetActive (false);
	}
}
