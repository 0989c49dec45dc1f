using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, it forces time scale to 0 every frame, overriding any other setting.
/// </summary>
public class ForcePause : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Time.timeScale = 0f;
	}
}
