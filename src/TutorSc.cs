/*
 * Scrolls a tutorial element upward after 3 seconds and destroys it, with its parent if flagged,
 * after 5, since t advances at twice real time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorSc : MonoBehaviour {

	private float t;
	public bool iMustKillMyParent;

	// Update is called once per frame
	void Update () {
		t+=Time.deltaTime*2;
		if(t>6){
		transform.localPosition+=new Vector3(0,230*Time.deltaTime,0);
		}
		if(t>10){
			
			if(iMustKillMyParent){
				Destroy(transform.parent.gameObject);
			}
			
			Destroy(gameObject);
		}
	}
}
