/*
 * Slowly drifts a gradient background through random colors: the coroutine picks one of the first
 * three gradient colors and blends it to a random color over five seconds, then repeats.
 */
using UnityEngine;
using System.Collections;
using uCPf;

[RequireComponent(typeof(GradationUI))]
public class BackGroundEffect : MonoBehaviour {
	private GradationUI gradationUI;

	private void Start () {
		gradationUI = GetComponent<GradationUI>();
		StartCoroutine(ColorChanger());
	}
	
	private IEnumerator ColorChanger () {
		while (true) {
			int vertex = Random.Range(0, 3);
			Color fromColor = gradationUI.colors[vertex];
			Color toColor = new Color(Random.value, Random.value, Random.value);
			
			float lerpTime = 0.0f;
			// lerpTime/5 reaches 1 after about five seconds, when Lerp returns toColor and the
			// loop ends.
			while (gradationUI.colors[vertex] != toColor) {
				gradationUI.colors[vertex] = Color.Lerp(fromColor, toColor, lerpTime/5);
				lerpTime += Time.deltaTime;
				gradationUI.UpdateColors();
				yield return null;
			}
			
			yield return null;
		}
	}
}
