using UnityEngine;

/// <summary>
/// Tracks the last food or animal trigger touched and whether the body is in water; other scripts
/// read coltag, colobj and colWater.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{

	public string coltag;//юзана для еди
	public bool colWater;
	public GameObject colobj;
	public float freezet;

	public float d;

	private void Update(){//ручне вимкнення колайдерів
		
		freezet-=Time.deltaTime;
		
		// freezet counts down and is clamped at zero; while it runs, food farther than 11 units is
		// dropped.
		if(freezet<0){
			freezet=0;
		}
		else if(freezet>=0 && coltag=="food" && colobj!=null){
			
			d=Vector3.Distance(colobj.transform.position,transform.position);
			
			
			// Distance is compared unsquared, so 11 is in world units.
			if(d>11){
				
				freezet=0;
				
				colobj=null;
				
				coltag="null";
				
			}
			
		}
		
	}

	private void OnTriggerEnter(Collider col)
	{
		if(col.gameObject!=null){

			if(col.CompareTag("Animal") || col.CompareTag("food")){ //якщо ЦЕ для еди
				
				colobj=col.gameObject;
				
				coltag=col.gameObject.tag;
				
				if(coltag=="food"){
					freezet=1.2f;//на 1.2 секунд забуваємо про тригер
				}
				
			}

		}
		if (col.gameObject.CompareTag("water"))
		{
			colWater = true;
		}
	}


	private void OnTriggerStay(Collider col){
		
		if(col.gameObject!=null){
			
			// Objects on layer 12 are skipped entirely here, but still count for the water check
			// below.
			if(col.gameObject.layer!=12){

				
				// Stay picks up any tag except ally, neutral and Player, so coltag can hold tags
				// that Enter never sets.
				if (!col.CompareTag("ally") && !col.CompareTag("neutral") && !col.CompareTag("Player"))
				{
					
					colobj=col.gameObject;
					
					coltag=col.gameObject.tag;
					
					if(coltag=="food"){
						freezet=1.2f;//на 1.2 секунд забуваємо про тригер
					}
				}

			}
			
		}
		
		
		if (col.gameObject.CompareTag("water")) //Условие для перемещения в "воде"
		{
			colWater = true;
		}

	}



	private void OnTriggerExit(Collider col){

		// Only food and Animal clear the target; leaving other tagged objects keeps colobj as it
		// is.
		if (col.CompareTag("food") || col.CompareTag("Animal")) //ЧТОБЫ ВСЕ ПЕРЕСТАЛО ПОЛЫХАТЬ ПОКИНУВ ТРИГЕР ТІЛЬКИ ДЛЯ ЦИХ ДВОХ
		{
			colobj = null;
			coltag = null;
		}

		if (col.gameObject.CompareTag("water")) //Условие для перемещения в "воде"
		{
			colWater = false;
		}
	}

}
