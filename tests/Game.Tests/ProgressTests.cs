/*
 * Checks what happens over time in the game scene: oxygen and rage decay, suffocation damage,
 * level-ups from XP, winning a level, dying and respawning, and pausing with its ad throttle. Each
 * test starts a fresh session with InGame and Quiet, then sets fields on the player or game
 * manager directly and waits simulated time for the per-frame logic to react. Log captures
 * standard error, where the game's log and ad messages go.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class ProgressTests
    {
        [Fact]
        public void G7_OxygenAndRageFallEveryFourSecondsAndXpRaisesTheLevel()
        {
            InGame();
            Quiet();
            Pc.rageCurrent = 10;
            // After one four-second tick oxygen falls by 3 (100 to 97) and rage by 2 (10 to 8).
            Wait(4.1f);
            Assert.Equal((97, 8), (Pc.oxygenCurrent, Pc.rageCurrent));

            Pc.oxygenCurrent = 2;
            // Oxygen 2 falls to 0 on the next tick and, being empty, costs 5 health (100 to 95);
            // the red fade, oxygen flash and a 0.95 health bar show it.
            Wait(4);
            Assert.Equal((0, 95), (Pc.oxygenCurrent, Pc.healthCurrent));
            Assert.True(GameObject.Find("FadeRed").GetComponent<UnityEngine.UI.Image>().color.a > 0);
            Assert.True(GameObject.Find("OxygenFlash").GetComponent<UnityEngine.UI.Image>().color.a > 0);
            Assert.Equal(0.95f, Pc.barHealth.fillAmount, 2);

            // The level-1 threshold is 500 and must be exceeded, so 501 raises the player to level
            // 2 and grants one skill point.
            Gm.playerInfo.XP = 501;
            string log = Log(() => Wait(0.1f));
            Assert.Equal(2, Gm.playerInfo.PLEVEL);
            Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
            Assert.Contains("Player reached level  = 2", log);
            Assert.Equal("2", Text("Level"));
            // Level 2 needs more than 750; reaching level 3 also adds the first child, since every
            // third level gives one.
            Gm.playerInfo.XP = 751;
            Wait(0.1f);
            Assert.Equal(1, Gm.playerInfo.childAmount);
        }

        [Fact]
        public void G8_AReachedGoalWinsAndTheNextLevelAlternatesMoonAndMars()
        {
            InGame();
            Quiet();
            // Level 1's goal is 2 oxygen collected, so this wins at once, saves level 1 as ended
            // and opens level 2 as current and maximum.
            Pc.currentOxygen = 2;
            Wait(0.1f);
            Assert.True(Shown("NextLevel"));
            Assert.False(Shown("ScreenGame"));
            Assert.Equal((1, 2, 2), (PlayerPrefs.GetInt("LevelEnded"), PlayerPrefs.GetInt("LevelCurrent"), PlayerPrefs.GetInt("MaxOpenLevel")));
            Tap("NextLevel");
            // Story levels alternate scenes: level 2 loads "moon" and level 3 loads "mars".
            Assert.Equal("moon", Scene);
            Assert.Equal("Kill 1 alien", Pc.TEXTMISS.text);

            Pc.currentAlien = 1;
            Wait(0.1f);
            Tap("NextLevel");
            Assert.Equal("mars", Scene);
            Assert.Equal("Get 2x combo", Pc.TEXTMISS.text);
            Tap("Pause");
            Tap("Restart");
            Assert.Equal("mars", Scene);
            // Restarting reloads the same scene and keeps level 3 as current.
            Assert.Equal(3, Gm.playerInfo.LevelCurrent);
            Tap("Pause");
            Tap("LevelList");
            Assert.Equal("menu", Scene);
            // Level 3 was opened by winning level 2, so the menu shows its button without a lock.
            Assert.True(Shown("Level3"));
            Assert.False(Shown("Lock3"));
        }

        [Fact]
        public void G9_DeathShowsTheLoseScreenAndRespawnsOncePlayResumes()
        {
            // Survival mode with one ally; the player and ally are moved away from their start
            // points so the respawn can be seen.
            InGame(("GAMEMODE", 1), ("MyAlly", 1));
            Quiet();
            GameObject ally = GameObject.FindGameObjectWithTag("ally");
            Player.position = new Vector3(5, 0, 5);
            ally.transform.position = new Vector3(20, 0, 20);
            Pc.healthCurrent = 0;
            Wait(0.1f);
            Assert.True(Shown("Continue"));
            Assert.False(Shown("ScreenGame"));
            Assert.True(GameObject.Find("FadeDeath").GetComponent<UnityEngine.UI.Image>().enabled);
            Wait(2);
            // While the lose screen is up the player is not moved, even after two seconds.
            Assert.Equal(new Vector3(5, 0, 5), Player.position);

            Tap("Continue");
            Wait(1.5f);
            Assert.Equal(GameObject.Find("startPos").transform.position, Player.position);
            // Continuing respawns the player at startPos with health and oxygen at 50 and energy
            // between 50 and 56, and returns the ally to startPosAllys.
            Assert.Equal((50, 50), (Pc.healthCurrent, Pc.oxygenCurrent));
            Assert.InRange(Pc.energyCurrent, 50, 56);
            Assert.True(Vector3.Distance(GameObject.Find("startPosAllys").transform.position, ally.transform.position) < 1);
        }

        [Fact]
        public void G10_PauseStopsTimeAndEveryThirdPauseOrThreeQuietMinutesShowAnAd()
        {
            InGame();
            Quiet();
            string log = Log(() =>
            {
                // The first two pauses show no ad; each one stops time and each resume restores
                // it.
                for (int i = 0; i < 2; i++)
                {
                    Tap("Pause");
                    Assert.Equal((GameManager.GameState.Pause, 0f), (Gm.gameState, Time.timeScale));
                    Tap("Resume");
                    Assert.Equal((GameManager.GameState.Play, 1f), (Gm.gameState, Time.timeScale));
                }
            });
            Assert.DoesNotContain("Ad: ShowNow", log);
            Assert.Contains("Ad: ShowNow", Log(() => Tap("Pause")));
            // The third pause shows an ad and stamps lastAds with the current time.
            Assert.Equal(Time.time, Pc.lastAds);
            Tap("Resume");
            // Three minutes of play without a hit show an ad too.
            Pc.lastAds = Time.timeSinceLevelLoad - 179;
            Assert.Contains("Ad: ShowNow", Log(() => Wait(1.5f)));
            Tap("OpenSkills");
            // Opening the skill panel pauses the game just as the pause button does.
            Assert.Equal((GameManager.GameState.Pause, 0f), (Gm.gameState, Time.timeScale));
        }
    }
}
