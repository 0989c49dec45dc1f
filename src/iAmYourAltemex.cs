using UnityEngine;

/// <summary>
/// Follows the parent on x and z but keeps its own height and its starting world rotation.
/// </summary>
public class iAmYourAltemex : MonoBehaviour
{
	Transform pl;
	Quaternion rot;
    // Start is called before the first frame update
    void Start()
    {
        pl = transform.parent;
		rot = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(pl.position.x, transform.position.y, pl.position.z);
		transform.rotation = rot;
    }
}
