/*
 * Pins down the rules the gameplay tests rely on, at their exact edges: buying and ad throttling,
 * each story level's goal, level-up thresholds, upgrade prices and caps, the saved maximum level,
 * spawn weights, state changes and the tutorial bonus. Each test builds a fresh game session from
 * a save with InGame and Quiet, so random draws start from the same seed and no spawned aliens
 * interfere. Most checks call the game manager or upgrade manager directly rather than tapping
 * buttons, to reach inputs the interface would not offer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    /// <summary>The rules that the jobs rest on, with their edges and error paths.</summary>
    public class RuleTests
    {
        [Fact]
        public void BuyNeedsABalanceStrictlyAboveThePriceAndThrottlesAds()
        {
            InGame(("xpCurrency", 300));
            Quiet();
            // A price equal to the balance is refused and the balance is untouched.
            Assert.False(Gm.Buy(300));
            Assert.Equal(300, Gm.playerInfo.xpCurrency);

            // A lastAds stamp of the present moment means an ad was just shown, so this purchase
            // shows none.
            PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup);
            Assert.DoesNotContain("Ad:", Log(() => Assert.True(Gm.Buy(299))));
            Assert.Equal(1, Gm.playerInfo.xpCurrency);
            // The new balance is saved to preferences as well as held in memory.
            Assert.Equal(1, PlayerPrefs.GetInt("xpCurrency"));

            Gm.playerInfo.xpCurrency = 100;
            // With the last ad 31 s ago, the next purchase shows one.
            PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup - 31);
            Assert.Contains("Ad: ShowNow", Log(() => Gm.Buy(50)));
        }

        [Fact]
        public void EachStoryLevelWinsExactlyAtItsGoal()
        {
            // Each entry names a story level, the counter its goal uses and the goal value; levels
            // whose goal is a level-up, hat or trail need a count of 1.
            var goals = new (int level, System.Action<int> set, int goal)[]
            {
                (1, n => Pc.currentOxygen = n, 2), (2, n => Pc.currentAlien = n, 1), (3, n => Pc.currentCombo = n, 2),
                (4, n => Pc.currentAlien = n, 3), (5, n => Pc.currentOxygen = n, 10), (6, n => Pc.currentLevel = n, 1),
                (7, n => Pc.currentCombo = n, 4), (8, n => Pc.currentAlien = n, 8), (9, n => Pc.currentHat = n, 1),
                (10, n => Pc.currentOxygen = n, 20), (11, n => Pc.currentLevel = n, 1), (12, n => Pc.currentAlien = n, 15),
                (13, n => Pc.currentRocketTrailType = n, 1), (14, n => Pc.currentLevel = n, 1), (15, n => Pc.currentCombo = n, 5),
                (16, n => Pc.currentSlamKilledAliens = n, 3), (17, n => Pc.currentLevel = n, 1), (18, n => Pc.currentSlamKilledAliens = n, 10),
            };
            foreach (var (level, set, goal) in goals)
            {
                // Every level restarts a session with all 18 levels open, so no level's progress
                // leaks into the next.
                InGame(("LevelCurrent", level), ("MaxOpenLevel", 18));
                Quiet();
                set(goal - 1);
                Engine.Frame();
                Assert.False(Shown("ScreenWin"), "level " + level + " won early");
                set(goal);
                Engine.Frame();
                Assert.True(Shown("ScreenWin"), "level " + level + " not won");
                // Winning saves the level as ended and the next one as current.
                Assert.Equal((level, level + 1), (PlayerPrefs.GetInt("LevelEnded"), PlayerPrefs.GetInt("LevelCurrent")));
            }
            // Level 18 repeats.
            Tap("NextLevel");
            Assert.Equal(18, Gm.playerInfo.LevelCurrent);
            Assert.Equal("Kill 10 aliens by slam", Pc.TEXTMISS.text);
        }

        [Fact]
        public void LevelUpNeedsMoreThanTheThresholdAndEveryThirdLevelGivesAChild()
        {
            InGame(("PLEVEL", 2));
            Quiet();
            Gm.playerInfo.XP = 750;
            Engine.Frame();
            // 750 equals the level-2 threshold, so nothing changes.
            Assert.Equal((2, 750), (Gm.playerInfo.PLEVEL, Gm.playerInfo.XP));
            Gm.playerInfo.XP = 751;
            Engine.Frame();
            // 751 raises the level to 3, resets XP to 0, adds a child, and counts one level-up
            // towards the mission counter.
            Assert.Equal((3, 0, 1), (Gm.playerInfo.PLEVEL, Gm.playerInfo.XP, Gm.playerInfo.childAmount));
            Assert.Equal(1, Pc.currentLevel);
        }

        [Fact]
        public void UpgradesCostFiftyMorePerLevelStopAtTenAndNeedTheirLevel()
        {
            // Price is 50 times the next level: at healthLvl 9 the next costs 500, so a balance of
            // 549 buys water (50, leaving 499) but not health.
            InGame(("xpCurrency", 549), ("healthLvl", 9), ("PLEVEL", 3));
            Quiet();
            UpgradeManager upgrades = Gm.GetComponent<UpgradeManager>();
            Tap("OpenUpgrades");
            Assert.Equal("500", Text("HealthUpgradePrice"));
            Tap("wtButtonUpgrade");
            Assert.Equal((1, 499), (upgrades.waterLvl, Gm.playerInfo.xpCurrency));
            Tap("hpButtonUpgrade");
            Assert.Equal((9, 499), (upgrades.healthLvl, Gm.playerInfo.xpCurrency));

            Gm.playerInfo.xpCurrency = 5000;
            // With 5000 the first call buys level 10 for 500; the second is refused because 10 is
            // the cap.
            upgrades.UpgradeButton("hp");
            upgrades.UpgradeButton("hp");
            Assert.Equal((10, 4500), (upgrades.healthLvl, Gm.playerInfo.xpCurrency));
            // The heal skill needs a higher player level than 3 and an unknown key does nothing;
            // neither charges anything.
            upgrades.UpgradeButton("s1");
            upgrades.UpgradeButton("unknown");
            Assert.Equal((0, 4500), (PlayerPrefs.GetInt("skillHeal"), Gm.playerInfo.xpCurrency));
            Assert.True(Shown("HealLocked"));
        }

        [Fact]
        public void MaxOpenLevelOnlyGrows()
        {
            // A current level below the saved maximum leaves the maximum at 5; a higher one raises
            // it to 7.
            InGame(("MaxOpenLevel", 5), ("LevelCurrent", 2));
            Quiet();
            Gm.SavePlayerData();
            Assert.Equal(5, PlayerPrefs.GetInt("MaxOpenLevel"));
            Gm.playerInfo.LevelCurrent = 7;
            Gm.SavePlayerData();
            Assert.Equal(7, PlayerPrefs.GetInt("MaxOpenLevel"));
        }

        [Fact]
        public void SpawnTypesFollowTheirWeightsAndZones()
        {
            InGame();
            Quiet();
            var counts = new Dictionary<bool, List<string>> { [false] = new List<string>(), [true] = new List<string>() };
            Transform bots = GameObject.Find("BotsContainer").transform;
            // The first three spawn points without unique objects each spawn 100 times; the seeded
            // random state makes the counts repeatable.
            foreach (SpawnBot point in Object.FindObjectsOfType<SpawnBot>().Where(p => p.uniqueSpawnObjects.Count == 0).Take(3))
                for (int i = 0; i < 100; i++)
                {
                    point.CreateBot();
                    foreach (Transform bot in bots)
                    {
                        counts[point.isInsideVillage].Add(bot.name);
                        // Destroy takes effect at the end of the frame, so each round runs a frame
                        // before the next spawn.
                        Object.Destroy(bot.gameObject);
                    }
                    Engine.Frame();
                }
            // Points inside the village spawn only plain aliens.
            Assert.Equal(new[] { "Alien" }, counts[true].Distinct());
            var forest = counts[false].GroupBy(n => n).ToDictionary(g => g.Key, g => g.Count());
            // Outside the village the weights rank Alien above BlasterAlien above Puddle; the
            // dictionary lookup throws if any of the three never appeared.
            Assert.True(forest["Alien"] > forest["BlasterAlien"] && forest["BlasterAlien"] > forest["Puddle"], string.Join(",", forest));
        }

        [Fact]
        public void ChangeStateSetsTimeForEachStateAndOnlyWarnsForAnUnknownOne()
        {
            InGame();
            Quiet();
            foreach (var (state, expected, scale) in new[]
            {
                ("Shop", GameManager.GameState.Pause, 0f), ("Win", GameManager.GameState.Win, 0f),
                ("Lose", GameManager.GameState.Lose, 0f), ("Play", GameManager.GameState.Play, 1f),
            })
            {
                Gm.ChangeState(state);
                Assert.Equal((expected, scale), (Gm.gameState, Time.timeScale));
            }
            // An unknown state logs a warning and leaves the previous state and time scale
            // untouched.
            Assert.Contains("STATE NOT FOUND!", Log(() => Gm.ChangeState("Dance")));
            Assert.Equal((GameManager.GameState.Play, 1f), (Gm.gameState, Time.timeScale));
        }

        [Fact]
        public void TheTutorialBonusComesOnlyWithThePurchaseComponentAndOnce()
        {
            InGame(("tutor", 0));
            // Without the purchase component enabled, finishing the tutorial pays nothing.
            Gm.SaveTutor();
            Assert.Equal(0, Gm.playerInfo.xpCurrency);

            Gm.GetComponent<IfYouBuyItIGiveYouMoney>().enabled = true;
            Gm.SaveTutor();
            // With it, the bonus is 100000 currency and a "money" key of 100; a second call pays
            // nothing more.
            Assert.Equal(100000, Gm.playerInfo.xpCurrency);
            Assert.Equal(100, PlayerPrefs.GetInt("money"));
            Gm.SaveTutor();
            Assert.Equal(100000, Gm.playerInfo.xpCurrency);
        }
    }
}
