/*
 * Quits the application when Escape is pressed; Application.Quit does nothing in the editor.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {

	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit ();
		}
	}
}
