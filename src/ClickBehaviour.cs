using UnityEngine;

public class ClickBehaviour : MonoBehaviour {

	public GameObject clickObject;

	public string clickFunction = "Click";
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Invokes the method named clickFunction on clickObject and all its children.
	/// </summary>
	public void PerformClick()
	{
        clickObject.BroadcastMessage(clickFunction);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
