/*
 * Slides the object between closedPos and openedPos: it opens while any collider is inside its
 * trigger and closes once all have left. Start takes the starting local position as closedPos and
 * empties the list; the component also runs in edit mode.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class SuperAdvancedDoorsAnimator : MonoBehaviour {

	public bool opened;
	public Vector3 openedPos, closedPos;
	public System.Collections.Generic.List<Collider> innerColliders;

	private Coroutine currentCoroutine;
	// Use this for initialization
	void Start () {
		innerColliders = new System.Collections.Generic.List<Collider>();
		closedPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		// A collider that enters twice is listed twice and must exit twice, since Remove drops one
		// entry per exit.
		innerColliders.Add(col);
		CheckState();
	}

	void OnTriggerExit(Collider col)
	{
		innerColliders.Remove(col);
		CheckState();
	}

	void CheckState()
	{
		if(opened)
		{
			if(innerColliders.Count == 0)
			{
				opened = false;
				if(currentCoroutine != null)
				{
					// Stops any slide in progress so only one coroutine moves the doors.
					StopCoroutine(currentCoroutine);
				}
				currentCoroutine = StartCoroutine(SwitchDoors());
			}
		}
		else
		{
			if(innerColliders.Count > 0)
			{
				opened = true;
				if(currentCoroutine != null)
				{
					StopCoroutine(currentCoroutine);
				}
				currentCoroutine = StartCoroutine(SwitchDoors());
			}
		}
	}

	IEnumerator SwitchDoors()
	{
		// Runs for about 1.5 seconds and moves 10% of the remaining gap each frame, so it gets
		// close to the target but doesn't land on it exactly.
		float t = 1.5f;
		var target = opened ? openedPos : closedPos;
		while(t >= 0)
		{
			t -= Time.deltaTime;
			transform.localPosition = Vector3.Lerp(transform.localPosition,target,0.1f);
			yield return 0;
		}
	}
}
