using UnityEngine;

public class OxygenBehaviour : MonoBehaviour {

	private PlayerController player;

	// Use this for initialization
	void Start () {
		player = PlayerController.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only colliders tagged "Player" count; the zone passes its own GameObject on entry.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player"))
        {
            player.OxygenTriggerEnter(gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if(col.CompareTag("Player"))
        {
			player.OxygenTriggerExit();
        }
    }
}
