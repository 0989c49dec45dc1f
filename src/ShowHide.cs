using UnityEngine;

public class ShowHide : MonoBehaviour {
	
	public GameObject[] menu;	            // Ссылка на активную менюшку
		
	public GameObject btn1;                 // Ссылка на кнопку выключения
	public GameObject btn2;                 // Ссылка на кнопку включения

	
	bool b;									// Есть ли активная менюшка на экране
	int i;


	void Update () {
		
		// Both buttons are shown while any menu is active and hidden when none is.
		b=false;
		foreach (var item in menu) {
			if (item.activeSelf) {
				b=true;
			}
		}  
		
		if (b) {
			// Checks activeSelf first so SetActive is called only on a change.
			if (!btn1.activeSelf) btn1.SetActive(true);
            if (!btn2.activeSelf) btn2.SetActive(true);
		} else {
            if (btn1.activeSelf) btn1.SetActive(false);
            if (btn2.activeSelf) btn2.SetActive(false);
		}
	}
}
