/*
 * Runs a game scene's session state. On Awake it sizes the ownership arrays and restores progress,
 * currency, cosmetics and player stats from PlayerPrefs, and on Start it applies the chosen hat,
 * skin, trail and jetpack. Play, pause, win and lose switch gameState and Time.timeScale, and
 * Pause, Win, Lose and Buy can trigger an interstitial ad. The shop methods keep a committed
 * selection and a temp selection that Next and Prev browse, so the preview can be undone on close.
 * Purchases and scene changes go through SavePlayerData, which writes the keys that LoadPlayerData
 * and the menu scene read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityStandardAssets.CrossPlatformInput;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the GameManager that awoke last; HatsShopController reads prices and the
    /// selected hat through it.
    /// </summary>
    public static GameManager instance;

    public int noAdsStartMoney = 2000;
    public int jetpackPrice = 2000;
    public int reward = 500;
    /// <summary>
    /// Stays 0 until SaveTutor stores the tutorial as seen; while it is 0, LoadPlayerData shows
    /// totObj and pauses the game.
    /// </summary>
    private int tutor;

    public GBNHZshow gb;

    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;
    public GameObject screenLoseWithAd;

    public Material horseView;
    public GameObject oxygen;
    public GameObject jetpackButton;

    public GameObject hatsBuyButton;
    public GameObject hatsSelectButton;
    public int[] hatsPrices;

    public GameObject trailsBuyButton;
    public GameObject trailsSelectButton;
    public int[] trailsPrices;

    public int[] skinsPrices;
    public Texture2D[] textures;

    public SP_upgradeMenu sp;

    /// <summary>
    /// Ownership per hat index: index 0 always counts as owned, and only indices from 1 on are
    /// stored.
    /// </summary>
    private bool[] boughtHats;

    public int selectedHat;
    /// <summary>
    /// The hat shown while browsing the shop. It becomes selectedHat only through SelectHat or
    /// BuyHat, and CloseHatShop resets it.
    /// </summary>
    private int tempSelectedHat;

    private bool[] boughtTrails;

    public int selectedTrail;
    private int tempSelectedTrail;

    public bool[] boughtSkins;
    public int selectedSkin;
    private int tempSelectedSkin;

    public GameState gameState;
    public string gameURL;

    private int lastFrameCount;

    public Vector2 JoyPos;
    public GameObject skinSelectContainer;
    public GameObject[] adsObjects;


    public GameObject btnGetAlly;

    public GameObject btnBuyJetpack;
    public GameObject trailsShopLock;

    public PlayerData playerInfo;

    public Text CurrencyText;
    public Image xpBar;
    public GameObject totObj;
    private int pauseCount;
    private Text[] skinPricesTexts;

    /// <summary>
    /// The arrays are created before LoadPlayerData because the Load methods write into them by
    /// index.
    /// </summary>
    void Awake()
    {

        instance = this;
        BotController.lastAD = 0;
        BotController.deathCounter = 0;
        boughtHats = new bool[hatsPrices.Length];


        boughtSkins = new bool[textures.Length];

        boughtTrails = new bool[trailsPrices.Length];

        LoadPlayerData();
    }

    /// <summary>
    /// A value set here lasts only until the next Update in Play state, which overwrites JoyPos
    /// from the cross-platform axes.
    /// </summary>
    public void SetJoy(Vector2 v)
    {
        JoyPos = v;
    }

    public void ZTest(GameObject test)
    {
    }

    /// <summary>
    /// Runs the sample once. Fewer than 100 frames in five seconds means under 20 fps (for example,
    /// 80 frames is 16 fps), and then the camera's far clip plane is cut to 100. WaitForSeconds
    /// counts scaled time, so the wait does not advance while timeScale is 0.
    /// </summary>
    IEnumerator CheckFPS()
    {
        lastFrameCount = Time.frameCount;
        yield return new WaitForSeconds(5);

        if (lastFrameCount + 100 > Time.frameCount)
        {
            Camera.main.farClipPlane = 100;
            // This stops every coroutine running on this GameManager, not only this one.
            StopAllCoroutines();
        }
    }

    void Update()
    {
        CurrencyText.text = playerInfo.xpCurrency.ToString();
        // The cast to float avoids integer division. The bar fills over 250 + 250 × PLEVEL XP, so
        // PLEVEL 1 gives 500 and 125 XP fills a quarter of it.
        xpBar.fillAmount = (float)playerInfo.XP / (250 + playerInfo.PLEVEL * 250);

        // The axes are read only in Play, so JoyPos keeps its last value while the game is paused,
        // won or lost.
        if (gameState == GameState.Play)
        {
            JoyPos.x = CrossPlatformInputManager.GetAxis("Horizontal");
            JoyPos.y = CrossPlatformInputManager.GetAxis("Vertical");
        }
    }

    void Start()
    {
        // Start runs after Awake, so the selections loaded there are ready and the customize model
        // shows the committed hat, skin and trail.
        CustomizeController.instance.UpdateHat(selectedHat);


        CustomizeController.instance.UpdateSkin(selectedSkin);

        CustomizeController.instance.UpdateTrail(selectedTrail);
        CustomizeController.instance.availableTrails[selectedTrail].SetActive(false);

        // The Pause that LoadPlayerData sets while the tutorial is unseen stays until it is closed.
        if (tutor != 0)
        {
            ChangeState("Play");
        }


        // The jetpack model and its button follow the saved flag, which LoadPlayerData treats as
        // bought when the key was never stored.
        if (playerInfo.jetpackBought)
        {
            RealPlayerController.Instance.jetpack.SetActive(true);
            jetpackButton.SetActive(true);
        }
        else
        {
            RealPlayerController.Instance.jetpack.SetActive(false);
            jetpackButton.SetActive(false);
        }

        StartCoroutine(CheckFPS());
    }

    public void BuyJetpack()
    {

        // Buy already deducts the price and saves; the second save, after the flag is set, is what
        // persists jetpackBought.
        if (Buy(jetpackPrice))
        {
            playerInfo.jetpackBought = true;
            trailsShopLock.SetActive(false);
            btnBuyJetpack.SetActive(false);

            RealPlayerController.Instance.jetpack.SetActive(true);
            jetpackButton.SetActive(true);

            SavePlayerData();
        }
    }

    public void SelectSkin(int number)
    {
        // An owned skin is simply equipped. An unowned one is bought first, and on success it is
        // marked owned, saved, and its price tag is hidden by UpdateSkinsContainer.
        if (boughtSkins[number])
        {
            selectedSkin = number;
            tempSelectedSkin = number;
            CustomizeController.instance.UpdateSkin(number);
        }
        else
        {
            if (Buy(skinsPrices[number]))
            {
                if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
                {
                    PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);
                    gb.ShowNow();
                }

                boughtSkins[number] = true;
                selectedSkin = number;
                tempSelectedSkin = number;
                CustomizeController.instance.UpdateSkin(number);
                SavePlayerData();
                UpdateSkinsContainer();
            }
        }
    }

    /// <summary>
    /// Takes a string so UI events can call it. An unknown name only logs a warning and leaves the
    /// state and timeScale as they were.
    /// </summary>
    public void ChangeState(string state)
    {
        switch (state)
        {
            case "Play":
                gameState = GameState.Play;
                Time.timeScale = 1;
                break;
            case "Pause":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                // Every third Pause shows an ad and restarts the count: counts 1 and 2 do nothing,
                // and 3 triggers the ad and resets to 0. The tutorial pause in LoadPlayerData
                // counts too, while Shop pauses without counting.
                pauseCount++;
                if (pauseCount >= 3)
                {
                    pauseCount = 0;
                    PlayerController.Instance.lastAds = Time.time;
                    gb.ShowNow();
                }
                break;
            case "Shop":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                break;
            case "Win":
                gameState = GameState.Win;
                Time.timeScale = 0;
                break;
            case "Lose":
                gameState = GameState.Lose;
                Time.timeScale = 0;
                break;
            default:
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }
    }

    public void LoadMenu(int lvls)
    {

        // Both branches save and load the menu. They differ only in the lvls flag, 0 for lvls 0
        // and 1 for any other value, which MenuManager.Start uses to open the level list instead
        // of the mode panel.
        if (lvls == 0)
        {
            PlayerPrefs.SetInt("lvls", 0);
            SavePlayerData();
            Application.LoadLevel("menu");
        }
        else
        {
            PlayerPrefs.SetInt("lvls", 1);
            SavePlayerData();
            Application.LoadLevel("menu");
        }
    }

    public void LevelRestart()
    {
        // Saving first keeps currency and progress across the reload of the same scene.
        SavePlayerData();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void RecurrectPlayer()
    {
    }

    public void LevelNext()
    {


        // Win has already raised LevelCurrent; it is not let past 18, so level 18 repeats.
        if (playerInfo.LevelCurrent > 18)
        {
            playerInfo.LevelCurrent = 18;
        }


        SavePlayerData();

        // Scenes alternate: from moon the next scene is mars, and from any other scene it is moon.
        if (SceneManager.GetActiveScene().name == "moon")
        {
            Application.LoadLevel("mars");
        }
        else
        {
            Application.LoadLevel("moon");
        }
    }

    public void Rewarded()
    {
        // Saves at once and refreshes the upgrade window so the new balance shows.
        playerInfo.xpCurrency += reward;
        SavePlayerData();
        sp.UpdateWindow();
    }

    public void Win()
    {
        // LevelEnded records the level just finished, and LevelCurrent moves to the next one
        // before saving so that SavePlayerData can raise MaxOpenLevel. For example, finishing
        // level 4 stores LevelEnded 4 and LevelCurrent 5.
        playerInfo.LevelEnded = playerInfo.LevelCurrent;
        playerInfo.LevelCurrent += 1;
        SavePlayerData();


        gameState = GameState.Win;
        Time.timeScale = 0;

        screenGame.SetActive(false);
        screenWin.SetActive(true);

        // Stores the elapsed time modulo 180, so 200 s gives 20.
        PlayerPrefs.SetFloat("ADS_Timer", Time.time % 180);

        PlayerController.Instance.lastAds = Time.time;
        gb.ShowNow();
    }

    /// <summary>
    /// Returns true only after the price has been deducted and saved, so callers record the item
    /// afterwards. A false result leaves the balance untouched.
    /// </summary>
    public bool Buy(int price)
    {
        if (playerInfo.xpCurrency > price)
        {
            // An ad is shown when more than 30 s of real time have passed since the stored
            // lastAds. It is also shown when the stored value is ahead of the clock, as after a
            // relaunch where realtimeSinceStartup starts again from 0 (for example, stored 400 and
            // now 12).
            if (PlayerPrefs.GetFloat("lastAds") + 30 < Time.realtimeSinceStartup || PlayerPrefs.GetFloat("lastAds") > Time.realtimeSinceStartup)
            {
                PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);
                GBNHZshow.Instance.ShowNow();
            }

            playerInfo.xpCurrency -= price;
            SavePlayerData();
            return true;
        }
        else
        {
            return false;
        }

    }

    public void BuyHat(int number)
    {
        // Buys the hat being browsed (tempSelectedHat), commits it through SelectHat, and swaps
        // the buy button for the select button.
        if (Buy(hatsPrices[tempSelectedHat]))
        {
            boughtHats[tempSelectedHat] = true;
            SelectHat();
            hatsBuyButton.SetActive(false);
            hatsSelectButton.SetActive(true);
            PlayerController.Instance.currentHat += 1;
            SavePlayerData();
        }
    }

    public void SelectHat()
    {
        // Writes the key directly; SaveHats writes it again on the next full save.
        selectedHat = tempSelectedHat;
        PlayerPrefs.SetInt("selectedHat", selectedHat);
    }

    public void NextHat()
    {

        // Wraps around the model list, so with 4 hats index 3 goes to 0. boughtHats is sized from
        // hatsPrices, so hatsPrices needs at least as many entries as availableHats.
        if (tempSelectedHat < CustomizeController.instance.availableHats.Length - 1)
        {
            tempSelectedHat++;
        }
        else
        {
            tempSelectedHat = 0;
        }

        // The select button shows for an owned hat and the buy button otherwise; the preview
        // changes either way.
        if (boughtHats[tempSelectedHat])
        {
            hatsBuyButton.SetActive(false);
            hatsSelectButton.SetActive(true);
        }
        else
        {
            hatsBuyButton.SetActive(true);
            hatsSelectButton.SetActive(false);
        }

        CustomizeController.instance.UpdateHat(tempSelectedHat);
    }

    public void PrevHat()
    {

        // Wraps from 0 to the last model index.
        if (tempSelectedHat > 0)
        {
            tempSelectedHat--;
        }
        else
        {
            tempSelectedHat = CustomizeController.instance.availableHats.Length - 1;
        }

        if (boughtHats[tempSelectedHat])
        {
            hatsBuyButton.SetActive(false);
            hatsSelectButton.SetActive(true);
        }
        else
        {
            hatsBuyButton.SetActive(true);
            hatsSelectButton.SetActive(false);
        }

        CustomizeController.instance.UpdateHat(tempSelectedHat);
    }

    public void CloseHatShop()
    {
        // Drops the preview and shows the committed hat again.
        tempSelectedHat = selectedHat;
        CustomizeController.instance.UpdateHat(selectedHat);
    }

    public void BuyTrail(int number)
    {
        // Follows the same flow as BuyHat, using tempSelectedTrail.
        if (Buy(trailsPrices[tempSelectedTrail]))
        {
            boughtTrails[tempSelectedTrail] = true;
            SelectTrail();
            trailsBuyButton.SetActive(false);
            trailsSelectButton.SetActive(true);
            PlayerController.Instance.currentRocketTrailType += 1;
            SavePlayerData();
        }
    }

    public void SelectTrail()
    {
        selectedTrail = tempSelectedTrail;
        PlayerController.Instance.currentRocketTrailType += 1;
        PlayerPrefs.SetInt("selectedTrail", selectedTrail);
    }

    public void NextTrail()
    {

        // Wraps like NextHat; boughtTrails is sized from trailsPrices.
        if (tempSelectedTrail < CustomizeController.instance.availableTrails.Length - 1)
        {
            tempSelectedTrail++;
        }
        else
        {
            tempSelectedTrail = 0;
        }

        if (boughtTrails[tempSelectedTrail])
        {
            trailsBuyButton.SetActive(false);
            trailsSelectButton.SetActive(true);
        }
        else
        {
            trailsBuyButton.SetActive(true);
            trailsSelectButton.SetActive(false);
        }

        CustomizeController.instance.UpdateTrail(tempSelectedTrail);
    }

    public void PrevTrail()
    {

        if (tempSelectedTrail > 0)
        {
            tempSelectedTrail--;
        }
        else
        {
            tempSelectedTrail = CustomizeController.instance.availableTrails.Length - 1;
        }

        if (boughtTrails[tempSelectedTrail])
        {
            trailsBuyButton.SetActive(false);
            trailsSelectButton.SetActive(true);
        }
        else
        {
            trailsBuyButton.SetActive(true);
            trailsSelectButton.SetActive(false);
        }

        CustomizeController.instance.UpdateTrail(tempSelectedTrail);
    }

    public void CloseTrailShop()
    {
        // Restores the committed trail, as CloseHatShop does for hats.
        tempSelectedTrail = selectedTrail;
        CustomizeController.instance.UpdateTrail(selectedTrail);
    }

    /// <summary>
    /// Unlike Win, this leaves level progress unchanged and does not save.
    /// </summary>
    public void Lose()
    {
        gameState = GameState.Lose;
        Time.timeScale = 0;
        Debug.Log("Lose");

        screenGame.SetActive(false);
        screenLose.SetActive(true);

        PlayerController.Instance.lastAds = Time.time;
        gb.ShowNow();
    }

    public void LoadPlayerData()
    {

        // The level and mode fields change only when their key exists; otherwise they keep the
        // values set on playerInfo in the inspector. The other counters fall back to 0, PLEVEL to
        // 1 and PENERGY to 50.
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }

        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }

        if (PlayerPrefs.HasKey("GAMEMODE"))
        {
            playerInfo.GameMode = PlayerPrefs.GetInt("GAMEMODE");
        }

        playerInfo.XP = PlayerPrefs.GetInt("XP");
        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount");
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
        playerInfo.MyAlly = PlayerPrefs.GetInt("MyAlly");
        playerInfo.MyChildren = PlayerPrefs.GetInt("MyChildren");
        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL", 1);
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency");
        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY", 50);
        tutor = PlayerPrefs.GetInt("tutor", 0);
        // A missing key reads as 1, so the jetpack counts as bought and its buy button and the
        // trail shop lock are hidden.
        int jBought = PlayerPrefs.GetInt("jetpackBought", 1);

        if (jBought == 0)
        {
            playerInfo.jetpackBought = false;
        }
        else
        {
            playerInfo.jetpackBought = true;
            btnBuyJetpack.SetActive(false);
            trailsShopLock.SetActive(false);
        }

        LoadHats();
        LoadSkins();
        LoadTrails();

        // Each maximum is 100 plus 100 per upgrade level, so healthLvl 2 gives 300. Health, oxygen
        // and energy start full and rage starts at 0. PlayerController must be on this same
        // GameObject.
        GetComponent<PlayerController>().healthMax = 100 + 100 * PlayerPrefs.GetInt("healthLvl");
        GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;

        GetComponent<PlayerController>().oxygenMax = 100 + 100 * PlayerPrefs.GetInt("foodLvl");
        GetComponent<PlayerController>().oxygenCurrent = GetComponent<PlayerController>().oxygenMax;

        GetComponent<PlayerController>().rageMax = 100 + 100 * PlayerPrefs.GetInt("waterLvl");
        GetComponent<PlayerController>().rageCurrent = 0;

        GetComponent<PlayerController>().energyMax = 100 + 100 * PlayerPrefs.GetInt("agilityLvl");
        GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;

        if (tutor == 0)
        {
            totObj.SetActive(true);
            ChangeState("Pause");
            Time.timeScale = 0;
        }
        else
        {
            totObj.SetActive(false);
            ChangeState("Play");
        }

        // Skill_0_lvl adds 10% per level and Horn multiplies by 1 plus its value: level 3 with
        // Horn 1 gives 1.3 × 2 = 2.6. The 10f keeps the division fractional.
        GetComponent<PlayerController>().dmg_multiplier = (1f + PlayerPrefs.GetInt("Skill_0_lvl", 0) / 10f) * (1 + PlayerPrefs.GetInt("Horn", 0));
    }

    private void LoadTrails()
    {
        selectedTrail = PlayerPrefs.GetInt("selectedTrail", 0);
        tempSelectedTrail = selectedTrail;

        // Index 0 is owned by default and never read from storage; any nonzero stored value counts
        // as owned.
        boughtTrails[0] = true;
        for (int i = 1; i < trailsPrices.Length; i++)
        {
            int stat = PlayerPrefs.GetInt("boughtTrail_" + i, 0);
            if (stat == 0)
            {
                boughtTrails[i] = false;
            }
            else
            {
                boughtTrails[i] = true;
            }
        }
    }

    private void LoadHats()
    {
        selectedHat = PlayerPrefs.GetInt("selectedHat", 0);
        tempSelectedHat = selectedHat;

        boughtHats[0] = true;
        for (int i = 1; i < hatsPrices.Length; i++)
        {
            int stat = PlayerPrefs.GetInt("boughtHat_" + i, 0);
            if (stat == 0)
            {
                boughtHats[i] = false;
            }
            else
            {
                boughtHats[i] = true;
            }
        }
    }

    private void LoadSkins()
    {
        selectedSkin = PlayerPrefs.GetInt("selectedSkin", 0);
        tempSelectedSkin = selectedSkin;
        boughtSkins[0] = true;

        for (int i = 1; i < skinsPrices.Length; i++)
        {
            int stat = PlayerPrefs.GetInt("boughtSkin_" + i, 0);
            if (stat == 0)
            {
                boughtSkins[i] = false;
            }
            else
            {
                boughtSkins[i] = true;
            }
        }

        // Passing true includes inactive children. The i-th Text found is treated as the price tag
        // of skin i, so the child order must match skinsPrices.
        skinPricesTexts = skinSelectContainer.GetComponentsInChildren<Text>(true);
        UpdateSkinsContainer();
    }
    /// <summary>
    /// Hides the parent of each owned skin's price text and writes the price into the others.
    /// </summary>
    void UpdateSkinsContainer()
    {
        for (int i = 0; i < skinPricesTexts.Length; i++)
        {
            if (boughtSkins[i])
            {
                skinPricesTexts[i].rectTransform.parent.gameObject.SetActive(false);
            }
            else
            {
                skinPricesTexts[i].text = skinsPrices[i].ToString();
            }
        }
    }


    /// <summary>
    /// Marks the tutorial as seen. The free money is granted only while the money key is 0 and the
    /// component is enabled, and getMoney sets that key, so the grant happens once.
    /// PlayerPrefs.Save writes to disk right away.
    /// </summary>
    public void SaveTutor()
    {
        PlayerPrefs.SetInt("tutor", 1);
        int money = PlayerPrefs.GetInt("money", 0);
        if (money == 0 && GetComponent<IfYouBuyItIGiveYouMoney>().enabled)
        {
            GetComponent<IfYouBuyItIGiveYouMoney>().getMoney();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Index 0 is skipped because loading always treats it as owned.
    /// </summary>
    private void SaveTrails()
    {
        PlayerPrefs.SetInt("selectedTrail", selectedTrail);

        for (int i = 1; i < trailsPrices.Length; i++)
        {
            if (boughtTrails[i])
            {
                PlayerPrefs.SetInt("boughtTrail_" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("boughtTrail_" + i, 0);
            }
        }
    }

    private void SaveHats()
    {
        PlayerPrefs.SetInt("selectedHat", selectedHat);

        for (int i = 1; i < hatsPrices.Length; i++)
        {
            if (boughtHats[i])
            {
                PlayerPrefs.SetInt("boughtHat_" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("boughtHat_" + i, 0);
            }
        }
    }

    private void SaveSkins()
    {
        PlayerPrefs.SetInt("selectedSkin", selectedSkin);

        for (int i = 1; i < skinsPrices.Length; i++)
        {
            if (boughtSkins[i])
            {
                PlayerPrefs.SetInt("boughtSkin_" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("boughtSkin_" + i, 0);
            }
        }
    }

    /// <summary>
    /// GAMEMODE is not written here; MenuManager stores it.
    /// </summary>
    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);

        PlayerPrefs.SetInt("MyChildren", playerInfo.MyChildren);
        PlayerPrefs.SetInt("MyAlly", playerInfo.MyAlly);
        PlayerPrefs.SetInt("allyAmount", playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount", playerInfo.childAmount);

        PlayerPrefs.SetInt("XP", playerInfo.XP);
        PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);


        if (playerInfo.jetpackBought)
        {
            PlayerPrefs.SetInt("jetpackBought", 1);
        }
        else
        {
            PlayerPrefs.SetInt("jetpackBought", 0);
        }

        SaveHats();
        SaveSkins();
        SaveTrails();


        GetComponent<UpgradeManager>().SavePP();
        // MaxOpenLevel only rises: LevelCurrent 5 over a stored 3 makes it 5, while replaying
        // level 2 leaves it at 5.
        int maxL = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent > maxL)
        {
            PlayerPrefs.SetInt("MaxOpenLevel", playerInfo.LevelCurrent);
        }
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    /// <summary>
    /// ChangeState maps its Shop case to Pause, since there is no separate shop state.
    /// </summary>
    public enum GameState
    {
        Play,
        Pause,
        Win,
        Lose
    };

    /// <summary>
    /// Serializable so its values can be set in the inspector; LoadPlayerData keeps those values
    /// for keys that were never saved.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public int XP;
        public int PLEVEL;
        public int PHEALTH;
        public int PENERGY;
        public int PFOOD;
        public int MyAlly;
        public int MyChildren;
        public int allyAmount;
        public int childAmount;
        public int xpCurrency;
        public int LevelCurrent;
        public int LevelEnded;
        public bool jetpackBought;

        public int GameMode;
    }
}
