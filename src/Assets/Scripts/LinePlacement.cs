/*
 * At Start, moves the object once to the left or right screen edge at the given normalized height,
 * keeping its own z.
 */
using UnityEngine;


public class LinePlacement : MonoBehaviour
{
	public enum LinePlace
	{
		Left,
		Right
	}

    public float normalizedScreenHeight;
    public LinePlace linePlace;

    // Use this for initialization
    void Start()
    {
        float z = transform.position.z;
        float screenXPosition = 0.0f;

        if (linePlace == LinePlace.Right)
            screenXPosition = 1f;

        Vector3 worldPos = Camera.main.ViewportToWorldPoint(new Vector3(screenXPosition, normalizedScreenHeight, z));

        // ViewportToWorldPoint reads z as a distance from the camera, so the object's original z
        // is put back afterwards.
        worldPos.z = z;

        transform.position = worldPos;
    }
}
