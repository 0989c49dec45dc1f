/*
 * Drives the main menu from a prepared save and checks the panel it opens on, the level buttons,
 * survival mode, the external links and the scene loader. Each test starts with Menu, which wipes
 * the saved preferences, writes the given keys and starts the host, so tests share no save data.
 * Menu does not add a "tutor" key, so tests that enter the game set it themselves.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void M1_MenuOpensOnTheSavedPanelAndUnlocksOpenLevels()
        {
            // With "lvls" set to 1 the menu opens on the level list and clears the flag, so the
            // next plain Menu() call opens on the story panel.
            Menu(("lvls", 1), ("MaxOpenLevel", 3), ("LevelCurrent", 5));
            Assert.True(Shown("Level1"));
            Assert.False(Shown("Story"));
            Assert.Equal(0, PlayerPrefs.GetInt("lvls"));
            // A saved current level above MaxOpenLevel raises it, and its locks go.
            Assert.Equal(5, PlayerPrefs.GetInt("MaxOpenLevel"));
            Assert.False(Shown("Lock5"));
            // The lock of the first level past the raised maximum (6 here) stays visible.
            Assert.True(Shown("Lock6"));

            Menu();
            Assert.True(Shown("Story"));
            Assert.False(Shown("Level1"));
        }

        [Fact]
        public void M2_LevelButtonStartsAnOpenLevelAndRefusesALockedOne()
        {
            Menu(("MaxOpenLevel", 2));
            Tap("Story");
            // MaxOpenLevel is 2, so level 3 is locked: the tap succeeds but nothing loads and no
            // current level is saved.
            Tap("Level3");
            Assert.Equal("menu", Scene);
            Assert.False(PlayerPrefs.HasKey("LevelCurrent"));

            // Invoking the button directly, then settling the host separately, lets the test see
            // the Loading screen before the scene load completes.
            GameObject.Find("Level2").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(Shown("Loading"));
            Play.Host.Settle();
            Assert.Equal("Game", Scene);
            Assert.Equal(0, PlayerPrefs.GetInt("GAMEMODE"));
            Assert.Equal(2, PlayerPrefs.GetInt("LevelCurrent"));
            // Level 2's goal is one alien, so the mission text names it in the singular.
            Assert.Equal("Kill 1 alien", Pc.TEXTMISS.text);
        }

        [Fact]
        public void M3_SurvivalStartsTheGameInModeOne()
        {
            // The tutorial is marked as seen here because Menu, unlike InGame, adds no "tutor"
            // key.
            Menu(("tutor", 1));
            Tap("Survival");
            Assert.Equal("Game", Scene);
            Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODE"));
            Assert.Equal("SURVIVE", Pc.TEXTMISS.text);
            Assert.True(Shown("SurvivalBadge"));
        }

        [Fact]
        public void M4_LinksOpenTheirUrlsAndTheLoaderLoadsItsScene()
        {
            Menu();
            // The links write their OpenURL calls to standard output, so the log is captured from
            // stdout, not the usual standard error.
            string opened = Log(() =>
            {
                Tap("RateGame");
                Tap("YouTube");
                Tap("Website");
            }, stdout: true);
            Assert.Contains("OpenURL https://example.com/game", opened);
            Assert.Contains("OpenURL https://www.youtube.com/channel/", opened);
            Assert.Contains("OpenURL https://example.com/", opened);

            Tap("LoadGameScene");
            Assert.Equal("Game", Scene);
        }
    }
}
