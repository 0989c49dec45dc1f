/*
 * Prepares the player's companions when the scene starts and sends them back to a spawn point
 * after the player dies. Start turns the first MyAlly objects tagged neutral into allies at
 * startPosAllys, then spawns MyChildren ally copies of hChild there. Update watches the
 * PlayerController found on GameManager and, once its health reaches zero, passes the current
 * allies to the death coroutine.
 */
using UnityEngine;
using System.Collections;

public class AllayManager : MonoBehaviour {
	GameObject[] allys;
	public Transform StartPos;
	PlayerController pl;
	public GameObject hChild;
	
	void Start () {
		pl = GameObject.Find ("GameManager").GetComponent<PlayerController>();
		StartPos = GameObject.Find ("startPosAllys").transform;
		allys = GameObject.FindGameObjectsWithTag("neutral");
		for (int i = 0; i < GetComponent<GameManager>().playerInfo.MyAlly; i++) {
			allys [i].GetComponent<allyScript> ().isAlly = true;
			allys [i].transform.position = StartPos.position;
			allys [i].GetComponent<SphereCollider> ().enabled = true;
			allys [i].tag = "ally";
			// For allies that are not children, the inner loop sets the same flag on each pass, so
			// it ends true whenever MyChildren is above zero.
			if (!allys [i].GetComponent<allyScript> ().iAmYourChild) {
				for (int j = 0; j < GetComponent<GameManager>().playerInfo.MyChildren; j++) {
					allys [i].GetComponent<allyScript> ().iFuckedWithYou = true;
				}
			}
		}

		for (int i = 0; i < GetComponent<GameManager>().playerInfo.MyChildren; i++) {
            hChild.GetComponent<allyScript>().iAmYourChild = true;
            hChild.GetComponent<allyScript>().isAlly = true;
            hChild.GetComponent<allyScript>().iFuckedWithYou = true;
            hChild.GetComponent<SphereCollider>().enabled = true;
            hChild.GetComponent<CapsuleCollider>().radius = 1.4f;
            hChild.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1.7f, 0.27f);
            hChild.tag = "ally";
            Instantiate(hChild, StartPos.transform.position, StartPos.transform.rotation);
            
            // The template is put back to its neutral settings after each copy, so only the
            // spawned copies keep the ally tag, colliders and flags.
            hChild.GetComponent<allyScript>().iAmYourChild = false;
            hChild.GetComponent<allyScript>().isAlly = false;
            hChild.GetComponent<allyScript>().iFuckedWithYou = false;
            hChild.GetComponent<SphereCollider>().enabled = false;
            hChild.GetComponent<CapsuleCollider>().radius = 0.8f;
            hChild.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.86f, 0.27f);
            hChild.tag = "neutral";
			
		}
	}
	void Update(){
		if (pl.healthCurrent <= 0) {
			// Runs on every frame that health stays at or below zero, re-collecting allies and
			// starting another delayed reset each time.
			allys = GameObject.FindGameObjectsWithTag("ally");
			StartCoroutine(death());
		}
			
	}

	IEnumerator death(){
		yield return new WaitForSeconds(1.3f);
		foreach(GameObject ta in allys){						
			ta.transform.position = StartPos.position;
		}
	}
}
