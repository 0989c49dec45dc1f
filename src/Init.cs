/*
 * Spawns each listed prefab on Awake and names each copy exactly like its prefab.
 */
using UnityEngine;

public class Init : MonoBehaviour {

	public GameObject[] prefs;
	
	void Awake () {
		foreach (var item in prefs) {
			GameObject go = Instantiate(item);
			go.name = item.name;
		}
	}
	
	void Update () {
	
	}
}
