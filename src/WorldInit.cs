/*
 * Instantiates each non-null prefab once in Awake, then removes this component so it never runs
 * again.
 */
using UnityEngine;

public class WorldInit : MonoBehaviour {

	public GameObject[] prefabs;

	public int[] batches;
	// Use this for initialization
	void Awake () {
		for(int i = 0; i < prefabs.Length; i++)
		{
			if(prefabs[i] != null)
			{
				Instantiate(prefabs[i]);

				if(Contains(batches, i))
				{
				}
			}
		}
		Destroy(this);
	}

	/// <summary>
	/// Runs a linear search that returns false for an empty array.
	/// </summary>
	private bool Contains(int[] array, int number)
	{
		for(int i = 0; i < array.Length; i++)
		{
			if(array[i] == number)
			{
				return true;
			}
		}
		return false;
	}

	void Start () {
    
	}

    void Update()
    {
        
    }
}
