/*
 * Loads four stat levels and four unlock flags from PlayerPrefs in Awake, then redraws the upgrade
 * bars, prices and heal-unlock buttons every frame in Update. UpgradeButton is the purchase path:
 * it checks the level cap of 10, the currency and the player level, and may show an ad at most
 * once per 30 seconds. It then deducts the price, raises the level or sets the flag, and calls
 * SavePP. SavePP writes the prefs and then recomputes the PlayerController maxima from the values
 * it just stored. LoadPP runs in Awake, so levels are already known when Start hides maxed
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Fill images set each frame to level / 10, so level 10 shows a full bar.
    /// </summary>
    public Image barHealthUpgrade, barWaterUpgrade, barAgilityUpgrade, barFoodUpgrade;
    /// <summary>
    /// Levels run from 0 to 10, and UpgradeButton refuses a purchase at 10. PlayerPrefs.GetInt
    /// returns 0 for a key never saved, so a fresh install starts every stat at 0.
    /// </summary>
    public int healthLvl;
    public int agilityLvl;
    public int foodLvl;
    public int waterLvl;
    /// <summary>
    /// Prices recomputed in Update as 50 + 50 × level, so level 3 costs 200. UpgradeButton compares
    /// currency against these, so they follow the level as of the last Update.
    /// </summary>
    public int healthCount, waterCount, agilityCount, foodCount;
    public Text healthCountText, waterCountText, agilityCountText, foodCountText;

    /// <summary>
    /// Unlock flags: 0 means not bought and 1 means bought. They are persisted under skillHeal,
    /// skillSwipe, skillSearch and horn.
    /// </summary>
    private int skillHeal;
    private int skillSwipe;
    private int skillSearch;
    private int Horn;

    public GameObject btnHeal,btnGameHeal, btnSwipe, btnSearch;

    public GameObject btnHealClose,btnSwipeClose,btnSearchClose,btnHornClose;
    public GameObject btnHealOpen, btnSwipeOpen,btnSearchOpen,btnHornOpen;

    public GameObject[] PlayerCoinBars;

    GameManager gm;

    /// <summary>
    /// Indexed 0 for heal, 1 for swipe, 2 for search and 3 for Horn by SkillsCostTextDisabler; each
    /// array needs at least four entries.
    /// </summary>
    public GameObject[] SkillsCostTexts;
    public GameObject[] SkillsCostIcons;
    public GameObject[] SkillsReleaseIcons;

    void Awake()
    {
        // Requires a GameManager on the same GameObject; SavePP and UpgradeButton reach playerInfo
        // through this reference.
        gm = GetComponent<GameManager>();

        // Runs in Awake so the levels are loaded before Start calls CheckUpgradesButtons.
        LoadPP();
    }

    private void Start()
    {
        CheckUpgradesButtons();
    }

    void LoadPP()
    {
        healthLvl = PlayerPrefs.GetInt("healthLvl");
        agilityLvl = PlayerPrefs.GetInt("agilityLvl");
        foodLvl = PlayerPrefs.GetInt("foodLvl");
        waterLvl = PlayerPrefs.GetInt("waterLvl");

        skillHeal = PlayerPrefs.GetInt("skillHeal");
        skillSwipe = PlayerPrefs.GetInt("skillSwipe");
        skillSearch = PlayerPrefs.GetInt("skillSearch");
        Horn = PlayerPrefs.GetInt("horn");

        // Heal is the only skill whose locked-state object is switched off here; swipe and search
        // only get their button turned on.
        if (skillHeal == 1)
        {
            btnGameHeal.SetActive(true);
            btnHeal.SetActive(true);
            btnHealClose.SetActive(false);
        }


        if (skillSwipe == 1)
            btnSwipe.SetActive(true);

        if (skillSearch == 1)
            btnSearch.SetActive(true);

        // Replaces cost labels with release icons for skills that were already bought.
        SkillsCostTextDisabler();

    }

    /// <summary>
    /// Persists levels, flags and currency, and pushes the derived maxima into the PlayerController
    /// on the same GameObject. Levels are written before being read back below, so the maxima
    /// reflect the level just bought.
    /// </summary>
    public void SavePP()
    {
        PlayerPrefs.SetInt("healthLvl", healthLvl);
        PlayerPrefs.SetInt("agilityLvl", agilityLvl);
        PlayerPrefs.SetInt("foodLvl", foodLvl);
        PlayerPrefs.SetInt("waterLvl", waterLvl);

        // Each maximum is 100 + 100 per level, so healthLvl 2 gives 300. Water level drives
        // rageMax, food drives oxygenMax and agility drives energyMax.
        GetComponent<PlayerController>().healthMax = 100 + 100 * PlayerPrefs.GetInt("healthLvl");
        GetComponent<PlayerController>().rageMax = 100 + 100 * PlayerPrefs.GetInt("waterLvl");
        GetComponent<PlayerController>().oxygenMax = 100 + 100 * PlayerPrefs.GetInt("foodLvl");
        GetComponent<PlayerController>().energyMax = 100 + 100 * PlayerPrefs.GetInt("agilityLvl");
        // Multiplier is (1 + Skill_0_lvl / 10) × (1 + the int stored under the key read here);
        // Skill_0_lvl 5 with that int at 0 gives 1.5.
        GetComponent<PlayerController>().dmg_multiplier = (1+PlayerPrefs.GetInt("Skill_0_lvl") / 10f) * (1+PlayerPrefs.GetInt("Horn",0));

        PlayerPrefs.SetInt("skillHeal", skillHeal);
        PlayerPrefs.SetInt("skillSwipe", skillSwipe);
        PlayerPrefs.SetInt("skillSearch", skillSearch);

        PlayerPrefs.SetInt("horn", Horn);

        // Saved alongside the levels so a purchase's deduction survives a restart.
        PlayerPrefs.SetInt("xpCurrency", gm.playerInfo.xpCurrency);



        // Flushes to disk now rather than waiting for a normal application quit.
        PlayerPrefs.Save();
    }

    void Update()
    {

        // The heal unlock offer is shown only from player level 4, matching the requirement in
        // UpgradeButton.
        if (GetComponent<GameManager>().playerInfo.PLEVEL < 4)
        {
            btnHealOpen.SetActive(false);
            btnHealClose.SetActive(true);
        }
        else if (GetComponent<GameManager>().playerInfo.PLEVEL >= 4)
        {
            btnHealOpen.SetActive(true);
            btnHealClose.SetActive(false);
        }

        // Once heal is bought, both the open and closed variants are hidden. This runs after the
        // level check each frame, so it always wins.
        if (skillHeal == 1)
        {
            btnHealOpen.SetActive(false);
            btnHealClose.SetActive(false);

        }


        // Dividing by 10f keeps the float result, so level 5 gives 0.5.
        barHealthUpgrade.fillAmount = healthLvl / 10f;
        barWaterUpgrade.fillAmount = waterLvl / 10f;
        barAgilityUpgrade.fillAmount = agilityLvl / 10f;
        barFoodUpgrade.fillAmount = foodLvl / 10f;
        healthCount = 50 + 50 * healthLvl;
        waterCount = 50 + 50 * waterLvl;
        agilityCount = 50 + 50 * agilityLvl;
        foodCount = 50 + 50 * foodLvl;
        // At the cap, the label shows "bought" instead of a price.
        if (healthLvl < 10)
            healthCountText.text = "" + healthCount;
        else healthCountText.text = "bought";

        if (waterLvl < 10)
            waterCountText.text = "" + waterCount;
        else waterCountText.text = "bought";

        if (agilityLvl < 10)
            agilityCountText.text = "" + agilityCount;
        else agilityCountText.text = "bought";

        if (foodLvl < 10)
            foodCountText.text = "" + foodCount;
        else foodCountText.text = "bought";


    }

    /// <summary>
    /// Swaps each bought skill's cost display for its release icon. Called from LoadPP and after
    /// every UpgradeButton, so the labels follow the flags.
    /// </summary>
    void SkillsCostTextDisabler()
    {
        if (skillHeal == 1)
        {
            SkillsCostIcons[0].SetActive(false);

            SkillsReleaseIcons[0].SetActive(true);

        }

        if (skillSwipe == 1)
        {
            SkillsCostTexts[1].SetActive(false);
            SkillsCostIcons[1].SetActive(false);

            SkillsReleaseIcons[1].SetActive(true);
        }

        if (skillSearch == 1)
        {
            SkillsCostTexts[2].SetActive(false);
            SkillsCostIcons[2].SetActive(false);

            SkillsReleaseIcons[2].SetActive(true);

        }

        if (Horn == 1)
        {
            SkillsCostTexts[3].SetActive(false);
        }



    }


    /// <summary>
    /// Hides the upgrade button of each maxed stat by looking it up by name. GameObject.Find
    /// returns only active objects, so a button already hidden is not found and the null check
    /// skips it.
    /// </summary>
    public void CheckUpgradesButtons()
    {
        if (healthLvl >= 10)
        {
            GameObject btnHealthUg = GameObject.Find("hpButtonUpgrade");
            if (btnHealthUg != null)
            {
                btnHealthUg.SetActive(false);
            }
        }
        if (waterLvl >= 10)
        {
            GameObject btnWaterUg = GameObject.Find("wtButtonUpgrade");
            if (btnWaterUg != null)
            {
                btnWaterUg.SetActive(false);
            }
        }
        if (agilityLvl >= 10)
        {
            GameObject btnAgilityUg = GameObject.Find("agButtonUpgrade");
            if (btnAgilityUg != null)
            {
                btnAgilityUg.SetActive(false);
            }
        }
        if (foodLvl >= 10)
        {
            GameObject btnFoodUg = GameObject.Find("fdButtonUpgrade");
            if (btnFoodUg != null)
            {
                btnFoodUg.SetActive(false);
            }
        }
    }

    /// <summary>
    /// "hp", "wt", "ag" and "fd" buy stat levels; "s1", "s2" and "s3" buy skills. An unknown code
    /// or an unaffordable purchase changes nothing, but the refresh at the end still runs.
    /// </summary>
    public void UpgradeButton(string varName)
    {
        if (varName == "hp" && healthLvl < 10 && gm.playerInfo.xpCurrency >= healthCount)
        {
            // The ad is shown when more than 30 seconds have passed since the stored time. It is
            // also shown when the stored time is later than now, since realtimeSinceStartup
            // restarts at 0 each launch. With 100 stored, 120 shows none and 131 shows one.
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            // Pays the price Update computed for the old level before raising it, so going from
            // level 0 to 1 costs 50.
            gm.playerInfo.xpCurrency -= healthCount;
            healthLvl += 1;
            SavePP();

            // Refills health to the new maximum that SavePP just raised.
            gameObject.GetComponent<PlayerController>().healthCurrent = gameObject.GetComponent<PlayerController>().healthMax;

        }
        else if (varName == "wt" && waterLvl < 10 && gm.playerInfo.xpCurrency >= waterCount)
        {
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            gm.playerInfo.xpCurrency -= waterCount;
            waterLvl += 1;
            SavePP();

        }
        else if (varName == "ag" && agilityLvl < 10 && gm.playerInfo.xpCurrency >= agilityCount)
        {
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            gm.playerInfo.xpCurrency -= agilityCount;
            agilityLvl += 1;
            SavePP();

            // Refills energy to the new maximum.
            gameObject.GetComponent<PlayerController>().energyCurrent = gameObject.GetComponent<PlayerController>().energyMax;

        }
        else if (varName == "fd" && foodLvl < 10 && gm.playerInfo.xpCurrency >= foodCount)
        {
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            gm.playerInfo.xpCurrency -= foodCount;
            foodLvl += 1;
            SavePP();

            // Refills oxygen to the new maximum.
            gameObject.GetComponent<PlayerController>().oxygenCurrent = gameObject.GetComponent<PlayerController>().oxygenMax;

        }
        else if (varName == "s1" && gm.playerInfo.PLEVEL >= 4 && skillHeal == 0 && gm.playerInfo.xpCurrency >= 1000)
        {
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            FindObjectOfType<UpgradeManager>().SkillsReleaseIcons[0].SetActive(false);
            gm.playerInfo.xpCurrency -= 1000;
            skillHeal = 1;
            btnGameHeal.SetActive(true);
            btnHeal.SetActive(true);
            FindObjectOfType<UpgradeManager>().SkillsReleaseIcons[0].SetActive(false);
            SavePP();
        }
        else if (varName == "s2" && gm.playerInfo.PLEVEL >= 5 && skillSwipe == 0 && gm.playerInfo.xpCurrency >= 7000)
        {
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            gm.playerInfo.xpCurrency -= 7000;
            skillSwipe = 1;
            btnSwipe.SetActive(true);
            SavePP();
        }
        else if (varName == "s3" && gm.playerInfo.PLEVEL >= 5 && skillSearch == 0 && gm.playerInfo.xpCurrency >= 3000)
        {
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);

                GBNHZshow.Instance.ShowNow();
            }
            gm.playerInfo.xpCurrency -= 3000;
            skillSearch = 1;
            btnSearch.SetActive(true);
            SavePP();
        }



        // Refreshes buttons and labels whether or not anything was bought.
        CheckUpgradesButtons();
        SkillsCostTextDisabler();
    }
}
