/*
 * Scales quality down when the frame rate drops: a lazily created singleton counts frames over
 * 5-second windows and lowers settings for slow windows. The grade it reaches is saved in
 * PlayerPrefs and reapplied on the next start, so the downgrades last across runs. Only
 * CheckPerfomanceGrade is started here; the other two checks set the isLowFps and isVeryLowFps
 * flags read by the static properties.
 */
using UnityEngine;
using System.Collections;

public class PerfomanceChecker : MonoBehaviour {

    private static PerfomanceChecker instance;
    /// <summary>
    /// Looks for an existing component in the scene first and makes a new GameObject with one only
    /// if none is found, so reading any static property can create the object.
    /// </summary>
    public static PerfomanceChecker Instance
    {
        get
        {
            if(!instance)
            {
                instance = FindObjectOfType<PerfomanceChecker>();
                if(!instance)
                {
                    instance = new GameObject("PerfomanceChecker",typeof(PerfomanceChecker)).GetComponent<PerfomanceChecker>();
                }
            }

            return instance;
        }
    }

	[SerializeField]private int perfomanceGrade;
	public static int PerfomanceGrade{get{return Instance.perfomanceGrade;}}
    public bool isLowFps = false;
    public static bool IsWeakDevice
    {
        get
        {
            if(!instance)
            {
                // Touching Instance only makes sure instance is assigned before the flag is read.
                var t = Instance;
            }
            return instance.isLowFps;
        }
    }

	public bool isVeryLowFps = false;
  public static bool IsVeryWeakDevice
  {
    get
    {
      if(!instance)
      {
        var t = Instance;
      }
      return instance.isVeryLowFps;
    }
  }
	// Use this for initialization
	void Start () {

        // Detaches the object from its parent so it sits at the scene root.
        transform.parent = null;

        Application.targetFrameRate = 200;
		
		// Restores the grade saved by earlier runs, 0 by default, and applies its settings before
		// any measuring starts.
		perfomanceGrade = PlayerPrefs.GetInt("PerfomanceGrade", 0);

		UpdatePerfomanceGrade();

        StartCoroutine(CheckPerfomanceGrade());
	}

    void SetLowerSettings()
    {
        isLowFps = true;
        QualitySettings.antiAliasing = 0;
        Time.fixedDeltaTime = 0.05f;
        
        Debug.Log("Lower settings are set!");
    }

    IEnumerator CheckPerfomance()
    {
        float frames = Time.frameCount;
        // Starting 150 frames back makes the first comparison, made at once, pass the threshold.
        float lastFramesCount = Time.frameCount - 150;

        while(!IsWeakDevice)
        {
            frames = Time.frameCount;

            // Fewer than 140 frames in 5 seconds means under 28 fps; each slow window adds 0.01 to
            // fixedDeltaTime until it reaches 0.05, then SetLowerSettings sets isLowFps, which
            // ends this loop.
            if(frames - lastFramesCount < 140)
            {
                if (Time.fixedDeltaTime < 0.05f)
                {
                    QualitySettings.antiAliasing = 0;
                    Time.fixedDeltaTime += 0.01f;
                    PlayerPrefs.SetFloat("fixedDeltaTime", Time.fixedDeltaTime);
                }
                else
                {
                    SetLowerSettings();

                    StartCoroutine(CheckWeakPerfomance());
                }
            }

            lastFramesCount = frames;
            yield return new WaitForSeconds(5);
        }
    }

    IEnumerator CheckWeakPerfomance()
    {
        float frames = Time.frameCount;
        float lastFramesCount = Time.frameCount - 150;

        while(!IsVeryWeakDevice)
        {
            frames = Time.frameCount;

            // 135 frames per 5 seconds is 27 fps; once set, isVeryLowFps ends the loop.
            if(frames - lastFramesCount < 135)
            {
                isVeryLowFps = true;
            }

            lastFramesCount = frames;
            yield return new WaitForSeconds(5);
        }
    }

	IEnumerator CheckPerfomanceGrade()
	{
		float frames = Time.frameCount;
		float lastFramesCount = Time.frameCount - 150;
		
		while(true)
		{
			frames = Time.frameCount;
			
			// Under 125 frames in 5 seconds, which is 25 fps, raises the grade by one, saves it
			// and applies it, then waits 3 more seconds for the new settings to take effect.
			if (frames - lastFramesCount < 125)
			{
				perfomanceGrade += 1;
				PlayerPrefs.SetInt("PerfomanceGrade", perfomanceGrade);
				UpdatePerfomanceGrade();
                yield return new WaitForSeconds(3);
			}

            
			// Reading frameCount again after that extra wait starts the next window fresh instead
			// of counting the frames from the wait.
			lastFramesCount = Time.frameCount;
            yield return new WaitForSeconds(5);
		}
	}

    void UpdatePerfomanceGrade()
    {
        // Applies every step up to the grade in order, so later steps override earlier
        // fixedDeltaTime values; for example, grade 3 turns off antialiasing and ends at 0.04.
        // Grade 0 changes nothing, and grades above 4 add nothing.
        for(int i = 0; i <= perfomanceGrade; i++)
        {
            switch(i)
            {
                case 1:
                    QualitySettings.antiAliasing = 0;
                break;
                
                case 2:
                    Time.fixedDeltaTime = 0.03f;
                break;
                case 3:
                    Time.fixedDeltaTime = 0.04f;
                break;
                case 4:
                    Time.fixedDeltaTime = 0.05f;
                break;
            }
        }
    }
}
