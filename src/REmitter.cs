/*
 * Switches a particle system on and off at random: Timer plays it for minSec to maxSec−1 whole
 * seconds, stops it for another such span, then marks it ready. Holder, polled every 1.5 s,
 * restarts it, so a gap may last up to 1.5 s longer.
 */
using UnityEngine;
using System.Collections;

public class REmitter : MonoBehaviour {
	ParticleSystem pS;
	bool isReady;
	public int minSec = 1;
	public int maxSec = 12;
	
	void Start() {
		pS = GetComponent<ParticleSystem>();
		StartCoroutine(Timer());
		InvokeRepeating("Holder", 0, 1.5f);
	}
	
	IEnumerator Timer() {
		isReady = false;
		pS.Play(true);
		yield return new WaitForSeconds( Random.Range(minSec, maxSec) );
		pS.Stop(true);
		yield return new WaitForSeconds( Random.Range(minSec, maxSec) );
		isReady = true;
	}
	
	void Holder() {
		if (isReady)
			StartCoroutine(Timer());
	}
}
