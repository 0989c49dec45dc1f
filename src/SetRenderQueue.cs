/*
 * Sets render queues at Start: first the shared material gets queue, then each shared material
 * gets its entry from queues, up to the shorter length. Shared materials affect every renderer
 * using them; a null queues array skips everything.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Effects/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	
	//sets the queue in all materials
	
	public int[] queues;
	
	
	public int queue = 1;

	protected void Start ()
	{

	
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || this.queues==null)
			return;
		GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
		
		for (int i=0; i<this.queues.Length && i<GetComponent<Renderer>().sharedMaterials.Length; i++)
		{
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
		}
		
	}
}
