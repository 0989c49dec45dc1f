using UnityEngine;

public class Optimizer : MonoBehaviour {
	
	public bool on;
	public float sqrDist;
	public int steps;
	public string gtag;
	
	private int x;
	private GameObject[] g;
	private Transform[] trg;
	private Vector3 vdist;
	private Transform tr;
	
	
	void Start () {
		tr = transform;
		g = GameObject.FindGameObjectsWithTag(gtag);
		trg = new Transform[g.Length];
		for (int i=0; i<g.Length; i++) {
			trg[i] = g[i].transform;
		}
		Debug.Log("<color=red>LOD OBJS = "+g.Length+"</color>");
	}
	
	void Update () {
		if (on && g.Length > 0){ 
			// Checks only steps objects per frame, round-robin, to spread the cost.
			for (int i=1; i<=steps; i++) {
				
				x++;
				if (x >= g.Length) x = 0;
				
				// Destroyed objects are skipped; the list is built once in Start.
				if (g[x] != null){
					vdist = trg[x].position - tr.position;
					if (g[x].activeSelf){
						// Hides at or beyond the squared distance and shows at or within it.
						if (vdist.sqrMagnitude >= sqrDist) g[x].SetActive(false);
					} else
						if (vdist.sqrMagnitude <= sqrDist) g[x].SetActive(true);
				}
			}
		}
	}
}
