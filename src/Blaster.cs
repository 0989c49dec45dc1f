using UnityEngine;
using System;

public class Blaster : MonoBehaviour {

	

	public GameObject laserBeam;
	public float directionRandomizer = 0.1f;
	


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fires one beam with random spread added to each axis of its forward direction.
	/// </summary>
	public void Blast()
	{
		//Instantiate a laser beam object in the position and rotation of the blaster
		GameObject g = Instantiate(laserBeam, transform.position, transform.rotation);
        

       

        Vector3 direction = g.transform.forward;

		direction.x += UnityEngine.Random.Range(-directionRandomizer, directionRandomizer);
		direction.y += UnityEngine.Random.Range(-directionRandomizer, directionRandomizer);
		direction.z += UnityEngine.Random.Range(-directionRandomizer, directionRandomizer);

		// Unity normalises the assigned forward, so the spread only changes direction, not speed.
		g.transform.forward = direction;
    }

}
