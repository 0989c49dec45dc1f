/*
 * Each frame sets this object's yaw to the player's yaw plus 180, with zero pitch and roll, so 30
 * becomes 210.
 */
using UnityEngine;

public class Map_ArrowRotator : MonoBehaviour
{
    private Transform playerTransform;

    private void Start()
    {
        playerTransform = GameObject.Find("Player").transform;
    }
    private void Update()
    {
        transform.eulerAngles = new Vector3(0, playerTransform.eulerAngles.y + 180, 0);
    }
}
