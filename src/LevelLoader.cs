/*
 * Loads a scene by name through the legacy Application.LoadLevel, for UI events.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	public void LoadLevel(string levelName) {
		Application.LoadLevel(levelName);
	}
}
