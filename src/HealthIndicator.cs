/*
 * Shows a health bar over a bot: it scales ind to the health fraction and indb to the rest, and
 * turns the bar toward the camera. At zero health it instead shows how many of three eats remain.
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour {
	
	GameObject cam;
	BotController botc;
	
    public Transform ind;
    public Transform indb;
	public float proc;
	private float eatingPercents;
	
	void Awake() {
		cam = GameObject.Find("Camera");
	}
	
	void Start() {
		botc = GetComponentInParent<BotController>();
	}
	
	void Update() {
		proc = botc.healthCurrent / botc.healthMax;

        if (proc <= 0) {
        	proc = 0;
        }
		
		if(proc == 0) {
			CountEatPercents();
		}
		else {
	        ind.localScale = new Vector3(proc , 1, 1);
		    indb.localScale = new Vector3(1 - proc, 1, 1);
			
		}
        transform.LookAt(cam.transform.position);

	}
	
	private void CountEatPercents() {
		if(botc.eatTimes >= 3) {
			Destroy(gameObject);
			return;
		}
		
		// eatTimes 1 gives 2/3. The negative x scale mirrors the back bar from its 0.5 offset.
		eatingPercents = (3-botc.eatTimes)/3f;
		
		indb.localPosition = new Vector3(0.5f, 0, 0);
		indb.localScale = new Vector3(-eatingPercents , 1, 1);
		ind.localScale = new Vector3(0, 0 ,0);
	}
}
