/*
 * Culls by distance: Start collects the objects tagged gtag, and each frame Update checks steps of
 * them in round-robin, hiding those at or beyond the squared distance sqrDist and showing closer
 * ones. With 200 objects and steps 10, a full sweep takes 20 frames. Objects tagged later are not
 * tracked.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {
	
	public bool on;
	public float sqrDist;
	public int steps;
	public string gtag;
	
	private int x;
	private GameObject[] lodObjects;
	private Transform[] lodTransforms;
	private Vector3 vdist;
	private Transform tr;
	
	
	void Start () {
		tr = transform;
		lodObjects = GameObject.FindGameObjectsWithTag(gtag);
		lodTransforms = new Transform[lodObjects.Length];
		for (int i=0; i<lodObjects.Length; i++) {
			lodTransforms[i] = lodObjects[i].transform;
		}
		Debug.Log("<color=red>LOD OBJS = "+lodObjects.Length+"</color>");
	}
	
	void Update () {
		if (on && lodObjects.Length > 0){ 
			for (int i=1; i<=steps; i++) {
				
				x++;
				// Wraps the cursor, so the sweep keeps cycling over the list.
				if (x >= lodObjects.Length) x = 0;
				
				if (lodObjects[x] != null){
					vdist = lodTransforms[x].position - tr.position;
					if (lodObjects[x].activeSelf){
						if (vdist.sqrMagnitude >= sqrDist) lodObjects[x].SetActive(false);
					} else
						if (vdist.sqrMagnitude <= sqrDist) lodObjects[x].SetActive(true);
				}
			}
		}
	}
}
