/*
 * Copies the target's x and z each frame and multiplies its y by height.
 */
using UnityEngine;

public class SmoothFollowTarget : MonoBehaviour {
	public Transform target;
	public float height = 1.0f;
	
	void Update () {
		Vector3 v = new Vector3(target.position.x, target.position.y * height, target.position.z);
		transform.position = v;
	}
}
