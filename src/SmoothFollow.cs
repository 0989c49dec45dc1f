/*
 * Moves a third-person camera each physics step: it stays distance units behind the target's yaw,
 * eases toward height units above it, and pulls in when something on wallClipMask lies between
 * them.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	public LayerMask wallClipMask;
	[SerializeField]
	public Transform target;
	[SerializeField]
	private float rotationDamping;
	[SerializeField]
	private float heightDamping;
	[SerializeField]
	private float distance = 10.0f;
	[SerializeField]
	private float height = 5.0f;

	// Use this for initialization
	void Start()
	{

	}

	void FixedUpdate () {
		if (!target) 
		{
			Debug.LogError("There is no target!");
			return;
		}

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// The factor is 50 times the step time and Lerp clamps it to 1, so with a 0.02 step the
		// camera snaps straight to the target's yaw.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, 50*Time.deltaTime);

		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		Vector3 pos = target.position;
		// Places the camera distance units behind along the smoothed yaw, measured on the
		// horizontal plane.
		pos -= currentRotation * Vector3.forward * distance;

		Vector3 desiredPos = new Vector3 (pos.x, currentHeight, pos.z);

		Vector3 dir = desiredPos - target.position;

		Ray r = new Ray(target.position, dir);

		RaycastHit hit;

		// When a wall lies between the target and the wanted spot, the camera moves to the hit
		// point, nudged 0.1 along its current forward toward the target.
		if (Physics.Raycast(r, out hit, dir.magnitude, wallClipMask))
		{
			desiredPos = hit.point + transform.forward * 0.1f;
		}

		transform.position = desiredPos;

		// Aims at a point blended from straight ahead toward the target, so the view turns
		// gradually.
		Vector3 vec = Vector3.Lerp(transform.forward + transform.position, target.position, 10 * Time.deltaTime);

		transform.LookAt(vec);
	}
}
