/*
 * Logs this object's main-camera viewport position every frame; x and y run from 0 to 1 across the
 * view.
 */
using UnityEngine;

public class DebugViewportPos : MonoBehaviour {

    void Update() {
        Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
        print(screenPos);
    }
}
