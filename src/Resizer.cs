/*
 * Stretches button x positions to the screen aspect ratio relative to the w:h design ratio. Awake
 * stores the original positions, so each resize, including those from the U key, starts from them
 * and never compounds; on 16:9 against 4:3, x is multiplied by about 1.33.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {

	public GameObject[] btn;
	
	
	private Vector3[] vbtn;
	private float cw, ch, ck;
    public float w = 4, h = 3;

    private float k = 1;


    public void ResizeGUI()
    {
        k = w / h;
        cw = Screen.width;
        ch = Screen.height;
        ck = cw / ch;

		for (int i=0; i<btn.Length; i++) {
            btn[i].transform.position = new Vector3(vbtn[i].x * ck / k, vbtn[i].y, vbtn[i].z);
		}
    }
	
	public void Awake() { 
		
        vbtn = new Vector3[btn.Length];

		for (int i=0; i<btn.Length; i++) {
			vbtn[i] = btn[i].transform.position;
		}
        
		ResizeGUI();
    }
    
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            ResizeGUI();
        }
    }
}
