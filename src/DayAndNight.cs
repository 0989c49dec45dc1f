/*
 * Pulses scene brightness over time: each frame an exposure factor scales the ambient intensity
 * and the fog and camera background colors captured in Start.
 */
using System;
using UnityEngine;


public class DayAndNight : MonoBehaviour
{
	private float DayLength = 120f;
	private float defaultExposure = 1.0f;
	private float DayFrequency;

	private Color startFogColor;
	private Color startCamBackgroundColor;

	Material waterMaterial;
	Color startWaterMaterialColor;

	float exposure;

    void Start()
    {
        DayFrequency = (float)Math.PI / DayLength;
        startFogColor = RenderSettings.fogColor;
	    startCamBackgroundColor = Camera.main.backgroundColor;

    }

    void Update()
    {
	    // Exposure swings between 0.7 and 1.3, with a period of about 63 seconds (2π / 0.1).
	    exposure = defaultExposure + Mathf.Cos(Time.time * 0.1f) * 0.3f;
	    //Set fog and background color
	    RenderSettings.ambientIntensity = exposure;
		RenderSettings.fogColor = startFogColor * exposure;
	    Camera.main.backgroundColor = startCamBackgroundColor * exposure;
   }
}
