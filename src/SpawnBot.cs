/*
 * A spawn point that creates animals near itself when SpawnBotInit calls CreateBot. Start caches
 * the player controller, the bots container and the player, removes the marker mesh, and marks
 * which bot types are allowed here (village or forest) while summing their weights. CreateBot
 * either spawns one of the unique objects or draws a weighted type. Ordinary types need no other
 * animal close by and the animal count below max. Food-or-water types need no food or water object
 * close by. New bots are parented under the container.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnBot : MonoBehaviour {
	public List<GameObject> uniqueSpawnObjects;
	
	PlayerController plc;

 	Transform pl;

	float distance,minDistance,t,timer;


	public int max;
	
	GameObject g;
	
	int rnd;

	float dhi,dlow;
	
	Transform trBots;
	
	public bool isFish;
	public bool isBird;
	
	GameObject[] Foods;

	public bool isInsideVillage;

	SpawnBotInit spawnBotInit;
	bool[] AvailableBots;
	int AllChances = 0;

	Terrain terrain;
	TerrainData terrainData;
	
	BotToSpawn botToSpawn;

	
	void Start () {
		
		// Without a GameManager, Start stops here, which leaves plc, spawnBotInit and
		// AvailableBots unset.
		if(GameObject.Find("GameManager")==null){//якщо це демо звірюги - пофіг
			
			return;
			
		}
		
		
		plc=GameObject.Find("GameManager").GetComponent<PlayerController>();

	 	max=30;

		timer=1f;

		dhi=120*120;
		dlow=30*30;
		
		trBots=GameObject.Find("BotsContainer").transform;
		
		pl=GameObject.Find("Player").transform;
		
		// Removing the renderer and filter leaves the spawn point invisible in play.
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());
		
		
		if(transform.position.y< -100){//AN UNDERWATER
			// isFish is set from height alone: any point below y = -100.
			isFish=true;
		}

		spawnBotInit = FindObjectOfType<SpawnBotInit>();
		AvailableBots = new bool[spawnBotInit.botsToSpawn.Length];
		SetBotAvailability();

	}

	private void SetBotAvailability()
	{
		// AllChances accumulates here without being reset, so this relies on running once, from
		// Start.
		for (int i = 0; i < AvailableBots.Length; i++)
		{
			AvailableBots[i] = false;
			if (isInsideVillage)
			{
				if (spawnBotInit.botsToSpawn[i].Village)
				{
					AvailableBots[i] = true;
				}
			}
			else
			{
				if (spawnBotInit.botsToSpawn[i].Forest)
				{
					AvailableBots[i] = true;
				}
			}

			if (AvailableBots[i])
			{
				AllChances += spawnBotInit.botsToSpawn[i].ChanceWeight;
			}
		}
	}

	public void CreateBot(){


		// max drops to 10 on performance grades above 3 and is never raised again for this spawn
		// point.
		if(PerfomanceChecker.PerfomanceGrade>3){
			max =10;
		}


		float gh=0.1f;

		// When unique objects are listed, this point ignores the weighted table and returns after
		// this branch. At grade 3 or higher index 1 is used, so the list then needs two entries.
		if(uniqueSpawnObjects.Count>0){
			plc.animals=plc.GetAnimalsOnScene();
			
			if(plc.animals.Count>=0 && plc.animals.Count<max){//MAX

				minDistance=9999999f;
				
				for(int i=0;i<plc.animals.Count;i++){
					if(plc.animals[i].activeSelf){
						
						// These are squared distances, so 90 means about 9.5 units. Distances
						// under 0.001 are skipped, so an animal exactly on the point is not
						// counted as nearest.
						distance=(plc.animals[i].transform.position-transform.position).sqrMagnitude;
						
						if(distance>0.001f && distance<minDistance){
							minDistance=distance;
						}
					}	
				}
				
				if(minDistance>90f){
					
					GameObject uniqueObject = uniqueSpawnObjects[0];
					if (PerfomanceChecker.PerfomanceGrade >= 3)
					{
						uniqueObject = uniqueSpawnObjects[1];
					}

					g=Instantiate(uniqueObject,transform.position + new Vector3(0,gh,0),Quaternion.Euler(0,Random.Range(0f, 360f),0));//spawn object +
					g.transform.SetParent(trBots);
					g.name = uniqueObject.name;
				}
			}
			
			return;
		}


		
		// Weighted draw over the allowed types. E.g. allowed weights A=5 and B=3 give AllChances
		// 8. A roll of 6 minus 5 leaves 1, and minus 3 drops it to -2, so B is chosen and the loop
		// condition stops there.
		int randTypeBot = Random.Range(0, AllChances);
        
		// Default used when no type is allowed and AllChances is zero.
		botToSpawn = spawnBotInit.botsToSpawn[0];
		for (int i = 0; randTypeBot >=0 && i < AvailableBots.Length; i++)
		{
			if (AvailableBots[i])
			{
				randTypeBot -= spawnBotInit.botsToSpawn[i].ChanceWeight;
			}

			if (randTypeBot < 0)
			{
				botToSpawn = spawnBotInit.botsToSpawn[i];
			}
		}
		
		
		
		
		
		
		
		
		
		// Ordinary types use the same rule as the unique branch: fewer than max animals, and none
		// active within about 9.5 units.
		if(!botToSpawn.isFoodOrWater){//если БЕЗ Еды и Воды
		
			plc.animals=plc.GetAnimalsOnScene();
			
			if(plc.animals.Count>=0 && plc.animals.Count<max){
				minDistance = 9999999f;
				
				for(int i = 0; i < plc.animals.Count; i++){
					if(plc.animals[i].activeSelf){
						distance = (plc.animals[i].transform.position - transform.position).sqrMagnitude;
						if (distance > 0.001f && distance < minDistance){
							minDistance = distance;
						}
					}
				}
				
				if(minDistance > 90f) {
					g = Instantiate(botToSpawn.prefab,transform.position + new Vector3(0,gh,0),Quaternion.Euler(0, Random.Range(0f, 360f),0));//spawn object +
					g.transform.SetParent(trBots);
					g.name = botToSpawn.prefab.name;

				}
			}
		}else{//Если с фудой 
			Foods=GameObject.FindGameObjectsWithTag("food");

			minDistance=9999999f;			
			
			for(int i=0;i<Foods.Length ;i++){
				
				// Only X and Z are compared, so height differences are ignored. minDistance
				// carries over into the water loop, so the nearest of all food and water objects
				// decides.
				distance=new Vector2(Foods[i].transform.position.x-transform.position.x,Foods[i].transform.position.z-transform.position.z).sqrMagnitude;
				
				if(distance<minDistance){
					
					minDistance=distance;
					
				}
			
			}

			Foods = GameObject.FindGameObjectsWithTag("water");
			
			for (int i = 0; i < Foods.Length; i++)
			{

				distance = new Vector2(Foods[i].transform.position.x - transform.position.x,
					Foods[i].transform.position.z - transform.position.z).sqrMagnitude;

				if (distance < minDistance)
				{

					minDistance = distance;

				}

			}


			// 5 is squared, so any food or water object within about 2.2 units blocks the spawn.
			// This path has no animal-count cap and no height offset.
			if (minDistance>5f){
								
				Vector3 p=transform.position;
								
				// The integer overload of Random.Range gives a whole-degree yaw from 0 to 358.
				g=Instantiate(botToSpawn.prefab,p,Quaternion.Euler(0,Random.Range(0,359),0));//spawn object +
				g.transform.SetParent(trBots);
				g.name = botToSpawn.prefab.name;

			}

		}
	
	
	
	
	}

}
