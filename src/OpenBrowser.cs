/*
 * Opens the given URL with Application.OpenURL, for UI buttons.
 */
using UnityEngine;

public class OpenBrowser : MonoBehaviour {
	public void OpenHTML(string url) {
		Application.OpenURL(url);
	}
}
