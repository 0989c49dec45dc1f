/*
 * Drives an animal that either wanders around its spawn point or, when isAlly, follows the object
 * named "Player" and fights aggressive BotController animals that enter its trigger. It moves by
 * shifting its transform directly each frame, scaled by inWaterSpeed, which WaterExtrusion sets
 * through InWaterUpdate. Random rolls made every frame switch the wander states, so their timing
 * depends on frame rate.
 */
using UnityEngine;

public class allyScript : MonoBehaviour
{
    public bool isAlly;
    public bool needFight;
    public bool isWoman;
    public int lvlNeed;
    public float turnSpeed;
    bool changeRot, changeStand, changeWalkRot;
    public Animation anim;
    GameObject pl, enemy;
	public float damage;
    Vector3 startPos;

    public Texture[] horseTexture;
    public string[] stayAnims;
    public bool iFuckedWithYou, iAmYourChild;
    public GameObject plane;

    /// <summary>
    /// 1 on land and 0.5 in water; scales movement and animation speed.
    /// </summary>
    private float inWaterSpeed = 1f;
    // Start is called before the first frame update
    void Start()
    {
        pl = GameObject.Find("Player");
        anim = transform.GetComponentInChildren<Animation>();
        startPos = transform.position;
        // Roughly half of the spawned animals start walking and half start standing.
        int randStand = Random.Range(0, 2);
        if (randStand == 0)
            changeStand = false;
        if (randStand == 1)
            changeStand = true;

        // When iAmYourChild is set, the other flag is forced on and the model shrinks to 0.6
        // scale.
        if (iAmYourChild)
        {
            iFuckedWithYou = true;
            transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Zeroes pitch and roll every frame to keep the animal upright.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		if (isAlly)
		{
            if (plane.activeInHierarchy)
                plane.SetActive(false);
			// Fights only while within 20 units of the player; otherwise it uses the follow branch
			// below.
			if (enemy != null && Vector3.Distance(transform.position, pl.transform.position) < 20)
			{

					// Animal Attack AI SCRIPT!		
					if (enemy.GetComponent<BotController>().agressive && enemy.GetComponent<BotController>().healthCurrent > 0)
					{
	                    // Engages only while the target is aggressive with health above 0, turning
	                    // straight toward it.
	                    transform.rotation = Quaternion.LookRotation(enemy.transform.position - transform.position, Vector3.up);	            		
                        if (Vector3.Distance(transform.position, enemy.transform.position) > 3) {
						    anim.CrossFade("run");
						    // Run speed is 1.7 × 6 = 10.2 units per second on land and 5.1 in
						    // water.
						    transform.position = transform.position + transform.forward * 1.7f * 6f * inWaterSpeed * Time.deltaTime;
                        }
                        else {
                            anim.CrossFade("ramAttack");
						    // One chance in 100 per frame to hit, so about 0.6 hits per second at
						    // 60 fps.
						    int randAttack = Random.Range(0, 100);
						    if (randAttack == 0)
                                enemy.GetComponent<BotController>().healthCurrent -= damage;
                            
						}
					}
					else {
					// Clearing the target lets OnTriggerStay pick a new one.
					enemy = null;
			        // Aims at the player at its own height so the rotation stays level.
			        transform.rotation = Quaternion.LookRotation(new Vector3 (pl.transform.position.x, transform.position.y, pl.transform.position.z) - transform.position, Vector3.up);		
			    
			        // Runs after the player until within 8 units, then plays idle clips.
			        if (Vector3.Distance(transform.position, pl.transform.position) > 8) {
				        transform.position = transform.position + transform.forward * 1.7f * inWaterSpeed * 6f * Time.deltaTime;
                        anim.CrossFade("run");
			        }
                    else
                    {
                        // Starts a random stay clip only when neither "eat" nor "idle" is playing,
                        // so a running clip finishes first. stayAnims must not be empty.
                        if (!anim.IsPlaying("eat") && !anim.IsPlaying("idle"))
                        {
                            anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
                        }
                    }
		        }
			}
			else {
			        transform.rotation = Quaternion.LookRotation(new Vector3 (pl.transform.position.x, transform.position.y, pl.transform.position.z) - transform.position, Vector3.up);		
			    
			        if (Vector3.Distance(transform.position, pl.transform.position) > 8) {
                        anim.CrossFade("run");
                        transform.position = transform.position + transform.forward * 1.7f * inWaterSpeed * 6f * Time.deltaTime;
			        }
                    else
                    {
                        if (!anim.IsPlaying("eat") && !anim.IsPlaying("idle"))
                        {
                            anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
                        }
                    }
		        }
                       
                       
		}
		else {
            // Each frame has a 1-in-201 chance to stop and a 1-in-201 chance to start walking.
            // Each takes about 201 frames on average, about 3.4 s at 60 fps.
            int rand = Random.Range(0, 201);
            if (rand == 0)
                changeStand = false;
            if (rand == 200)
                changeStand = true;
            if (changeStand)
            {
                int randRot = Random.Range(0, 201);
                if (randRot == 0)
                    changeRot = false;
                if (randRot == 200)
                    changeRot = true;
                // Turning on or off and its direction are flipped by the same kind of rare rolls.
                int randWRot = Random.Range(0, 201);
                if (randWRot == 0)
                    changeWalkRot = false;
                if (randWRot == 200)
                    changeWalkRot = true;
                if (changeWalkRot)
                {
                    if (changeRot)
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                    else transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
                }
                if (anim == null)
                {
                    print("sd");
                }
                anim.Play("walk");
                // Walks at 1 unit per second times inWaterSpeed.
                transform.position = transform.position + transform.forward * inWaterSpeed * Time.deltaTime;
                // Beyond 10 units from spawn, it turns at double turnSpeed so it curves back.
                if (Vector3.Distance(transform.position, startPos) > 10)
                {
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * 2 * Time.deltaTime, 0);
                }

            }
            else
            {
                if (!anim.IsPlaying("eat") && !anim.IsPlaying("idle"))
                    anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
            }
            
        }
    }

    /// <summary>
    /// Sets movement speed and the playback speed of every clip on anim; anim must already be
    /// assigned by Start.
    /// </summary>
    public void InWaterUpdate(float speed)
    {
        inWaterSpeed = speed;
        foreach (AnimationState state in anim)
        {
            state.speed = speed;
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("ally"))
        {
            // Applies the reverse of the collision impulse to push apart two allies that bump into
            // each other.
            GetComponent<Rigidbody>().AddForce(coll.impulse * -1);
        }
    }

	void OnTriggerStay(Collider coll)
	{
		// Keeps the first Animal-tagged object found; others are ignored until the target clears.
		if (isAlly && coll.CompareTag("Animal"))
		{
			if (enemy == null)
				enemy = coll.gameObject;
		}
	}
		void OnTriggerExit(Collider coll)
	{
		if (isAlly && coll.CompareTag("Animal"))
		{
			// Any Animal leaving clears the target, even if it is not the current one.
			enemy = null;
		}
	}
}
