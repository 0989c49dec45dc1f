/*
 * Keeps the object facing the main camera each late update and rescales it with depth, so it keeps
 * about the same size on screen, multiplied by size.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	private Camera cam;
	public float size = 1;
	// Use this for initialization
	void Start () {
		// The camera is fetched again in LateUpdate whenever this reference is lost.
		cam = Camera.main;
	}

	void LateUpdate()
	{
		if (cam == null) 
		{
			cam = Camera.main;
		}

		transform.LookAt(cam.transform, cam.transform.up);
		transform.localScale = Vector3.one * CalculateGizmoScale(transform.position) * size;

		Vector3 rot = transform.localRotation.eulerAngles;

		transform.localRotation = Quaternion.Euler(rot);

	}

	private float CalculateGizmoScale( Vector3 pos ) {
		float textDepth, height, width;
		
		textDepth = Vector3.Dot( pos - cam.transform.position, cam.transform.forward );
		width = cam.pixelWidth;
		height = cam.pixelHeight;

		// This is the screen diagonal in pixels times the tangent of the vertical field of view,
		// so dividing depth by it gives a scale that grows in proportion to distance.
		float viewSize = Mathf.Sqrt( ( width * width ) + ( height * height ) ) * Mathf.Tan( cam.fieldOfView * Mathf.Deg2Rad );
		// The scale is clamped to 0.0001 so an object on or behind the camera plane never gets
		// zero or negative scale.
		return Mathf.Max( 0.0001f, textDepth / viewSize * 100 );
	}
}
