/*
 * Drives one bot through idle, run, walk and attack states, mirrored into Animator bools by
 * ChangeState. While the game state is Play, Update moves it, may pick a random state every 12
 * frames, and makes bots tagged Animal chase, hit and slow near the player. At zero health it dies
 * once and rewards the player; Punch stops all of this by switching to a ragdoll or an explosion
 * force. Static counters are shared by every bot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotController : MonoBehaviour {
	private const int AIDLE = 0;
	private const int ARUN = 1;
	private const int AWALK = 2;
	private const int AATTACK = 7;
	/// <summary>
	/// Squared, so 6400 is compared with sqrMagnitude and bots more than 80 units away qualify for
	/// removal.
	/// </summary>
	private const int DISTTODESTROYSQR = 80 * 80;
	private const float DEADTIMER = 30;
	/// <summary>
	/// Set as a plain distance; Start squares this and distToAttack, so 10 becomes 100 for all
	/// later comparisons.
	/// </summary>
	public float distToFollow;
	public float distToAttack;
	public float speedAnimal;
	public float healthCurrent;
	public float healthMax;
	public int damage = 3;
	public float timeAttack = 1.5f;
	public bool agressive;
	public int state;
	public GameObject head;
	public bool moveback;
	
	public int eatTimes;
	public GameObject deathParticles;

  	
	private float runSpeed;
	private float turnSpeed;
	private bool isDead;
    private float punchTime; 
    private bool wasPunched;
	private Quaternion origRotation;
	private Animator animator;
	private Animation anim;
	private Rigidbody rb;
    private RagdollHelper ragdoll;
    private bool rt; 

	private GameManager gm;
	
	private Vector3 tv;
	private Quaternion tq;
    private bool fly;
	
	private float sqrDistToPlayer;
	private float dddxy;
	public bool iNeed = false;
	
	/// <summary>
	/// Shared by all bots: deathCounter counts kills and lastAD holds the time of its last reset.
	/// </summary>
	static public float lastAD = -1; 
	static public float deathCounter = -1; 
	
	private Transform trPlayer;
	private PlayerController plc;
	private BlasterController blasterController;
	private int randomState;
	private float attackTimer;
	private float deadTimer;
		
	
	
    void Awake() {
        
        animator = GetComponentInChildren<Animator>();
		// Same grade threshold as Punch, so the ragdoll exists whenever Punch uses it.
		if(PerfomanceChecker.PerfomanceGrade < 3) {
			ragdoll = new RagdollHelper(animator.gameObject);
		}
		anim = GetComponentInChildren<Animation>();
		
        rb = GetComponent<Rigidbody>();
		animator.SetBool("walk", true);
		
		blasterController = GetComponentInChildren<BlasterController>();
		
		attackTimer = timeAttack;
    }
	
	void Start() {
		gm = GameManager.instance;
		plc = gm.GetComponent<PlayerController>();
		trPlayer = RealPlayerController.Instance.transform;
		deadTimer = DEADTIMER;
		
		healthCurrent = healthMax;
		
		distToFollow *= distToFollow;
		distToAttack *= distToAttack;
	}
	
    /// <summary>
    /// Each time the bot is enabled again it goes back to walking.
    /// </summary>
    void OnEnable() {
        state = AWALK;
		animator.SetBool("walk", true);
    }

    /// <summary>
    /// Attack leaves the walk bool as the previous state set it; its attack bool is cleared 0.2 s
    /// later by EndAttackAnimation.
    /// </summary>
    void ChangeState(int a) {
		state = a;
		if (state==AIDLE) {
			animator.SetBool("attack", false);
			animator.SetBool("walk", false);
		} else if (state == ARUN) {
			animator.SetBool("walk", true);
			animator.SetBool("attack", false);
		} else if (state == AWALK) {
			animator.SetBool("walk", true);
			animator.SetBool("attack", false);
		} else if (state == AATTACK) {
			animator.SetBool("attack", true);
			
			StartCoroutine(EndAttackAnimation());
		}
    }

    public void InWaterUpdate(float speed) {
        
    }
	
	IEnumerator EndAttackAnimation() {
		yield return new WaitForSeconds(0.2f);
		animator.SetBool("attack", false);
		yield return null;
	}
	
	void CheckFinitAnimations() {
		if (animator.GetBool("attack")) {
			animator.SetBool("attack", false);
		}

	}
	
	/// <summary>
	/// Waits, then spawns the particles at the first ragdoll body if there is a ragdoll, otherwise
	/// at the bot; nothing spawns without a prefab or at grade 4 and up.
	/// </summary>
	IEnumerator DeathParticles(float time) {
		if(deathParticles != null && PerfomanceChecker.PerfomanceGrade<4) {
			yield return new WaitForSeconds(time);
			Vector3 pos;
			
			if(ragdoll == null) {
				pos = transform.position;
			}
			else {
				pos = ragdoll.rbs[0].transform.position;
			}
			Instantiate(deathParticles, pos, transform.rotation);
		}
		yield break;
	}
	
	void Update() {
		
		if (gm.gameState == GameManager.GameState.Play) {
			if (!isDead) {
				if (healthCurrent > 0) {
					
					// A punch stops all movement and chasing, since wasPunched is only set by
					// Punch.
					if (!wasPunched) {
						if (state == ARUN) {
							
							transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f);
							if (!moveback) {
								transform.position += transform.forward * runSpeed * 5f * Time.deltaTime;
							} else {
								transform.position -= transform.forward * runSpeed * 5f * Time.deltaTime;
							}
							
						} else if (state == AWALK) {
							
							transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f);
							if (!moveback) {
								transform.position += transform.forward * runSpeed * 3f * Time.deltaTime;
							} else {
								transform.position -= transform.forward * runSpeed * 3f * Time.deltaTime;
							}
						}					
						
						//every 12 frame changes a random state
						if (Time.frameCount % 12 == 0) {
							// Range yields 1 to 79, so only ARUN (1) and AWALK (2) can be picked
							// here, each with odds of 1 in 79; any other value keeps the current
							// state.
							randomState = Random.Range(1, 80);
							if (randomState == AIDLE) ChangeState(AIDLE); else if (randomState == ARUN) ChangeState(ARUN); else if (randomState == AWALK) ChangeState(AWALK);
						}
						
						//bots follows the player
						
						if (gameObject.CompareTag("Animal")) {
							sqrDistToPlayer = (transform.position - trPlayer.position).sqrMagnitude;
							if (sqrDistToPlayer > DISTTODESTROYSQR && !iNeed) Destroy(gameObject);			//destroy animal in distance	
							if (sqrDistToPlayer < distToFollow && agressive) {
								runSpeed = speedAnimal;
								// With moveback the bot faces away, and because it then moves
								// along minus forward it still closes in on the player.
								transform.rotation = Quaternion.LookRotation(trPlayer.position - transform.position, Vector3.up);
								tq = transform.rotation;
								
								if (!moveback) {
									transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
								} else {
									transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
								}
								
								// Both sides are squared: distToAttack 4 gives 16, and 0.75 × 16 =
								// 12 means about 3.46 units.
								if (sqrDistToPlayer < distToAttack * 0.75f) ChangeState(AATTACK);
								
								if (attackTimer <= 0) {
										// randomState is forced to 0, so the walk branch below never
										// runs.
										randomState = 0;
										attackTimer = timeAttack;
										
										// The head position is measured. Only bots without a
										// BlasterController child deal this direct damage and the
										// red flash.
										if (randomState == 0 && (head.transform.position - trPlayer.position).sqrMagnitude < distToAttack) {
											if (blasterController == null) {
												print("DAMAGE");
												plc.ApplyDamage(damage);
												GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
											}
											
											ChangeState(AATTACK);
										}	
										else if (randomState == 1 && sqrDistToPlayer < distToAttack * 2) {
											ChangeState(AWALK);
										}	
										// Beyond twice the squared attack distance the bot
										// switches to running.
										if (sqrDistToPlayer > distToAttack * 2) ChangeState(ARUN);									
									} else {
										attackTimer -= Time.deltaTime;
									}
								
								// Inside close range it moves at a quarter of speedAnimal.
								if(sqrDistToPlayer < distToAttack * 0.75f) {
									runSpeed = speedAnimal/4f;
								}
								else {
									runSpeed = speedAnimal;
								}
							} else {
								runSpeed = speedAnimal;
							}
						}
					}
					
				} else {
					// Bots tagged Comp never die here. isDead is set first so this block runs only
					// once: the bot becomes food, has a 25 % chance to drop oxygen, adds 35 XP and
					// currency, and is removed 0.2 s after its particles.
					if(!gameObject.CompareTag("Comp")) {
						isDead = true;
						
						animator.SetBool("dead", true);
						
						tag = "food";
						plc.KilledAlien();
						if (Random.value > 0.75f) Instantiate(GameManager.instance.oxygen, transform.position, Quaternion.identity);
						gm.playerInfo.XP += 35;
						gm.playerInfo.xpCurrency += 35;
						StartCoroutine(DeathParticles(4.8f));
						Destroy(gameObject, 5f);
						plc.gameObject.GetComponent<MissionManager>().killCurrent++;
						
						deathCounter++;
					} 
				}
				
				
				// Once more than 3 kills have built up, the counter resets to 0 if over 120 s have
				// passed since lastAD; otherwise it steps back to 3.
				if (deathCounter > 3){
						print("deathcounter");
						if(Time.time - lastAD > 120){
							print("deathcounter+ " + (Time.time - lastAD));
						 	lastAD = Time.time;
							deathCounter = 0;
						} else {
							print("deathcounter- " + (Time.time - lastAD));
							deathCounter--;
						}	
				}
			}			
		} else {
			// Outside the Play state a 30 s countdown runs, after which the bot removes itself.
			deadTimer-= Time.deltaTime;
			if(deadTimer<0){
				// Runs once: Update is switched off while the particles and removal play out.
				StartCoroutine(DeathParticles(4.8f));
				Destroy(gameObject, 5f);
				enabled = false;
				}
		}
	}
	
	/// <summary>
	/// punchTime and origRotation are recorded. The collider is switched off and the ragdoll is
	/// thrown from the source on low grades; otherwise a force with radius 100 is applied. The
	/// Animator is disabled either way.
	/// </summary>
	public void Punch(Transform source, float force)
	{
		punchTime = Time.time;
		wasPunched = true;
		origRotation = transform.rotation;
		if (PerfomanceChecker.PerfomanceGrade < 3)
		{
			
			GetComponent<Collider>().enabled = false;
			ragdoll.TurnOn(source.position, force);
			
		}else{
		rb.AddExplosionForce(force, source.position, 100f);
		}
		animator.enabled = false; 
	}
}
