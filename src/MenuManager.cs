/*
 * Runs the menu scene. Start loads the progress keys that GameManager saves, unlocks level buttons
 * up to MaxOpenLevel, and shows the level list or the mode panel according to the lvls flag.
 * LoadLevel and LoadSurvival store the level and a GAMEMODE of 0 or 1 before loading the Game
 * scene, where GameManager reads them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuManager : MonoBehaviour
{

    public static MenuManager instance;
    public GameObject textLoading;
    public GameObject not;
    public GameObject modes;
    public GameObject lvls;
    public GameObject crossPromo;

    public PlayerData playerInfo;

    public GameObject[] locked;

    [System.Serializable]
    public struct PlayerData
    {

        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;

        public int GAMEMODE;




    }



    void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE", playerInfo.GAMEMODE);
    }


    public void LoadLevel(int levelID)
    {
        // Levels above MaxOpenLevel are ignored and nothing is shown.
        if (levelID <= PlayerPrefs.GetInt("MaxOpenLevel", 1))
        {
            PlayerPrefs.SetInt("lvls", 0);
            playerInfo.GAMEMODE = 0;
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            textLoading.SetActive(true);
            Debug.Log("Level " + levelID + " loaded");
            SceneManager.LoadScene("Game");
        }



    }

    public void LoadSurvival()
    {
        Debug.Log("SURVIVAL MODE ACTIVATED");
        playerInfo.GAMEMODE = 1;
        SavePlayerData();
        textLoading.SetActive(true);
        SceneManager.LoadScene("Game");
    }

    void Start()
    {
        LoadPlayerData();
        int lvls = PlayerPrefs.GetInt("lvls", 0);
        if (lvls == 0)
        {
            modes.SetActive(true);
            this.lvls.SetActive(false);
        }
        else
        {
            modes.SetActive(false);
            this.lvls.SetActive(true);
        }
        // The flag is reset so the menu opens on the mode panel next time, unless
        // GameManager.LoadMenu sets it again.
        PlayerPrefs.SetInt("lvls", 0);
    }

    void LoadPlayerData()
    {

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
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");
        }

        int maxL = PlayerPrefs.GetInt("MaxOpenLevel", 1);

        // Keeps MaxOpenLevel at least as high as LevelCurrent, the same rule
        // GameManager.SavePlayerData applies.
        if (playerInfo.LevelCurrent >= maxL)
        {
            maxL = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", maxL);
        }

        // Hides locked[1] through locked[maxL - 1], so maxL 3 hides entries 1 and 2. Entry 0 is
        // never touched, and the array must hold at least maxL entries.
        for (int i = 1; i < maxL; i++)
        {
            locked[i].SetActive(false);
        }


    }


    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

}
