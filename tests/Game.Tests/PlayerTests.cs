/*
 * Plays the game scene from a given save and checks the player's start, movement, jumping, falling
 * and jetpack slam. InGame wipes the save, writes the given keys after marking the tutorial as
 * seen, loads "Game" and settles. Quiet then stops the spawner and removes its aliens, so only the
 * player and any alien placed by the test are on the field. Wait advances the engine by simulated
 * seconds, so every check is timed against the fixed frame step set up for each session.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void G1_LevelStartLoadsProgressUpgradesLooksAndTutorial()
        {
            // Maxima follow 100 plus 100 per upgrade level: healthLvl 2 gives 300, foodLvl 1 gives
            // oxygen 200, waterLvl 1 gives rage 200, agilityLvl 3 gives energy 400.
            InGame(("tutor", 0), ("LevelCurrent", 4), ("healthLvl", 2), ("foodLvl", 1), ("waterLvl", 1), ("agilityLvl", 3),
                ("Skill_0_lvl", 5), ("Horn", 1), ("selectedHat", 2), ("boughtHat_2", 1), ("selectedSkin", 1),
                ("boughtSkin_1", 1), ("selectedTrail", 1), ("boughtTrail_1", 1), ("jetpackBought", 0));
            Assert.Equal((300, 200, 200, 400), (Pc.healthMax, Pc.oxygenMax, Pc.rageMax, Pc.energyMax));
            Assert.Equal(3f, Pc.dmg_multiplier, 3);
            // Level 4's goal is three aliens, matching the goal table in RuleTests.
            Assert.Equal("Kill 3 aliens", Pc.TEXTMISS.text);
            Assert.Equal(GameObject.Find("startPos").transform.position, Player.position);
            CustomizeController model = CustomizeController.instance;
            Assert.True(model.availableHats[2].activeSelf);
            Assert.False(model.availableHats[1].activeSelf);
            Assert.Equal("Skin1", model.skinChangeRenderers[0].material.mainTexture.name);
            Assert.Equal(1, model.selectedJetpackTrail);
            Assert.False(Shown("Jetpack"));
            // With jetpackBought 0 only the buy button shows, not the jetpack control.
            Assert.True(Shown("BuyJetpack"));

            // The tutorial holds the game still until it is closed for good.
            Vector3 camera = Camera.main.transform.position;
            // The tutor key is explicitly 0 here, overriding InGame's default, so after a second
            // the game is still paused with time stopped and the camera unmoved.
            Wait(1);
            Assert.Equal((GameManager.GameState.Pause, 0f), (Gm.gameState, Time.timeScale));
            Assert.Equal(camera, Camera.main.transform.position);
            Tap("CloseTutorial");
            Assert.False(Shown("Tutorial"));
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
            // Closing the tutorial saves tutor 1 but pays no bonus without the purchase component,
            // as RuleTests checks.
            Assert.Equal(0, Gm.playerInfo.xpCurrency);
        }

        [Fact]
        public void G2_JoystickWalksTurnsAndPaysRunningXp_JumpAndFallBack()
        {
            InGame();
            Quiet();
            Vector3 camera = Camera.main.transform.position;
            // Full forward stick for 1.2 s must carry the player more than 5 units, pay 5 XP for
            // running, drain energy and drag the camera along.
            Axis(0, 1);
            Wait(1.2f);
            Assert.True(Player.position.z > 5, "ran forward to " + Player.position);
            Assert.Equal(5, Gm.playerInfo.XP);
            Assert.True(Pc.energyCurrent < Pc.energyMax);
            Assert.True(Camera.main.transform.position.z > camera.z + 5);

            float z = Player.position.z;
            Axis(0, -1);
            Wait(0.5f);
            Assert.True(Player.position.z < z);
            Axis(1, 0);
            Wait(0.5f);
            // A full right stick turns the player so its yaw lands between 30 and 90 degrees after
            // half a second.
            Assert.InRange(Player.eulerAngles.y, 30, 90);
            Axis(0, 0);
            int tired = Pc.energyCurrent;
            Wait(1);
            // With the stick released, energy climbs back above the tired value within a second.
            Assert.True(Pc.energyCurrent > tired);

            Tap("Jump");
            Wait(0.2f);
            Assert.True(Pc.inair);
            Assert.True(Player.position.y > 0.5f);
            // A jump is airborne after 0.2 s and must be back on the ground, at height 0 to one
            // decimal, by 1.7 s.
            Wait(1.5f);
            Assert.False(Pc.inair);
            Assert.Equal(0, Player.position.y, 1);
            Vector3 landed = Player.position;
            Wait(1);
            // Once landed, the player must move less than 0.1 units in a second, so a landing must
            // not leave residual velocity.
            Assert.True(Vector3.Distance(landed, Player.position) < 0.1f, "slid from " + landed + " to " + Player.position);

            // Dropping the player below the ground, far to the side, returns it to startPos within
            // 0.1 s.
            Player.position = new Vector3(300, -5, 0);
            Wait(0.1f);
            Assert.True(Vector3.Distance(GameObject.Find("startPos").transform.position, Player.position) < 1);
        }

        [Fact]
        public void G3_JetpackFliesUnderTheCeilingAndASlamLandsAndKillsAround()
        {
            InGame();
            Quiet();
            // Switching the jetpack on turns off gravity and shows trail 0, the default trail.
            Tap("Jetpack");
            Assert.True(Pc.isJetpack);
            Assert.False(Player.GetComponent<Rigidbody>().useGravity);
            Assert.True(CustomizeController.instance.availableTrails[0].activeSelf);
            Axis(0, 1);
            Wait(8);
            // Eight seconds of forward flight must climb above 20 but never past maxHeight.
            Assert.InRange(Player.position.y, 20, Pc.maxHeight);
            Assert.True(Shown("Slam"));

            // Slamming while climbing: the ground stops coming nearer, so the raycast lands it.
            BotController bot = Alien(0, new Vector3(0, -Player.position.y, 2));
            Axis(0, 0);
            Tap("Slam");
            Wait(0.05f);
            Assert.False(Pc.slam);
            // The slam lands within 0.05 s, leaves a SlamObject and, a moment later, has killed
            // the alien, counted it and retagged it as food.
            Assert.InRange(Player.position.y, 0, 0.5f);
            Assert.True(GameObject.Find("SlamObject(Clone)") != null);
            Wait(0.1f);
            Assert.True(bot.healthCurrent <= 0);
            Assert.Equal(1, Pc.currentSlamKilledAliens);
            Assert.Equal("food", bot.tag);
        }
    }
}
