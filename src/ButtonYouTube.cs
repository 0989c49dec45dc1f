/*
 * Opens a fixed YouTube channel page with a subscribe prompt from a button.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour {

	public void OpenUrlYouTube() {
		Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID_PLACEHOLDER?sub_confirmation=1");
	}

}
