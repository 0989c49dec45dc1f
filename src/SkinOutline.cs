/*
 * Highlights the outline of the chosen skin, but only if that skin is bought, and shows the stored
 * selection again each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinOutline : MonoBehaviour {

	public Outline[] outlines;

	public void SelectSkin(int index)
	{
		// An unbought index leaves the current highlight as it is.
		if (GameManager.instance.boughtSkins[index])
		{
			foreach(Outline on in outlines)
			{
				on.enabled = false;
			}

			outlines[index].enabled = true;
		}
	}

	void OnEnable()
	{
		SelectSkin(GameManager.instance.selectedSkin);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
