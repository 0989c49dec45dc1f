/*
 * Keeps a radar camera above the player at its starting height, looking straight down and turning
 * with the player's heading.
 */
using UnityEngine;

public class RadarCamPos : MonoBehaviour {

    private Transform player;
    private float height;
	// Use this for initialization
	void Start () {
        player = RealPlayerController.Instance.transform;
        height = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = player.position;
        pos.y = height;

        transform.position = pos;

        // X at 90 degrees points the camera down, and the player's Y angle keeps the top of the
        // radar view aligned with the player's facing.
        Vector3 angles = Vector3.right * 90 + player.eulerAngles.y * Vector3.up;

        transform.rotation = Quaternion.Euler(angles);
	}
}
