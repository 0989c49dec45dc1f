/*
 * Collects the joints, rigidbodies and colliders under a root object and switches the bodies
 * between frozen and live physics. The constructor makes every body kinematic, frozen and
 * gravity-free; TurnOn frees them and pushes them with an explosion force, centered on the root
 * unless a point is given.
 */
using UnityEngine;


[System.Serializable]
public class RagdollHelper 
{
	public GameObject rootObject;
	public CharacterJoint[] joints;
	public Rigidbody[] rbs;
	public Collider[] colliders;
	
	public RagdollHelper(GameObject _rootObject)
	{
		rootObject = _rootObject;
		joints = rootObject.GetComponentsInChildren<CharacterJoint>();
		rbs = rootObject.GetComponentsInChildren<Rigidbody>();
		colliders = rootObject.GetComponentsInChildren<Collider>();
		foreach(Rigidbody rb in rbs)
		{
			rb.isKinematic = true;
			rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
			rb.useGravity = false;
		}
	}
	
	public void TurnOn()
	{
		// With zero force the bodies go live with no push.
		TurnOn(0f);
	}

	public void TurnOn(Vector3 explosionPosition, float explosionForce)
	{
		foreach(var rb in rbs)
		{
			rb.constraints = RigidbodyConstraints.None;
			rb.isKinematic = false;
			rb.useGravity = true;
			// Velocity is cleared before the push so leftover motion doesn't add to it.
			rb.velocity = Vector3.zero;
		}
		foreach(var rb in rbs)
		{
			// Uses a radius of 100 around the explosion point; force falls off with distance
			// inside that radius.
			rb.AddExplosionForce(explosionForce, explosionPosition, 100f);
		}
	}
	
	public void TurnOn(float explosionForce)
	{
		TurnOn(rootObject.transform.position, explosionForce);
	}
}
