/*
 * Flashes the attached Image red by setting its alpha to intensity in StartFade, then lowering the
 * alpha by speed per second in Update until it drops below zero, where it is clamped and stops;
 * intensity 0.5 with speed 1 fades in about half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour {
	
	public bool on;
	public float intensity;
	public float speed;
	float t;
	private Color cimg;
	
	
	
	void Awake () {
		t = 0;
	}
	
	public void StartFade () {
		
		GetComponent<Image> ().color = new Color(GetComponent<Image> ().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, intensity);
		t = intensity;
		on = true;
	}

	void Update () {
		
		if(on){
			t-= Time.deltaTime * speed;
			GetComponent<Image> ().color = new Color(GetComponent<Image> ().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, t);
			if(t<0){
				t=0;
				GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, 0f);
				on = false;
			}
		}
	}
}
