/*
 * BotToSpawn describes one spawnable bot type: its prefab, whether it needs food or water, where
 * it may appear, and its weight in the random draw. SpawnBotInit sits on the parent of the
 * SpawnBot points. It caches their positions in Awake. Each frame it checks a few of them in turn
 * and asks those 30 to 120 units from the player to create a bot.
 */
using UnityEngine;

[System.Serializable]
public class BotToSpawn
{
	public GameObject prefab;
	public bool isFoodOrWater;
	public bool Village;
	public bool Forest;
	public int ChanceWeight;
	
	/// <summary>
	/// The shorter constructors default to a forest-only type that is not food-or-water.
	/// </summary>
	public BotToSpawn(GameObject _prefab, int chanceweight)
	{
		prefab = _prefab;
		ChanceWeight = chanceweight;
		isFoodOrWater = false;
		Village = false; 
		Forest = true;
	}
	
	public BotToSpawn(GameObject _prefab, int chanceweight, bool isfood)
	{
		prefab = _prefab;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = false;
		Forest = true;
	}

	public BotToSpawn(GameObject _prefab, int chanceweight, bool isfood, bool isVillageOnly)
	{
		prefab = _prefab;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		// True makes the type village-only; false makes it forest-only.
		Village = isVillageOnly;
		Forest = !isVillageOnly;
	}


	public BotToSpawn(GameObject _prefab, int chanceweight, bool isfood, bool isVillage, bool inForest)
	{
		prefab = _prefab;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = isVillage;
		Forest = inForest;
	}
}
public class SpawnBotInit : MonoBehaviour
{
	public BotToSpawn[] botsToSpawn;

	public float dist;

	public int step;
	public SpawnBot[] spawns;
	Vector3[] vspawns;
	GameObject[] gospawns;
	Transform playertr;
	float d, timer, t;
	int x;
	int n, rnd;
	int dhi = 120 * 120;
	int dlow = 30 * 30;
							
	void Awake(){
		if(Application.loadedLevelName=="menu"){
			gameObject.SetActive(false);
			
		}
		
		if(GameObject.Find("Player")==null){
			// With no player, Update is switched off so it never touches the unset arrays.
			step=0;
			enabled=false;
			return;
		}
		
		// This creates the container that SpawnBot.Start finds by name. Awake runs before the
		// children's Start, so the container exists by then.
		new GameObject("BotsContainer");
		
		playertr=RealPlayerController.Instance.transform;

		spawns=GetComponentsInChildren<SpawnBot>();
		n=spawns.Length-1;

		vspawns=new Vector3[spawns.Length];
		
		for(int i=0; i<spawns.Length; i++)
		{
			// Positions are read once, so moving a spawn point later does not change its distance
			// check.
			vspawns[i]=spawns[i].transform.position;
		}

		gospawns=new GameObject[spawns.Length];
		
		for(int i=0; i<spawns.Length; i++)
		{
			gospawns[i] =spawns[i].gameObject;
		}
	}
	
	void Update () {
		if (PerfomanceChecker.PerfomanceGrade > 1)
		{
			// On grades above 1, five points are checked per frame whatever step was configured.
			step = 5;
		}
		
		for(int i=0;i<step;i++){
			// x advances before use, so index 0 comes last in each cycle; with 4 points the order
			// is 1, 2, 3, 0.
			x++;
			
			if(x>=spawns.Length){
				x=0;
			}
			
			d=(vspawns[x]-playertr.position).sqrMagnitude;
			
			// Squared bounds of 900 and 14400 keep spawning between 30 and 120 units from the
			// player.
			if(d< dhi && d>dlow){
				
				spawns[x].CreateBot();
				
			}

			
		}
		
	}

}
