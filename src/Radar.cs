/*
 * Draws a minimap. The radar rotates with the player's yaw. Marker gr[i] is placed at the XZ
 * offset of animal i from the player and colored by that animal's kind.
 */
using UnityEngine;
using UnityEngine.UI;


public class Radar : MonoBehaviour
{
		private const float MAXR=150f;

		public GameObject[] gr;
		
		private Transform pltr;
		private PlayerController plc;
		private Color calpha;

		private float x,y,a;

		private void Start(){
			
			
			calpha=new Color(1f,1f,1f,0);
			
			pltr=GameObject.FindGameObjectWithTag("Player").transform;
			plc=GameObject.Find("GameManager").GetComponent<PlayerController>();

			
		}

 		private void Update(){

			a = pltr.rotation.eulerAngles.y;
			transform.rotation = Quaternion.Euler(0, 0, a);

			for (int i = 0; i < gr.Length; i++){
				// Every marker starts each frame fully transparent, so markers without a matching
				// live animal stay hidden.
				gr[i].GetComponent<Image>().color=calpha;//чщнем усе символи
			}
			
			
			for (int i = 0; i < plc.animals.Count;i++){
				
				if(plc.animals[i]!=null){
					Vector3 distance = plc.animals[i].transform.position - pltr.position;
					// This compares a squared distance, so animals within about 70 units are
					// shown. Red marks an aggressive BotController, yellow a calm one, and green
					// anything without a BotController.
					if (distance.sqrMagnitude < 4950f)
					{
						if(plc.animals[i].GetComponent<BotController>()!=null){

							if(plc.animals[i].GetComponent<BotController>().agressive){
								gr[i].GetComponent<Image>().color = Color.red;
							}else{
								gr[i].GetComponent<Image>().color = Color.yellow; 
							}
						
						}else{
							gr[i].GetComponent<Image>().color = Color.green;
						}
					}
					else
					{
						gr[i].GetComponent<Image>().color = calpha;
					}

					a = pltr.rotation.eulerAngles.y;
					// The world X and Z offsets map straight to the marker's local X and Y. The
					// parent's rotation set above turns them to match the player's heading.
					gr[i].transform.localPosition = new Vector3(distance.x, distance.z, 0);
				}
			}

		}


}
