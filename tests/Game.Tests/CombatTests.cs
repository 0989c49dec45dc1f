/*
 * Plays scripted combat sessions through the Session helpers. Each test starts a game, spawns
 * aliens at set positions, advances the simulated clock with Wait and presses controls with Tap.
 * It then checks health, energy, rage, XP, mission counts and which buttons are shown. A kill
 * re-tags the alien "food", and G5 then eats it; G17 covers chasing, biting, far despawn, ragdoll
 * death and the idle timeout, and G20 covers blaster lasers hitting the player, another alien and
 * nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class CombatTests
    {
        [Fact]
        public void G4_AttacksHurtTheAlienInFrontOrBehindAndAKillPays()
        {
            InGame(("skillSwipe", 1), ("skillHeal", 1));
            Quiet();
            BotController front = Alien(0, new Vector3(0, 0, 1.5f));
            Wait(0.1f);
            // The first Attack leaves the alien at 25 health and makes it aggressive; the energy
            // range allows for change while the clock runs.
            Tap("Attack");
            Assert.Equal(25, front.healthCurrent);
            Assert.True(front.agressive);
            Assert.InRange(Pc.energyCurrent, 75, 77);
            // A second Attack straight away is refused and Host.Tap reports false; after 0.8 s the
            // next one lands and kills.
            Assert.False(Play.Host.Tap("Attack"));
            Wait(0.8f);
            Tap("Attack");
            Assert.True(front.healthCurrent <= 0);
            Assert.Equal(1, Pc.currentAlien);
            // The kill's 35 XP also goes into the currency, on top of the 12 expected there
            // before.
            Assert.Equal(12 + 35, Gm.playerInfo.xpCurrency);
            Assert.Equal(20, Pc.rageCurrent);
            Assert.Equal(35, Gm.playerInfo.XP);
            Assert.Equal(1, Gm.GetComponent<MissionManager>().killCurrent);
            // The dead alien is re-tagged food, the state that G5 eats from.
            Assert.Equal("food", front.tag);

            Wait(0.8f);
            BotController back = Alien(0, new Vector3(0, 0, -1.5f));
            Wait(0.1f);
            Pc.energyCurrent = 100;
            Tap("BackAttack");
            Assert.True(back.healthCurrent <= 0);
            // Rage was 20 after the first kill, so it is only bounded here, 5 to 25.
            Assert.InRange(Pc.rageCurrent, 5, 25);

            Wait(0.8f);
            BotController swiped = Alien(0, new Vector3(0, 0, 1.5f));
            Wait(0.1f);
            (Pc.energyCurrent, Pc.rageCurrent) = (100, 60);
            // With 60 rage, Swipe kills and raises the combo to 3, which shows the Combo3x badge.
            Tap("Swipe");
            Assert.True(swiped.healthCurrent <= 0);
            Assert.Equal(3, Pc.currentCombo);
            Assert.True(Shown("Combo3x"));

            (Pc.energyCurrent, Pc.rageCurrent) = (100, 40);
            // Run doubles speedFocus for a time that ends between 4 and 5.1 s after the tap.
            Tap("Run");
            Assert.Equal(2, Pc.speedFocus);
            Wait(4);
            Assert.Equal(2, Pc.speedFocus);
            Wait(1.1f);
            Assert.Equal(1, Pc.speedFocus);
            (Pc.energyCurrent, Pc.healthCurrent) = (100, 20);
            // Heal at 20 health expects 70, a gain of 50, spends all 40 rage, and a second Heal is
            // refused.
            Tap("Heal");
            Assert.Equal(70, Pc.healthCurrent);
            Assert.Equal(0, Pc.rageCurrent);
            Assert.False(Play.Host.Tap("Heal"));
        }

        [Fact]
        public void G5_FoodInFrontIsEatenInThreeBitesAndWaterFillsRage()
        {
            InGame();
            Quiet();
            BotController food = Alien(0, new Vector3(0, 0, 1.5f));
            Wait(0.1f);
            // Killed without a knock-back, as an ally's bite kills.
            food.healthCurrent = 0;
            Wait(0.2f);
            Assert.Equal("food", food.tag);
            HealthIndicator bar = food.GetComponentInChildren<HealthIndicator>();
            Assert.NotNull(bar);
            Assert.True(Shown("Eat"));
            Pc.oxygenCurrent = 50;
            int xp = Gm.playerInfo.XP;
            Tap("Eat");
            // One bite: oxygen goes from 50 to 53 and XP rises by 6.
            Assert.Equal(53, Pc.oxygenCurrent);
            Assert.Equal(xp + 6, Gm.playerInfo.XP);
            Assert.Equal(1, food.eatTimes);
            Wait(0.1f);
            // After the first of three bites the inner bar's x scale is expected at -0.667, about
            // minus two thirds.
            Assert.Equal(-0.667f, bar.indb.localScale.x, 3);
            Tap("Eat");
            Wait(0.1f);
            Tap("Eat");
            // The third bite destroys the food, so Unity's overloaded == compares the reference
            // equal to null; currentOxygen is then expected at 1.
            Assert.True(food == null);
            Assert.Equal(1, Pc.currentOxygen);
            Assert.False(Shown("Eat"));

            // At x = 40 the player stands where Drink is offered; rage after drinking from 0 is
            // only bounded, 10 to 50.
            Player.position = new Vector3(40, 0, 0);
            Wait(0.2f);
            Assert.True(Shown("Drink"));
            Pc.rageCurrent = 0;
            Tap("Drink");
            Wait(0.2f);
            Assert.InRange(Pc.rageCurrent, 10, 50);
        }

        [Fact]
        public void G6_WalkingIntoOxygenOffersItAndTakingItCounts()
        {
            InGame();
            Quiet();
            Assert.False(Shown("TakeOxygen"));
            Pc.oxygenCurrent = 50;
            // Forward at half input for 3.2 s brings the player to an oxygen pickup; the button is
            // checked after stopping.
            Axis(0, 0.5f);
            Wait(3.2f);
            Axis(0, 0);
            Wait(0.2f);
            Assert.True(Shown("TakeOxygen"));
            int oxygen = Pc.oxygenCurrent;
            Tap("TakeOxygen");
            // Taking it adds 20 oxygen, leaves two OxygenBehaviour objects in the scene and shows
            // the count as Take 1/2 oxygen.
            Assert.Equal(oxygen + 20, Pc.oxygenCurrent);
            Assert.Equal(1, Pc.currentOxygen);
            Assert.Equal(2, GameObject.FindObjectsOfType<OxygenBehaviour>().Length);
            Assert.False(Shown("TakeOxygen"));
            Assert.Equal("Take 1/2 oxygen", Pc.TEXTINFO.text);
        }

        [Fact]
        public void G17_AliensChaseBiteFallAndVanish()
        {
            InGame();
            Quiet();
            BotController chaser = Alien(0, new Vector3(0, 0, 15), true);
            Wait(1);
            float gap = Vector3.Distance(chaser.transform.position, Player.position);
            // Starting 15 away, the chaser must have closed to between 3 and 14.5 after one
            // second.
            Assert.InRange(gap, 3, 14.5f);
            chaser.transform.position = Player.position + Player.forward * 2;
            // Waits in 0.05 s steps, at most 2 s, for the first bite, which must log DAMAGE, cost
            // 3 health and tint the FadeRed overlay.
            string log = Log(() => { for (int i = 0; i < 40 && Pc.healthCurrent == 100; i++) Wait(0.05f); });
            Assert.Contains("DAMAGE", log);
            Assert.Equal(97, Pc.healthCurrent);
            Assert.True(GameObject.Find("FadeRed").GetComponent<UnityEngine.UI.Image>().color.a > 0);

            BotController far = Alien(0, new Vector3(0, 0, 85));
            Wait(0.1f);
            // An alien 85 away is removed within 0.1 s.
            Assert.True(far == null);

            chaser.healthCurrent = 25;
            Wait(0.1f);
            HealthIndicator bar = chaser.GetComponentInChildren<HealthIndicator>();
            Assert.Equal(0.5f, bar.ind.localScale.x, 2);
            chaser.transform.position = Player.position + Player.forward * 1.5f;
            Wait(0.1f);
            Tap("Attack");
            // The killing Attack frees the ragdoll, so its first body is no longer kinematic; 5 s
            // later the alien is gone and a DeathParticles clone exists.
            Assert.False(chaser.GetComponentInChildren<Animator>().GetComponentsInChildren<Rigidbody>()[0].isKinematic);
            Wait(5);
            Assert.True(chaser == null);
            Assert.True(GameObject.Find("DeathParticles(Clone)") != null);

            BotController idle = Alien(0, new Vector3(0, 0, 20));
            // With the game paused, the idle alien survives 34 s but is gone by 36 s.
            Gm.gameState = GameManager.GameState.Pause;
            Wait(34);
            Assert.True(idle != null);
            Wait(2);
            Assert.True(idle == null);
        }

        [Fact]
        public void G20_BlasterAliensShootLasersThatHurtAndExpire()
        {
            InGame();
            Quiet();
            // Behind the player: the oxygen ahead would catch the shots.
            Alien(1, new Vector3(0, 0, -8), true);
            Wait(1);
            Assert.True(Pc.healthCurrent < 100);
            // Damage comes in steps of 2, so the total health lost must be even.
            Assert.Equal(0, (100 - Pc.healthCurrent) % 2);

            BotController victim = Alien(0, new Vector3(0, 0, -4));
            Wait(0.05f);
            // The victim at -4 stands between shooter and player; at 3 health the lasers kill it
            // within 1.5 s and its collider is turned off.
            victim.healthCurrent = 3;
            Wait(1.5f);
            Assert.True(victim.healthCurrent <= 0);
            Assert.False(victim.GetComponent<Collider>().enabled);

            // Fired into the open field, the shot runs out of time.
            Blaster gun = GameObject.FindObjectsOfType<Blaster>().First();
            BotController shooter = gun.GetComponentInParent<BotController>();
            shooter.agressive = false;
            shooter.transform.rotation = Quaternion.Euler(-10, 90, 0);
            // The shooter is calmed and turned 90 degrees with a tilt, so the laser meets nothing
            // and must expire between 2.5 and 3.5 s.
            gun.Blast();
            Laser laser = GameObject.FindObjectsOfType<Laser>().Last();
            Wait(2.5f);
            Assert.True(laser != null);
            Wait(1);
            Assert.True(laser == null);
        }
    }
}
