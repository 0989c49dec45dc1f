/*
 * Runs the skill-point screen for four skills (damage, speed, dash, herd). Levels and unspent
 * points live in PlayerPrefs under Skill_N_lvl and AvailableSkillPoints. UpdateWindow reads those
 * keys, refreshes costs, bars and button states, then saves player data. UpdateStatsInOtherScripts
 * turns the levels into multipliers on PlayerController and on the btnCd objects it finds. The
 * upgrade and exchange buttons write PlayerPrefs first and then call these to redraw. They may
 * also show an ad, at most every 30 seconds, and log an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class SP_upgradeMenu : MonoBehaviour
{
	PlayerController playerController;
	GameManager gameManager;

	public Text Text_AvailableSkillPoints;
	public Text Text_SpNeedDamage;
	public Text Text_SpNeedSpeed;
	public Text Text_SpNeedDash;
	public Text Text_SpNeedHerd;
	public Text HerdMaxAmount;
	public Button Button_UpgradeDamage;
	public Button Button_UpgradeSpeed;
	public Button Button_UpgradeDash;
	public Button Button_UpgradeHerd;
	
	public Image Bar_Damage;
	public Image Bar_Speed;
	public Image Bar_Dash;
	public Image Bar_Herd;

	private const int EXCHANGE_MONEY=150;
	private const int EXCHANGE_EXP=200;

	private int AvailableSP;

	private int UpgradeLevel_Damage;
	private int UpgradeLevel_Speed;
	private int UpgradeLevel_Dash;
	private int UpgradeLevel_Herd;
	private const float MAXUPGRADE = 10f;

	public GameObject btnReward;
	// Use this for initialization.
	void Start () {
		UpdateWindow();
	}

	// Update is called once per frame
	void Update () {
	}

	private void Awake()
	{
		// Both references are found here so the UpdateWindow call below can already save through
		// gameManager; Start then redraws once more.
		playerController = FindObjectOfType<PlayerController>();
		gameManager = FindObjectOfType<GameManager>();
		
	UpdateWindow();
	UpdateStatsInOtherScripts();
	}

	public void LvlUP()
	{
		// Adds one unspent point; the labels and buttons only reflect it on the next UpdateWindow.
		PlayerPrefs.SetInt("AvailableSkillPoints",PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
	}

	public void UpdateWindow()//Функция для обновления всей инфомирующей о скиллах инфы
	{
		btnReward.SetActive(true);
		AvailableSP = PlayerPrefs.GetInt("AvailableSkillPoints");
		
		UpgradeLevel_Damage = PlayerPrefs.GetInt("Skill_0_lvl");
		UpgradeLevel_Speed = PlayerPrefs.GetInt("Skill_1_lvl");
		UpgradeLevel_Dash = PlayerPrefs.GetInt("Skill_2_lvl");
		UpgradeLevel_Herd = PlayerPrefs.GetInt("Skill_3_lvl");

		Text_AvailableSkillPoints.text = "Available Skill Points (SP): " + AvailableSP;
		// The next level costs the current level plus one, e.g. level 2 costs 3 SP.
		Text_SpNeedDamage.text = UpgradeLevel_Damage+1 +" SP";
		Text_SpNeedSpeed.text = UpgradeLevel_Speed+1 +" SP";
		Text_SpNeedDash.text = UpgradeLevel_Dash+1 +" SP";
		Text_SpNeedHerd.text = UpgradeLevel_Herd+1 +" SP";
		HerdMaxAmount.text = UpgradeLevel_Herd + "";

		// MAXUPGRADE is a float, so this divides as float: level 4 fills the bar to 0.4.
		Bar_Damage.fillAmount = UpgradeLevel_Damage / MAXUPGRADE;
		Bar_Speed.fillAmount = UpgradeLevel_Speed / MAXUPGRADE;
		Bar_Dash.fillAmount = UpgradeLevel_Dash / MAXUPGRADE;
		Bar_Herd.fillAmount = UpgradeLevel_Herd / MAXUPGRADE;

		// AvailableSP > level means the points cover the level + 1 cost, and the skill must still
		// be below 10. E.g. 3 SP at level 2 enables the button.
		if (AvailableSP > UpgradeLevel_Damage && UpgradeLevel_Damage < MAXUPGRADE)
		{
			Button_UpgradeDamage.interactable = true;
		}
		else
		{
			Button_UpgradeDamage.interactable = false;
		}
		if (AvailableSP > UpgradeLevel_Speed && UpgradeLevel_Speed < MAXUPGRADE)
		{
			Button_UpgradeSpeed.interactable = true;
		}
		else
		{
			Button_UpgradeSpeed.interactable = false;
		}
		if (AvailableSP > UpgradeLevel_Dash && UpgradeLevel_Dash < MAXUPGRADE)
		{
			Button_UpgradeDash.interactable = true;
		}
		else
		{
			Button_UpgradeDash.interactable = false;
		}
		if (AvailableSP > UpgradeLevel_Herd && UpgradeLevel_Herd < MAXUPGRADE)
		{
			Button_UpgradeHerd.interactable = true;
		}
		else
		{
			Button_UpgradeHerd.interactable = false;
		}

		gameManager.SavePlayerData();
	}

	private void UpdateStatsInOtherScripts()
	{
		// The float cast keeps level/20 from truncating to zero. Level 10 with Horn 0 gives 1.5,
		// and Horn 1 doubles that to 3.
		playerController.dmg_multiplier = (1+(float)PlayerPrefs.GetInt("Skill_0_lvl")/20)*(1+PlayerPrefs.GetInt("Horn",0));
		// Speed grows linearly with level: level 5 gives 1.5.
		playerController.runSpeed_multiplier = 1 + PlayerPrefs.GetInt("Skill_1_lvl") / MAXUPGRADE;
		var all_skills = FindObjectsOfType<btnCd>();
		foreach (var skill in all_skills)	{
			// Dash level shortens cooldowns linearly: level 5 gives 0.5 and level 10 gives 0.
			skill.CD_multiplier = 1 - PlayerPrefs.GetInt("Skill_2_lvl") / MAXUPGRADE;
		}
	}

	public void BTN_UpgradeSkill(int index)
	{
		// Ads show at most once every 30 seconds of real time, tracked through PlayerPrefs; a stamp
		// ahead of the clock was left by an earlier launch and no longer counts.
		if (PlayerPrefs.GetFloat("lastAds") + 30f < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)	{
			PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);    GBNHZshow.Instance.ShowNow();	
		}
		string StatName = "Skill_"+index+"_lvl";
		// The level rises before the cost is taken, so the deduction equals the new level and
		// matches the cost shown. E.g. 3 SP at level 2 becomes level 3 with 0 SP. Nothing here
		// checks the balance, so the button's interactable state is the only guard.
		PlayerPrefs.SetInt(StatName, PlayerPrefs.GetInt(StatName) + 1);
		PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") - PlayerPrefs.GetInt(StatName));
		UpdateWindow();
		UpdateStatsInOtherScripts();

		if (index == 3)
		{
			// A herd upgrade also raises playerInfo.allyAmount by one.
			gameManager.playerInfo.allyAmount++;
		}

		var flurry = FindObjectOfType<LANRIDORFlurry>();
		flurry.pSetEventKeyVal("Player upgraded skill", index.ToString());
	}

	public void BTN_BuyExp()
	{
		// 150 currency buys 200 XP. With less currency nothing is exchanged, but the window still
		// redraws and the event below is still logged.
		if (gameManager.playerInfo.xpCurrency >= EXCHANGE_MONEY)
		{
			playerController.SetXP(playerController.GetXP()+EXCHANGE_EXP);
			
		
			gameManager.playerInfo.xpCurrency-=EXCHANGE_MONEY;
			playerController.UpdateStatsNow();
			
			if (PlayerPrefs.GetFloat("lastAds") + 30f < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)	{
				PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);    GBNHZshow.Instance.ShowNow();	
			}
		}
		UpdateWindow();
		
		
		var flurry = FindObjectOfType<LANRIDORFlurry>();
		flurry.pSetEventStr("Buy Exp for money");
	}
}
