using UnityEngine;

/// <summary>
/// Billboard: turns toward the main camera every frame; Camera.main must exist at Start.
/// </summary>
public class lookatCam : MonoBehaviour
{
	Transform cam;
    // Start is called before the first frame update
    void Start()
    {
		cam = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
		transform.LookAt(cam);
    }
}
