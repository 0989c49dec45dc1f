/*
 * Tests of world behaviour that run the game through the Session helpers. Each test starts a
 * session with InGame, sometimes passing name–value settings, and then moves the player, spawns
 * aliens or changes fields. Time is advanced with Wait before checking scene objects, UI text via
 * Text, and the player info held on Gm. Quiet is called before tests that need a still scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class WorldTests
    {
        [Fact]
        public void G16_SideMissionCountsKillsAndPaysOnCompletion()
        {
            InGame(("PLEVEL", 3));
            Quiet();
            MissionManager mission = Gm.GetComponent<MissionManager>();
            // Mission 1 with "stones" shows the object goal, and misCount is set to objectMax
            // times 100.
            mission.GetMission(1, "stones");
            Assert.Equal("Collected " + mission.objectMax + " objects", Text("SideMissionText"));
            Assert.Equal(mission.objectMax * 100, mission.misCount);
            mission.GetMission(2, "aliens");
            // The alien mission pays 125 per required kill, so a killMax of 4 gives a reward of
            // 500.
            int reward = mission.killMax * 125;
            Assert.Equal("Defent " + mission.killMax + " aliens", Text("SideMissionText"));
            Assert.Equal(reward.ToString(), Text("SideMissionReward"));

            BotController bot = Alien(0, new Vector3(0, 0, 5));
            Wait(0.1f);
            // XP and currency are read before the kill so that the later check can add the exact
            // amounts gained.
            var (xp, money) = (Gm.playerInfo.XP, Gm.playerInfo.xpCurrency);
            bot.healthCurrent = 0;
            Wait(0.1f);
            (xp, money) = (xp + 35, money + 35 + 16);
            // A kill adds 35 XP and 51 currency (35 + 16). If the goal needs more than one kill,
            // progress should read 1/killMax, and killCurrent is then set to the maximum to finish
            // the mission.
            if (mission.killMax > 1)
            {
                Assert.Equal("1/" + mission.killMax, Text("SideMissionProgress"));
                mission.killCurrent = mission.killMax;
                Wait(0.1f);
            }
            // On completion the reward is added to both totals, the text returns to "No task" and
            // the mission id resets to 0.
            Assert.Equal((xp + reward, money + reward), (Gm.playerInfo.XP, Gm.playerInfo.xpCurrency));
            Assert.Equal("No task", Text("SideMissionText"));
            Assert.Equal(0, mission.myMisId);
        }

        [Fact]
        public void G18_SpawnPointsFillTheFieldAroundThePlayer()
        {
            InGame();
            Wait(3);
            Transform bots = GameObject.Find("BotsContainer").transform;
            // After three seconds the spawn points should hold between 4 and 30 bots.
            Assert.InRange(bots.childCount, 4, 30);
            string[] names = bots.Cast<Transform>().Select(t => t.name).Distinct().ToArray();
            Assert.Contains("Alien", names);
            Assert.Contains("Moonbeast", names);
            // Spawned bots keep their plain names, so no "(Clone)" suffix may appear.
            Assert.DoesNotContain("Alien(Clone)", names);
            foreach (Transform bot in bots)
            {
                float d = Vector3.Distance(bot.position, Player.position);
                // Every bot must lie between 20 and 130 units from the player.
                Assert.InRange(d, 20, 130);
            }
            GameObject[] puddles = GameObject.FindGameObjectsWithTag("water").Where(w => w.name == "Puddle").ToArray();
            // Pairs are compared only on x and z. A squared distance above 5 means the puddles are
            // more than about 2.24 units apart, and each puddle is skipped when compared with
            // itself.
            foreach (GameObject a in puddles)
                foreach (GameObject b in puddles)
                    Assert.True(a == b || new Vector2(a.transform.position.x - b.transform.position.x, a.transform.position.z - b.transform.position.z).sqrMagnitude > 5);
        }

        [Fact]
        public void G19_AlliesJoinFollowFightAndPushApart_NeutralsStayHome()
        {
            InGame(("MyAlly", 2), ("MyChildren", 1));
            Quiet();
            GameObject[] allies = GameObject.FindGameObjectsWithTag("ally");
            // Two allies plus one child give three objects tagged ally.
            Assert.Equal(3, allies.Length);
            GameObject child = GameObject.Find("Child(Clone)");
            Assert.True(child.GetComponent<allyScript>().iAmYourChild);
            Assert.Equal(0.6f, child.transform.localScale.x, 3);
            Assert.Equal("neutral", Gm.GetComponent<AllayManager>().hChild.tag);
            GameObject neutral = GameObject.FindGameObjectWithTag("neutral");
            Vector3 home = neutral.transform.position;
            Wait(1);
            // After one second the two allies must have pushed at least 0.5 units apart.
            Assert.True(Vector3.Distance(allies[0].transform.position, allies[1].transform.position) > 0.5f);

            Player.position = new Vector3(0, 0, 30);
            Wait(4);
            foreach (GameObject ally in allies) Assert.True(Vector3.Distance(ally.transform.position, Player.position) < 12);

            BotController enemy = Alien(0, new Vector3(6, 0, 0), true);
            Wait(6);
            // The hostile alien counts as fought if it was destroyed or dropped below 50 health.
            Assert.True(enemy == null || enemy.healthCurrent < 50);
            Assert.True(Vector3.Distance(neutral.transform.position, home) < 15);
        }

        [Fact]
        public void G21_WaterSlowsFloatsAndIsNoted()
        {
            InGame(("MyAlly", 1));
            Quiet();
            Player.position = new Vector3(40, 0, 0);
            GameObject ally = GameObject.FindGameObjectWithTag("ally");
            ally.transform.position = new Vector3(42, 0, 0);
            Wait(1);
            // Standing in water at x = 40 halves run speed, sets colWater and lifts the player to
            // a height of 0.1 to 1.5. The ally's animations also play at half speed.
            Assert.Equal(0.5f, Pc.runSpeed_multiplier);
            Assert.True(Pc.PTC.colWater);
            Assert.InRange(Player.position.y, 0.1f, 1.5f);
            foreach (AnimationState state in ally.GetComponentInChildren<Animation>()) Assert.Equal(0.5f, state.speed);

            // Back at the origin both the speed multiplier and the water flag reset.
            Player.position = new Vector3(0, 0, 0);
            Wait(0.5f);
            Assert.Equal(1f, Pc.runSpeed_multiplier);
            Assert.False(Pc.PTC.colWater);
        }

        [Fact]
        public void G22_RadarColoursAnimalsInRangeAndTurnsWithThePlayer()
        {
            InGame();
            BotController hostile = Alien(0, new Vector3(0, 0, 20), true);
            BotController calm = Alien(0, new Vector3(15, 0, 0));
            Player.rotation = Quaternion.Euler(0, 90, 0);
            Wait(0.3f);
            Radar radar = Object.FindObjectOfType<Radar>();
            var blips = radar.gr.Select(g => g.GetComponent<UnityEngine.UI.Image>().color).ToArray();
            // Blip order follows Pc.animals, so each alien's index there picks its colour.
            Assert.Equal(Color.red, blips[Pc.animals.IndexOf(hostile.gameObject)]);
            Assert.Equal(Color.yellow, blips[Pc.animals.IndexOf(calm.gameObject)]);
            // A player yaw of 90 gives a radar z of 90 and a map arrow y of 270. The radar camera
            // hovers 60 units above the player.
            Assert.Equal(90, radar.transform.eulerAngles.z, 1);
            Transform radarCam = GameObject.Find("RadarCamera").transform;
            Assert.Equal((Player.position.x, Player.position.z, 60f), (radarCam.position.x, radarCam.position.z, radarCam.position.y));
            Assert.Equal(270, GameObject.Find("MapArrow").transform.eulerAngles.y, 1);
        }

        [Fact]
        public void G23_SlowFramesRaiseTheGradeAndShortenTheView()
        {
            InGame();
            Quiet();
            // The optimizer hides the trees beyond 50 units and shows them again when near.
            Assert.Equal(10, GameObject.FindGameObjectWithTag("tree").transform.position.z);
            // From the origin only the tree at z 10 is visible. At z 70 the trees at 60 and 100
            // are within 50 units, while the one at 10 is 60 away.
            Assert.Single(GameObject.FindGameObjectsWithTag("tree"));
            Player.position = new Vector3(0, 0, 70);
            Wait(0.1f);
            Assert.Equal(new[] { 60f, 100f }, GameObject.FindGameObjectsWithTag("tree").Select(t => t.transform.position.z));
            Player.position = Vector3.zero;
            // Stepping at 15 frames per second for 5.5 seconds drops the grade to 1, the far clip
            // to 100 and antialiasing to 0.
            Engine.FrameStep = 1f / 15f;
            Wait(5.5f);
            Assert.Equal(100, Camera.main.farClipPlane);
            Assert.Equal(1, PlayerPrefs.GetInt("PerfomanceGrade"));
            Assert.Equal(0, QualitySettings.antiAliasing);

            // Grade 4 sets a fixed step of 0.05. After 20 seconds between 1 and 10 animals should
            // exist.
            InGame(("PerfomanceGrade", 4));
            Assert.Equal(0.05f, Time.fixedDeltaTime);
            Wait(20);
            Assert.InRange(GameObject.FindGameObjectsWithTag("Animal").Length, 1, 10);
        }
    }
}
