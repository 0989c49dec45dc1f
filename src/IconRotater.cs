/*
 * Spins the object 0.2 degrees a frame about world Z, so its speed follows the frame rate.
 */
using UnityEngine;

public class IconRotater : MonoBehaviour {
	void Update () {
		transform.Rotate(0, 0, 0.2f, Space.World);
	}
}
