/*
 * Drives a Unity player character from joystick input held on the `GameManager` (`gm`) found on
 * the same object, and keeps its health, energy, oxygen and rage stats, combo, level and mission
 * progress. `Awake` caches `gm` and the timers, and `Start` calls `FindPlayer` to bind the real
 * player body, its animator and its trigger colliders. Each frame `Update` refreshes the bars,
 * clamps the stats, handles death and then runs stats, animation, eating, timed calls, missions
 * and combo decay in that order. `FixedUpdate` moves the body on foot, by jetpack or in a slam.
 * The public spell, attack, jump and oxygen methods change the shared timers and `animstate`, and
 * `AnimUpdate` turns `animstate` into animator parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Cached result of the scene search made by `Instance`.
	/// </summary>
	private static PlayerController instance;

	/// <summary>
	/// Searches the scene with `FindObjectOfType` only while the cache is null, so the first caller
	/// pays for the search.
	/// </summary>
	public static PlayerController Instance
	{
		get
		{
			if( instance == null ) {
				instance = FindObjectOfType<PlayerController>();
			}			
			return instance;
		}
	}

	/// <summary>
	/// Reads XP from the shared player info on `gm`, so any value set here is seen by every reader
	/// of `playerInfo`.
	/// </summary>
	public int GetXP(){
	
		return gm.playerInfo.XP;
	}


	public void SetXP(int x){
		gm.playerInfo.XP = x;
	}

	public int GetPLEVEL(){
		return gm.playerInfo.PLEVEL;
	}

	public void SetPLEVEL(int x){
		gm.playerInfo.PLEVEL = x;
	}

	/// <summary>
	/// Set when a death is handled so that the death sequence starts only once; the `death`
	/// coroutine clears it after the respawn.
	/// </summary>
	bool oneDeath = false;

	public GameObject player;
	public float runSpeed;
	/// <summary>
	/// Scales `runSpeed` in `UpdateMovement`; `InWaterUpdate` sets it.
	/// </summary>
	public float runSpeed_multiplier = 1.0f;
	/// <summary>
	/// Speed factor in `MovePlayer`; `PlayerRun` sets it to 2, and `Update` puts it back to 1 once
	/// `speedTimer` runs out.
	/// </summary>
	public float speedFocus;
	public float turnSpeed;
	public float attackSpeed;
    public Transform trForward;
    public Transform trCenter;
    private AudioSource punchSound;
    private AudioSource comboSound;
	/// <summary>
	/// Seconds left on the `PlayerRun` boost, counted down in `Update`.
	/// </summary>
	public float speedTimer;
	/// <summary>
	/// Indexed by `currentCombo - 2`, so combos 2 to 6 need at least five entries.
	/// </summary>
	public GameObject[] comboSigns;
	public int healthMax;
	public int healthCurrent;
	public int energyMax;
	public int energyCurrent;
	public int oxygenMax;
	public int oxygenCurrent;
	public int rageMax;
	public int rageCurrent;
	/// <summary>
	/// Health recorded on the previous check, used to spot a fresh loss while health is at or below
	/// 25%.
	/// </summary>
	int hpCheck;
	public int Damage;
    public Image barHealth;
    public Image barEnergy;
	public Image barFood;
	public Image barWater;
	public Text counterLEVEL;

	public PlayerTriggerCollider PTC;
	public PlayerTriggerCollider PTCBack;
	public GameObject btnFood;
	public GameObject btnWater;
	public GameObject[] availableHats;
    public Animation anim;
    public Animator animator;
    public int animstate;

	public Text TEXTMISS;
	public Text TEXTINFO;

	/////////////////////////
	// special abilities
	//////////////////////////

	public float dmg_multiplier = 1.0f;

    ////////////////
    [Range(10, 100)]
    public float maxHeight = 27;
	public float inWaterMultiply= 1;

	public GameObject oxygenButton;
	private GameObject oxygen;
	public GameObject jumpButton;
	public GameObject slamButton;
	
	public GameObject attackButton;
	private btnCd attackButtonCoolDown;
	private btnCd slamButtonCoolDown;

	Vector3 trforlocalscale;
	/// <summary>
	/// The `GameManager` on this same object; it holds the joystick position, the game state and
	/// the saved player info.
	/// </summary>
	GameManager gm;
	float lastKilledAlienTime;
    /// <summary>
    /// Inspector `runSpeed` captured in `FindPlayer`; `UpdateMovement` adds it back each step, so
    /// later changes to `runSpeed` do not build up.
    /// </summary>
    float maxspeed;
    float eattimer;
    /// <summary>
    /// Eating timer: set to `eattimer` (2) and drained at 16 per second, so one bite blocks other
    /// actions for about 0.125 s.
    /// </summary>
    float eatf;
    float attacktimer;
    /// <summary>
    /// Attack lock timer: set to `attacktimer` (0.8) and drained at 1 per second; while above zero,
    /// moves and other actions are blocked.
    /// </summary>
    float attackf;
    float attackfBack;
    float tenergy;
    bool swimbool;
    public bool slam = false;
    /// <summary>
    /// Seconds gathered toward the next 4-second oxygen and rage drain in `UpdateStats`.
    /// </summary>
    float t;
    float trft;
	float oot;

    float jumpf;
    public float jumptimer;
    public bool inair;
	public bool inwater;
    public Transform trJump;
    public float jumpSpeed;
    public bool isJetpack;

	public fadeStats inHp;
	public fadeStats ibEn;
	public fadeStats inFd;
	public fadeStats inWt;
	public List<GameObject> animals;

	public Button btnHeal;
	public Button btnSwipe;
	public Button btnBeckAttack;

	public Transform stPos;


	public GBNHZshow lanridor;


	/// <summary>
	/// Kill combo from 0 to 6, raised by `AddCombo` and lowered by `UpdateCombo`.
	/// </summary>
	public int currentCombo;
	/// <summary>
	/// Levels gained during this scene; the "Get a new level" missions only need it to reach 1.
	/// </summary>
	public int currentLevel;
	public int currentHat;
	public int currentRocketTrailType;
	public int currentSlamKilledAliens;
	public int currentOxygen;
	public int currentSkin;
	public int currentAlien;
	public int currentColor;
	Vector3 vel;
	public Transform jetpack;
	public Vector2 maxJetpackAngles;
	public float jetpackSpeed = 10f;
	public float maxJetpackSpeed = 10f;
	public float jetpackRotateSpeed = 5f;
	/// <summary>
	/// Smoothed jetpack steering: `y` is pitch and `x` is yaw offset; roll is derived from `x`.
	/// </summary>
	Vector2 jetpackAngle;
	/// <summary>
	/// Forward speed during a slam. It starts at `jetpackSpeed` and rises by 20 per second.
	/// </summary>
	float slamSpeed;

	float lastDamage;
	/// <summary>
	/// Time of the last `ShowNow` call or of the last damage; `LastDamageCheck` waits 180 s after
	/// it.
	/// </summary>
	public float lastAds;

	[SerializeField] public string[] stayAnims;
	public GameObject FadeDeath;

	/// <summary>
	/// Seconds spent moving on foot; every full second over 1 pays 5 XP.
	/// </summary>
	float XPforRun;


	/// <summary>
	/// Stamps both the damage time and `lastAds`, so taking damage also pushes back the next timed
	/// `ShowNow`. Health may go below zero here; `Update` detects death.
	/// </summary>
	public void ApplyDamage(int _damage){
        lastDamage = Time.timeSinceLevelLoad;
        lastAds = Time.timeSinceLevelLoad;
		healthCurrent -= _damage;
	}

    
	/// <summary>
	/// Costs 10 energy and needs 20 rage but takes only 5 rage, then doubles the walk speed for 5
	/// s.
	/// </summary>
	public void PlayerRun()
	{
		if (energyCurrent >= 10 && rageCurrent >= 20)
		{
			energyCurrent -= 10;
			rageCurrent -= 5;
			speedFocus = 2;
			speedTimer = 5f;
		}
	}

	/// <summary>
	/// Costs 80 energy and clears rage, and heals half of max health. For example, with `healthMax`
	/// 100 and health 70, health becomes 120 and is then capped to 100.
	/// </summary>
	public void SpellHeal()
	{
		if (energyCurrent >= 80)
		{
			healthCurrent += healthMax/2;
			energyCurrent -= 80;
			rageCurrent = 0;

			if (energyCurrent < 0)
				energyCurrent = 0;
			if (healthCurrent > healthMax)
				healthCurrent = healthMax;
		}
	}

	/// <summary>
	/// Back strike through the rear trigger `PTCBack` for double damage. It is allowed only while
	/// no eating or attack timer runs, and it costs 25 energy and 15 rage.
	/// </summary>
	public void SpellBeckAttack()
	{
		if (eatf == 0 && attackf == 0)
		{
			if (energyCurrent >= 25 && rageCurrent >= 15)
			{
				energyCurrent -= 25;
				rageCurrent -= 15;
				if (energyCurrent < 0)
					energyCurrent = 0;
				
				// With `attacktimer` at 0.8 the `> 0.2` test passes right away, so damage lands on
				// the press and not at the end of the animation.
				attackfBack = attacktimer;
				if (attackfBack > 0.2 && PTCBack.coltag == "Animal")
				{
					if (PTCBack.colobj != null)
						PTCBack.colobj.GetComponent<BotController>().healthCurrent -= Damage * 2 * dmg_multiplier;
				}
				animstate = 6;
			}
		}
	}

	/// <summary>
	/// Front swipe for triple damage, costing 45 energy and 40 rage. It also starts the attack lock
	/// and lunges the body forward at `attackSpeed`.
	/// </summary>
	public void SpellSwipe()
	{
		if (energyCurrent >= 45 && rageCurrent >= 40)
		{
			if (eatf == 0 && attackf == 0)
			{
				rageCurrent -= 40;
				energyCurrent -= 45;

				if (energyCurrent < 0)
					energyCurrent = 0;
				attackf = attacktimer;
				if (attackf > 0.2 && PTC.coltag == "Animal")
				{
					if (PTC.colobj != null)
						PTC.colobj.GetComponent<BotController>().healthCurrent -= Damage * 3 * dmg_multiplier;
				}
				animstate = 4;
                player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
			}
		}
	}
    /// <summary>
    /// Picks idle (0) or turning (5) animation only when there is no forward input, then yaws by
    /// `JoyPos.x * turnSpeed * 100` degrees per second.
    /// </summary>
    public void RotatePlayer(){
        if (eatf == 0 && attackf == 0)
        {
            if (Mathf.Abs(gm.JoyPos.y) < 0.1f)
            {
                if (Mathf.Abs(gm.JoyPos.x) < 0.6f)animstate = 0;
                else animstate = 5;
            }
        }
        player.transform.Rotate(new Vector3(0, gm.JoyPos.x * turnSpeed * 100 * Time.fixedDeltaTime, 0));
    }
	/// <summary>
	/// Rigidbody of the player body, cached in `FindPlayer`; `MovePlayer` and `ToggleJetpack` use
	/// it.
	/// </summary>
	Rigidbody rbpl;
    /// <summary>
    /// Builds this step's displacement from `JoyPos.y` in three bands: above 0.8 runs at 1.5×,
    /// between 0 and 0.8 walks at 1/1.5×, below 0 backs off at 1/3×. A `y` of exactly 0.8 or 0 fits
    /// no band and leaves `vel` zero. For example, with `runSpeed` 8, `y` 1, `speedFocus` 1 and a
    /// 0.02 s step, the move is 0.24 units.
    /// </summary>
    public void MovePlayer()
    {
        if (eatf == 0 && attackf == 0)
        {
           
            // Called from `FixedUpdate`, where `Time.deltaTime` reads as the fixed step.
            vel = Vector3.zero; 

            rbpl.useGravity = true;
            if (gm.JoyPos.y > 0.8f)
            {
                animstate = 1;

                vel += transform.forward * runSpeed * 3 / 2 * Time.deltaTime * gm.JoyPos.y * speedFocus;
            }
            else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0f)
            {
                animstate = 2;
                vel += transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y * speedFocus/1.5f;
            }
            else if (gm.JoyPos.y < 0)
            {
                animstate = 5;
                vel += transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y/3f*speedFocus;
            }
			if (vel != Vector3.zero) {
			
				XPforRun += Time.deltaTime;
			}

			// Turns each second of movement into 5 XP and restarts the count.
			if (XPforRun > 1) {
				XPforRun = 0;

				gm.playerInfo.XP += 5;
			}
			// On the ground the new step is applied and also saved in world space. In the air the
			// saved world step is turned back into local space, so the body keeps drifting the
			// same world direction even while it turns.
			if (!inair)
			{
                player.transform.Translate(vel);
                lastVelocity = player.transform.TransformDirection(vel);
            }
			else
			{
                player.transform.Translate(player.transform.InverseTransformDirection(lastVelocity));

				
            }
		}

    }

    /// <summary>
    /// Last movement step in world space; it carries momentum while airborne and is also written by
    /// jetpack flight.
    /// </summary>
    Vector3 lastVelocity;

    /// <summary>
    /// Flies forward at a speed that eases toward `maxJetpackSpeed`, and steers by easing pitch and
    /// yaw toward joystick targets. The yaw target is divided by `4 * speed / max`, so at full
    /// speed it is a quarter of `maxJetpackAngles.x`. Roll is set to `-10 ×` the yaw offset, and
    /// the height is hard-capped at `maxHeight`.
    /// </summary>
    public void JetpackMovePlayer()
    {
        jetpackSpeed = Mathf.Lerp(jetpackSpeed, maxJetpackSpeed, Time.fixedDeltaTime);
        jetpackAngle.y = Mathf.Lerp(jetpackAngle.y, -maxJetpackAngles.y * gm.JoyPos.y, Time.fixedDeltaTime * jetpackRotateSpeed);
        jetpackAngle.x = Mathf.Lerp(jetpackAngle.x, gm.JoyPos.x * maxJetpackAngles.x / (4 * jetpackSpeed / maxJetpackSpeed), Time.fixedDeltaTime * jetpackRotateSpeed);

        Vector3 delta = Vector3.forward * jetpackSpeed * Time.fixedDeltaTime;
        player.transform.Translate(delta);
        lastVelocity = player.transform.TransformDirection(delta);

        // Adds the yaw offset to the current yaw each step, so a held sideways input keeps the
        // body turning instead of holding one heading.
        Vector3 a = player.transform.localRotation.eulerAngles;
        Vector3 ang = new Vector3(jetpackAngle.y, a.y + jetpackAngle.x, -jetpackAngle.x*10);
        player.transform.localRotation = Quaternion.Euler(ang);



        if (player.transform.position.y > maxHeight)
        {
            Vector3 pos = player.transform.position;
            pos.y = maxHeight;
            player.transform.position = pos;
        }
    }
    /// <summary>
    /// Basic punch. It is gated only by the eating and attack timers, not by energy, and it takes
    /// 25 energy with a floor of zero. Above 90 rage the animator plays at double speed.
    /// </summary>
    public void PlayerAttack()
	{
		if (eatf == 0 && attackf == 0) {
			
			if (rageCurrent > 90) {
				animator.speed = 2;
			} else {
				animator.speed = 1;
			}
			punchSound.Play ();
			energyCurrent -= 25;
			if (energyCurrent < 0)
				energyCurrent = 0;
			attackf = attacktimer;
			if (attackf > 0.2 && PTC.coltag == "Animal") {
				if (PTC.colobj != null) {
					BotController contr = PTC.colobj.GetComponent<BotController>();
					contr.healthCurrent -= Damage * dmg_multiplier; 
					contr.agressive = true;
                    // A bot whose health falls to zero or below is punched away from the player
                    // with a force value of 5000.
                    if(contr.healthCurrent <= 0)contr.Punch(player.transform,5000);
				}
			}
			animstate = 4;
		}
	}

    /// <summary>
    /// Needs more than 45 energy. It starts with the current jetpack speed and hides the jetpack
    /// button until `EndSlam` brings it back.
    /// </summary>
    public void PlayerSlamAttack()
    {
        if (energyCurrent > 45)
        {
            slam = true;
            energyCurrent -= 45;
            slamSpeed = jetpackSpeed;
            gm.jetpackButton.SetActive(false);
        }
    }
    public void EndSlam()
    {
        slam = false;
        gm.jetpackButton.SetActive(true);
    }
    /// <summary>
    /// Switching off restores gravity and the animator, hides the slam button and levels the body
    /// to yaw only. Switching on shows the slam button only when airborne, removes vertical
    /// velocity, and turns off gravity and the animator. Both paths end by telling
    /// `CustomizeController` to toggle as well.
    /// </summary>
    public void ToggleJetpack()
    {
        if (isJetpack)
        {
            player.GetComponent<Rigidbody>().useGravity = true;
            animator.enabled = true;
            isJetpack = false;
            slamButton.SetActive(false);

            Vector3 Angle = player.transform.rotation.eulerAngles;
            Angle.x = 0;
            Angle.z = 0;
            player.transform.rotation = Quaternion.Euler(Angle);
        }
        else
        {
            if (inair)
            {
                slamButton.SetActive(true);
            }

            rbpl.useGravity = false;
            Vector3 vel = rbpl.velocity;
            vel.y = 0;
            rbpl.velocity = vel;
            animator.enabled = false;
            isJetpack = true;
            
        }
        CustomizeController.instance.ToggleJetpack();
    }

    /// <summary>
    /// Starts a bite only while the food or water button is shown and nothing else is running;
    /// `AnimalEvents` applies the effects while `eatf` stays above 0.2.
    /// </summary>
    public void PlayerFood()
	{
		if (btnFood.activeSelf == true || btnWater.activeSelf == true) {
			if (eatf == 0 && attackf == 0) {
				animstate = 3;
				eatf = eattimer;

			}
		}
		
	}

	/// <summary>
	/// True for the 0.8 s after a jump; `AnimUpdate` holds the jump animation until `jumpf` runs
	/// out.
	/// </summary>
	bool isJump = false;
    public void PlayerJump()
    {
        if (!inair)
        {
            isJump = true;
            jumpf = 0.8f;
            // Launches along the offset from the body to `trJump`, scaled by `jumpSpeed`, so the
            // jump's height and direction come from where that marker sits.
            player.GetComponent<Rigidbody>().velocity = new Vector3(trJump.position.x - player.transform.position.x, trJump.position.y - player.transform.position.y, trJump.position.z - player.transform.position.z) * jumpSpeed;

            if (isJump) animstate = 7;
        }
    }


	/// <summary>
	/// Runs after `Awake` has set `gm`. `FindPlayer` must come first because `player`, `animator`,
	/// `rbpl` and `stPos` are used below it.
	/// </summary>
	void Start()
	{
        FindPlayer();
        healthCurrent = healthMax;
		energyCurrent = energyMax;
		oxygenCurrent = oxygenMax;
		rageCurrent = 0;
		if (gm.playerInfo.PLEVEL<=1) gm.playerInfo.PLEVEL=1;

		// The stats were just filled, so this branch runs only when `healthMax` is zero or less.
		if (healthCurrent <= 0)
        {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
			oxygenCurrent = oxygenMax;
			if (gm.playerInfo.PLEVEL <= 1)  gm.playerInfo.PLEVEL = 1;
        }

		lastDamage = Time.timeSinceLevelLoad;

        // Binds the front and back trigger colliders by the exact child names "trforward" and
        // "ptcBack"; any other children are ignored.
        PlayerTriggerCollider[] pTCs = player.GetComponentsInChildren<PlayerTriggerCollider>();
        foreach (PlayerTriggerCollider pTC in pTCs)
		{
            if (pTC.gameObject.name == "ptcBack")
            {
                PTCBack = pTC;
            }
            else if (pTC.gameObject.name == "trforward")
            {
                PTC = pTC;
            }
		}

		// In `GameMode` 0 the mission title comes from `LevelCurrent` 1 to 18. Any other mode
		// shows a survival title, and levels outside 1 to 18 leave the text as it was.
		if (gm.playerInfo.GameMode == 0)
		{
			if (gm.playerInfo.LevelCurrent == 1)TEXTMISS.text = "Take oxygen 2 times";
			else if (gm.playerInfo.LevelCurrent == 2)TEXTMISS.text = "Kill 1 alien";
			else if (gm.playerInfo.LevelCurrent == 3)TEXTMISS.text = "Get 2x combo";
			else if (gm.playerInfo.LevelCurrent == 4)TEXTMISS.text = "Kill 3 aliens";
			else if (gm.playerInfo.LevelCurrent == 5)TEXTMISS.text = "Take oxygen 10 times";
			else if (gm.playerInfo.LevelCurrent == 6)TEXTMISS.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 7)TEXTMISS.text = "Get 4x combo";
			else if (gm.playerInfo.LevelCurrent == 8)TEXTMISS.text = "Kill 8 aliens";
			else if (gm.playerInfo.LevelCurrent == 9)TEXTMISS.text = "Buy a new hat";
			else if (gm.playerInfo.LevelCurrent == 10)TEXTMISS.text = "Take oxygen 20 times";
			else if (gm.playerInfo.LevelCurrent == 11)TEXTMISS.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 12)TEXTMISS.text = "Kill 15 aliens";
			else if (gm.playerInfo.LevelCurrent == 13)TEXTMISS.text = "Change type of rocket trail";
			else if (gm.playerInfo.LevelCurrent == 14)TEXTMISS.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 15)TEXTMISS.text = "Get SuPeR cOmBo";
			else if (gm.playerInfo.LevelCurrent == 16)TEXTMISS.text = "Kill 3 aliens by slam";
			else if (gm.playerInfo.LevelCurrent == 17)TEXTMISS.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 18)TEXTMISS.text = "Kill 10 aliens by slam";
		}
		else{
			TEXTMISS.text = "SURVIVE";
		}
        // The camera follows the `followCam` of the real player and not this object.
        Camera.main.GetComponent<SmoothFollow>().target = RealPlayerController.Instance.followCam;
		attackButtonCoolDown = attackButton.GetComponentInChildren<btnCd>();
		slamButtonCoolDown = slamButton.GetComponentInChildren<btnCd>();
	}

    /// <summary>
    /// Runs every frame after `AnimUpdate`. It shows the food or water button to match what the
    /// front trigger touches and applies one bite whenever `eatf` is above 0.2.
    /// </summary>
    public void AnimalEvents()
    {
		if ((PTC.coltag == "food" && PTC.colobj != null) || PTC.colWater)
        {
			
			if (PTC.coltag == "food") {
				btnFood.SetActive (true);
				btnWater.SetActive (false);
			} else {
				btnWater.SetActive (true);
				btnFood.SetActive (false);
			}
			ColliderCheck = true;
			if (eatf > 0.2f)
            {
				EatfCheck=true;
				// A food bite gives 3 oxygen, 5 health, 1 energy and 6 XP, ends the bite and
				// forgets the contact. A bot eaten a third time (`eatTimes` 3) is destroyed and
				// counts toward the oxygen mission.
				if (PTC.coltag == "food") {
					BotController bot = PTC.colobj.GetComponent<BotController>();
					if (bot != null) {
                        bot.eatTimes++;
                        oxygenCurrent+=3;
                        healthCurrent += 5;
                        energyCurrent += 1;
				gm.playerInfo.XP += 6;
					eatf = 0;
						PTC.colobj = null;
						PTC.coltag = null;

						if (bot.eatTimes > 2) {
							DestroyCheck = true;

							currentOxygen++;
							Object.Destroy (bot.gameObject);
						}
					}
				}
				// Drinking adds 5 rage, 1 health and 1 energy on every frame of the bite until
				// rage reaches `rageMax`, and then the bite ends.
				if (PTC.colWater) {
					if (rageCurrent < rageMax) {
						
						rageCurrent += 5;
						healthCurrent += 1;
						energyCurrent += 1;
					} else {
						eatf = 0;
						PTC.colobj = null;
						PTC.coltag = null;	
					}
				}

                    PTC.GetComponent<BoxCollider>().enabled = true;


            }

        }
        else
        {
            PTC.GetComponent<BoxCollider>().enabled = true;
            btnFood.SetActive(false);
        }
		if (!PTC.colWater)
			btnWater.SetActive (false);
    }
	/// <summary>
	/// Sets both multipliers. `runSpeed_multiplier` enters `runSpeed` on the next `UpdateMovement`:
	/// `100 * m / 20` adds 5 per unit of `m`.
	/// </summary>
	public void InWaterUpdate(float speed)
	{
		inWaterMultiply = speed;
		runSpeed_multiplier = speed;
	}

	/// <summary>
	/// Rage rises by 20 per kill, and currency is paid before the combo grows. For example, at
	/// `PLEVEL` 3 with combo 4 it pays `(10 + 6) × 4 = 64`; a combo of 0 or 1 counts as 1.
	/// </summary>
	public void KilledAlien(){
		currentAlien++;

		var combo = 1;
		if (currentCombo > 1) {
			combo = currentCombo;
		}


		rageCurrent += 20;

		gm.playerInfo.xpCurrency += (10 + 2 * gm.playerInfo.PLEVEL) * combo;

		AddCombo ();
	}

	/// <summary>
	/// Caps the combo at 6 and plays the sound only when it actually rises. The kill time is
	/// stamped every time, which restarts the decay window.
	/// </summary>
	void AddCombo(){
		if (currentCombo < 6) {

			currentCombo++;
			comboSound.Play ();
		}
		lastKilledAlienTime = Time.time;
		if (currentCombo > 2)
			ShowComboSign ();
	}

	/// <summary>
	/// Below 6 the combo drops after 10 s without a kill; at 6 it drops after 5 s. The kill time is
	/// not restamped, so once the window has passed it keeps dropping by one per frame. For
	/// example, 6 falls to 5 at 5 s, and then the rest drop in quick frames after 10 s.
	/// </summary>
	void UpdateCombo(){
		if (currentCombo < 6) {
			if (lastKilledAlienTime + 10 < Time.time && currentCombo > 0) {
				currentCombo--;

				HideComboSigns ();
			}
		} else {
			print ("Super Combo!");
			if (lastKilledAlienTime + 5 < Time.time) {
				currentCombo--;
				HideComboSigns ();
			}
		}
	}

	/// <summary>
	/// Index `currentCombo - 2` maps combo 3 to entry 1 and combo 6 to entry 4.
	/// </summary>
	void ShowComboSign(){
		
		HideComboSigns ();
		comboSigns [currentCombo - 2].SetActive (true);
	}

	/// <summary>
	/// Turns every sign off, then turns the current combo's sign back on, so a combo of 2 shows
	/// entry 0 even though `ShowComboSign` only fires from 3.
	/// </summary>
	void HideComboSigns(){
	

		for (var i = 0; i < comboSigns.Length; i++) {
			comboSigns [i].SetActive (false);
		}
		if (currentCombo >= 2)
			comboSigns [currentCombo - 2].SetActive (true);
	}

    /// <summary>
    /// Last state sent to the animator; parameters are set only when `animstate` differs from it.
    /// </summary>
    int prevAnimationState;
    /// <summary>
    /// Drains the eating, attack and back-attack timers and forces their animation states. Later
    /// checks win, so jump overrides the back attack and the back attack overrides the attack. Only
    /// a changed state reaches the animator, and nothing is sent while health is zero or less.
    /// </summary>
    public void AnimUpdate()
    {
		eatf -= Time.deltaTime*16;
		if (eatf < 0)
			eatf = 0;
		attackf -= Time.deltaTime; 
		if (attackf < 0)
			attackf = 0;
		else
			animstate = 4;
        attackfBack -= Time.deltaTime;
        if (attackfBack < 0)
            attackfBack = 0;
        else
            animstate = 6;
        if (isJump)
        {
			jumpf -= Time.deltaTime;
			animstate = 7;
			if (jumpf < 0)
            {
                jumpf = 0;
                isJump=false;
            }
        }
		if (prevAnimationState != animstate)
        {
			if (healthCurrent > 0)
            {
                switch (animstate)
                {

                    case 0:

						// Idle resets every animator parameter through `ClearAnimBools`.
						ClearAnimBools();
                        break;

                    case 1:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", true);
                        break;

                    case 2:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", true);


                        break;

                    case 3:
                        animator.SetBool("eat", true);

                        break;

                    case 4:
                        
                        // The trigger is followed by a coroutine that sets the "attack" bool false
                        // after 0.2 s.
                        animator.SetTrigger("attack");
                        StartCoroutine(EndAttackAnimation());
                        break;

					case 5:
						
						animator.SetBool("run", true);
						animator.SetBool("walk", true);
						break;

                    case 6:
                        animator.SetTrigger("attack");
                        break;

                    case 7:
                        animator.SetBool("run", true);
                        animator.SetBool("walk", true);
                        break;
                }
            }
        }
		prevAnimationState = animstate;
    }

    /// <summary>
    /// Keeps the oxygen object the player is inside, so that `TakeOxygen` can destroy it.
    /// </summary>
    public void OxygenTriggerEnter(GameObject _oxygen)
    {
		oxygen = _oxygen;
        oxygenButton.SetActive(true);
		
    }
    public void OxygenTriggerExit()
    {
        oxygen = null;
        oxygenButton.SetActive(false);
    }

    /// <summary>
    /// Each pickup counts for the oxygen missions and gives 20 oxygen and 15 health; `Update` caps
    /// any overflow.
    /// </summary>
    public void TakeOxygen()
    {
        currentOxygen++;
        oxygenCurrent += 20;
        healthCurrent += 15;
        Destroy(oxygen);
        oxygenButton.SetActive(false);
    }

    IEnumerator EndAttackAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        animator.SetBool("attack", false);
        yield return null;
    }

    void CheckFiniteAnimations()
    {
        if (animator.GetBool("attack"))
        {
            animator.SetBool("attack", false);
        }
		
    }

    /// <summary>
    /// Sets every animator parameter by name as a bool, whatever its declared type.
    /// </summary>
    public void ClearAnimBools()
    {
        AnimatorControllerParameter[] prms = animator.parameters;
        for(int i=0;i< prms.Length; i++)
        {
            animator.SetBool(prms[i].name, false);
        }
    }

	public void UpdateStatsNow()
	{
		UpdateStats();
	}

	/// <summary>
	/// Checks for a level-up and then applies the 4-second drains. The level threshold is `250 +
	/// 250 × PLEVEL` XP. For example, at level 1, 501 XP gives level 2, one skill point in
	/// `PlayerPrefs` and an XP reset to 0. Every level divisible by 3 also adds to `childAmount`.
	/// </summary>
	void UpdateStats()
	{
         
		trft += Time.deltaTime;
		if (trft > 1)
			trft = 0;


		if (gm.playerInfo.XP > 250 + gm.playerInfo.PLEVEL * 250)
		{
			
			PlayerPrefs.SetInt ("AvailableSkillPoints", PlayerPrefs.GetInt ("AvailableSkillPoints") + 1);

			gm.playerInfo.PLEVEL++;
            FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player reached level ", (gm.playerInfo.PLEVEL).ToString());
            if (gm.playerInfo.PLEVEL % 3 == 0)
            {
				gm.playerInfo.childAmount++;
			}
			currentLevel++;
			gm.playerInfo.XP = 0;
		}
		// Every 4 s oxygen drops by 3 and rage by 2. With oxygen at zero, each tick costs 5 health
		// and starts the red fade.
		t += Time.deltaTime;
		if (t > 4)
		{
			t = 0;
			oxygenCurrent -= 3;
			if (oxygenCurrent <= 0)
			{
				healthCurrent -= 5;
				inFd.sas = 3;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                oxygenCurrent = 0;
			}
			rageCurrent -= 2;
			if (rageCurrent <= 0)
				rageCurrent = 0;

		}
		counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();


	}
    /// <summary>
    /// Runs each physics step. Outside a slam it pushes the body back down above `maxHeight`,
    /// rebuilds `runSpeed`, moves by foot or jetpack, and regenerates or drains energy. During a
    /// slam it pitches the nose down and accelerates.
    /// </summary>
    void UpdateMovement()
    {

        if (!slam)
        {
            if (player.transform.position.y > maxHeight)
            {
                // The push grows with the square of the height above `maxHeight + 3`. For example,
                // 5 units over gives `2² = 4`, about 0.08 units per 0.02 s step.
                Vector3 pos = player.transform.InverseTransformDirection(Vector3.down) * Time.fixedDeltaTime * ((player.transform.position.y - maxHeight - 3) * (player.transform.position.y - maxHeight - 3));
                player.transform.Translate(pos);
            }

			runSpeed = 100*runSpeed_multiplier / 20 + maxspeed;

			if(!isJetpack)
			{ 
				if (gm.JoyPos.x != 0) RotatePlayer();
				MovePlayer();
			}else
			{
				JetpackMovePlayer();
			}
			if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0)
				animstate = 0;

			// When idle, energy rises by 2 every 0.15 s. With forward input over 0.5, it drops by
			// 1 each second. Other input leaves energy unchanged.
			tenergy += Time.fixedDeltaTime;
			if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0)
			{
				if (tenergy > 0.15f)
				{
					tenergy = 0;
					energyCurrent += 2;
					if (energyCurrent >= energyMax)
						energyCurrent = energyMax;
				}
			}
			else if (gm.JoyPos.y > 0.5f)
			{
				if (tenergy > 1)
				{
					tenergy = 0;
					energyCurrent -= 1;
					if (energyCurrent <= 0)
						energyCurrent = 0;
				}
			}
		}else
		{
            Vector3 Angle = player.transform.localRotation.eulerAngles;
            // Euler pitch reads in 0 to 360. Above 80 the target is 440, which is the same as 80
            // after wrapping, so the nose keeps turning forward through 360 instead of sweeping
            // back.
            if (Angle.x > 80){
 
                Angle.x = Mathf.Lerp(Angle.x, 360+80, Time.fixedDeltaTime *3);
            }
            else
            {

                Angle.x = Mathf.Lerp(Angle.x, 80, Time.fixedDeltaTime * 3);
            }

            player.transform.localRotation = Quaternion.Euler(Angle);
            // The step scales with `Angle.x / 80`. For example, at 40° pitch the body moves half
            // of `slamSpeed` per second.
            player.transform.Translate(Vector3.forward * slamSpeed * Time.fixedDeltaTime * (Angle.x / 80));

            slamSpeed += Time.fixedDeltaTime*20;
            RealPlayerController.Instance.RaycastSlam();
        }
    }



	void UpdateDebug()
	{
	}

    /// <summary>
    /// Runs before `Start`, so `gm` and the eat and attack durations are ready before `FindPlayer`
    /// and the stat setup.
    /// </summary>
    void Awake()
    {
        gm = GetComponent<GameManager>();
        animstate = 0;
        eattimer = 2;
        attacktimer = 0.8f;
    }
	/// <summary>
	/// Death sequence: it waits 1.2 s, fades, and respawns at `stPos` with half health, energy and
	/// oxygen and no rage. After 3.5 s more it hides the fade and allows the next death.
	/// </summary>
	IEnumerator death(){
		
		
		yield return new WaitForSeconds(1.2f);
		FadeDeath.GetComponent<FadeRed> ().StartFade ();
		yield return new WaitForSeconds(0.1f);


		player.transform.position = stPos.position;
		player.transform.rotation = stPos.rotation;

		healthCurrent = healthMax/2;
		energyCurrent = energyMax/2;
		oxygenCurrent = oxygenMax/2;
		rageCurrent = 0;
		yield return new WaitForSeconds(3.5f);
		FadeDeath.GetComponent<Image> ().enabled = false;
		oneDeath = false;
        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player died at level", currentLevel.ToString());
    }

    /// <summary>
    /// Gets the animals on scene.
    /// </summary>
    /// <returns>The animals on scene.</returns>
    
    public List<GameObject> GetAnimalsOnScene(){
          List<GameObject> ret = new List<GameObject> ();
 
            GameObject[] gos = GameObject.FindGameObjectsWithTag ("Animal");

            ret.AddRange (gos);
        
         
        return ret;
    }
    
    /// <summary>
    /// Binds the real player body, its sounds, marker transforms, animator and rigidbody, and
    /// places the body at "startPos". It also records `runSpeed` as the `maxspeed` baseline before
    /// `UpdateMovement` overwrites it.
    /// </summary>
    void FindPlayer()
    {
        player = RealPlayerController.Instance.gameObject;
        punchSound = player.GetComponent<AudioSource>();
        comboSound = Camera.main.GetComponent<AudioSource>();
        stPos = GameObject.Find("startPos").transform;
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        RealPlayerController rpc = player.GetComponent<RealPlayerController>();
        trForward = rpc.trForward;
        trCenter = rpc.trCenter;
        trJump = rpc.trJump;

        jumptimer = 0.8f;
        maxspeed = runSpeed;
        animals = GetAnimalsOnScene();

        player.GetComponent<Rigidbody>().useGravity = true;
        animator = player.GetComponentInChildren<Animator>();
        rbpl = player.GetComponent<Rigidbody>();
    }

	/// <summary>
	/// Hides the "GameMenu" object and reports the win to `gm`.
	/// </summary>
	public void WINWIN(){

		gm.playerInfo.XP = GetXP () ;

		GameObject.Find ("GameMenu").SetActive( false);
		gm.playerInfo.XP = GetXP();
		gm.Win();
	}

	/// <summary>
	/// `GameMode` 0 only. It reports a loss when health is zero or below and resets the stats to
	/// 25. It then checks the current level's target and calls `WINWIN` once the target is met, and
	/// it writes the progress text. This runs in the same frame as the death handling in `Update`,
	/// and the `death` coroutine later overwrites these values with halves of the max.
	/// </summary>
	void UpdateMissionCheck()
	{ 
		if (gm.playerInfo.GameMode == 0)
		{
            if (healthCurrent <= 0)
            {

                healthCurrent = 25;
                oxygenCurrent = 25;
                energyCurrent = 25;
                gm.Lose ();
            }
			if (gm.playerInfo.LevelCurrent == 1)
			{
				if (currentOxygen >= 2)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 2)
			{
				if (currentAlien >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 3)
			{
				if (currentCombo >= 2)WINWIN();

			}
			else if (gm.playerInfo.LevelCurrent == 4)
			{
				if (currentAlien >= 3)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 5)
			{
				if (currentOxygen >= 10)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 6)
			{
				if (currentLevel >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 7)
			{
				if (currentCombo >= 4)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 8)
			{
				if (currentAlien >= 8)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 9)
			{
				if (currentHat >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 10)
			{
				if (currentOxygen >= 20)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 11)
			{
				if (currentLevel >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 12)
			{
				if (currentAlien >= 15)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 13)
			{
				if (currentRocketTrailType >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 14)
			{
				if (currentLevel >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 15)
			{
				if (currentCombo >= 5)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 16)
			{
				if (currentSlamKilledAliens >= 3)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 17)
			{
				if (currentLevel >= 1)WINWIN();
			}
			else if (gm.playerInfo.LevelCurrent == 18)
			{
				if (currentSlamKilledAliens >= 10)WINWIN();
			}

			if (gm.playerInfo.LevelCurrent == 1)TEXTINFO.text = "Take " + currentOxygen.ToString() + "/2 oxygen";
			else if (gm.playerInfo.LevelCurrent == 2)TEXTINFO.text = "Kill " + currentAlien.ToString() + "/1 alien";
			else if (gm.playerInfo.LevelCurrent == 3)TEXTINFO.text = "Got " + currentCombo.ToString() + "/2x combo";
			else if (gm.playerInfo.LevelCurrent == 4)TEXTINFO.text = "Kill " + currentAlien.ToString() + "/3 aliens";
			else if (gm.playerInfo.LevelCurrent == 5)TEXTINFO.text = "Take " + currentOxygen.ToString() + "/10 oxygen";
			else if (gm.playerInfo.LevelCurrent == 6)TEXTINFO.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 7)TEXTINFO.text = "Get " + currentCombo.ToString() + "/4x combo";
			else if (gm.playerInfo.LevelCurrent == 8)TEXTINFO.text = "Kill " + currentAlien.ToString() + "/8 aliens";
			else if (gm.playerInfo.LevelCurrent == 9)TEXTINFO.text = "Buy a new hat";
			else if (gm.playerInfo.LevelCurrent == 10)TEXTINFO.text = "Take oxygen " + currentOxygen.ToString() + "/20 times";
			else if (gm.playerInfo.LevelCurrent == 11)TEXTINFO.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 12)TEXTINFO.text = "Kill " + currentAlien.ToString() + "/15 aliens";
			else if (gm.playerInfo.LevelCurrent == 13)TEXTINFO.text = "Change type of rocket trail";
			else if (gm.playerInfo.LevelCurrent == 14)TEXTINFO.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 15)TEXTINFO.text = "Get SuPeR cOmBo";
			else if (gm.playerInfo.LevelCurrent == 16)TEXTINFO.text = "Kill " + currentSlamKilledAliens.ToString() + "/3 aliens by slam";
			else if (gm.playerInfo.LevelCurrent == 17)TEXTINFO.text = "Get a new level";
			else if (gm.playerInfo.LevelCurrent == 18)TEXTINFO.text = "Kill " + currentSlamKilledAliens.ToString() + "/10 aliens by slam";
                 
        }
        else
		{
            
            TEXTINFO.text = null;

        }

	}

	public void resurrection(){
	}
    /// <summary>
    /// Halves the attack and slam cooldowns above 90 rage, and marks a fresh hit while at 25%
    /// health or less. It starts the death sequence once, counts down the run boost and draws the
    /// bars. It then caps the stats and, while playing, runs the per-frame steps in a fixed order.
    /// </summary>
    void Update()
    {
		if (gm.gameState == GameManager.GameState.Play) {
			if (rageCurrent > 90) {
				attackButtonCoolDown.CD_multiplier = 0.5f;
				slamButtonCoolDown.CD_multiplier = 0.5f;
			} else {
				attackButtonCoolDown.CD_multiplier = 1;
				slamButtonCoolDown.CD_multiplier = 1;
			}
		}
        // Integer math: with health 25 of 100 the result is 25, which counts as low.
        if (healthCurrent * 100 / healthMax <= 25)
        {
            if (hpCheck > healthCurrent)
            {
                inHp.sas = 3;
                hpCheck = healthCurrent;
            }

        }
        else
        {
            hpCheck = healthCurrent;
        }
        if (healthCurrent <= 0 && !oneDeath)
        {
            oneDeath = true;
            FadeDeath.GetComponent<Image>().enabled = true;
            animstate = 12;
            gm.Lose();
            StartCoroutine(death());
        }


        if (speedTimer > 0)
        {
            speedTimer -= Time.deltaTime;
        }
        else
        {
            speedFocus = 1f;
            speedTimer = 0;
        }
       
            // The bars are drawn before the caps below, and Unity limits `fillAmount` to the 0 to
            // 1 range on its own.
            barHealth.fillAmount = (float)healthCurrent / healthMax;
            barEnergy.fillAmount = (float)energyCurrent / energyMax;
            barFood.fillAmount = (float)oxygenCurrent / oxygenMax;
			barWater.fillAmount = (float)rageCurrent / rageMax;
        
        if (healthCurrent > healthMax)
            healthCurrent = healthMax;
        if (energyCurrent > energyMax)
            energyCurrent = energyMax;
        if (oxygenCurrent > oxygenMax)
            oxygenCurrent = oxygenMax;
		if (rageCurrent > rageMax)
			rageCurrent = rageMax;
		if (gm.gameState == GameManager.GameState.Play)
		{
			UpdateStats();
			AnimUpdate();
			AnimalEvents();
			LastDamageCheck();
			UpdateMissionCheck();
			UpdateDebug();
			UpdateCombo();
		}
	}

    int txt;
	/// <summary>
	/// Calls `ShowNow` once 180 s have passed since `lastAds`, then restarts that wait.
	/// </summary>
	void LastDamageCheck()
	{
		bool shouldShow = lastAds + 3*60 < Time.timeSinceLevelLoad;
        if (shouldShow)
        {
            lastAds = Time.timeSinceLevelLoad;
            lanridor.ShowNow();
        }
	}
    bool ColliderCheck;
    bool EatfCheck;
    bool DestroyCheck;

    /// <summary>
    /// Movement runs only in the Play state, at the fixed physics rate.
    /// </summary>
    public void FixedUpdate()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateMovement();
        }
    }


}
