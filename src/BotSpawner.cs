using UnityEngine;

public class BotSpawner : MonoBehaviour {

    private Transform[] spawnPoints;
	
    // Use this for initialization
	void Start () {
        // The result includes this object's own transform as well as its children.
        spawnPoints = GetComponentsInChildren<Transform>();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
