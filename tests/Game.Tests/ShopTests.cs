/*
 * Walks through the in-game shops: hats, the jetpack with its trails, skins, upgrades and skill
 * points. Each test opens a shop by tapping, previews or buys items, then checks the balance, the
 * saved purchase keys, the selection and what the model shows. Sessions start with InGame and a
 * given balance, then Quiet, so the field is empty. Play.Host.Tap is called directly where a tap
 * must fail, since Session.Tap asserts success.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class ShopTests
    {
        [Fact]
        public void G11_HatShopPreviewsWrapsBuysAndSelects()
        {
            InGame(("xpCurrency", 1000));
            Quiet();
            Transform shopCam = GameObject.Find("hatsShopCam").transform;
            Tap("OpenHatShop");
            // Opening the hat shop moves the main camera onto the shop camera within a second.
            Wait(1);
            Assert.True(Vector3.Distance(Camera.main.transform.position, shopCam.position) < 0.1f);
            // Hat 1 is not owned, so its price shows with a buy button and no select button.
            Tap("NextHat");
            Assert.Equal("300", Text("HatPrice"));
            Assert.True(Shown("BuyHat"));
            Assert.False(Shown("SelectHat"));
            Tap("PrevHat");
            // Stepping back from hat 1 reaches hat 0 and then wraps round to hat 2, which costs
            // 600 and is shown on the model.
            Tap("PrevHat");
            Assert.Equal("600", Text("HatPrice"));
            Assert.True(CustomizeController.instance.availableHats[2].activeSelf);
            Tap("BuyHat");
            // Buying deducts 600 from 1000, saves the hat as bought, selects it and counts one hat
            // towards the mission.
            Assert.Equal(400, Gm.playerInfo.xpCurrency);
            Assert.Equal(1, PlayerPrefs.GetInt("boughtHat_2"));
            Assert.Equal(2, Gm.selectedHat);
            Assert.True(Shown("SelectHat"));
            Assert.Equal(1, Pc.currentHat);

            Tap("NextHat");
            // Closing after previewing another hat puts the selected hat 2 back on the model and
            // restores normal time.
            Tap("CloseHatShop");
            Assert.False(Shown("HatShop"));
            Assert.True(CustomizeController.instance.availableHats[2].activeSelf);
            Assert.False(CustomizeController.instance.availableHats[1].activeSelf);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void G12_JetpackPurchaseUnlocksTheTrailShop()
        {
            InGame(("jetpackBought", 0), ("xpCurrency", 3000));
            Quiet();
            // The trail shop cannot open before the jetpack is bought.
            Assert.False(Play.Host.Tap("OpenTrailShop"));
            Tap("BuyJetpack");
            // The jetpack costs 2000, leaving 1000, and appears on the player.
            Assert.Equal(1000, Gm.playerInfo.xpCurrency);
            Assert.True(Shown("Jetpack"));
            Assert.False(Shown("BuyJetpack"));
            Assert.True(RealPlayerController.Instance.jetpack.activeSelf);

            Tap("OpenTrailShop");
            Tap("NextTrail");
            // Trail 1 costs 400, leaving 600 once bought and selected.
            Assert.Equal("400", Text("TrailPrice"));
            Assert.True(CustomizeController.instance.availableTrails[1].activeSelf);
            Tap("BuyTrail");
            Assert.Equal(600, Gm.playerInfo.xpCurrency);
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("boughtTrail_1"), Gm.selectedTrail));
            // The mission counter for trails reads 2 after the purchase.
            Assert.Equal(2, Pc.currentRocketTrailType);
            Tap("NextTrail");
            // The next trail is not owned, so its select button cannot be tapped.
            Assert.False(Play.Host.Tap("SelectTrail"));
            Tap("CloseTrailShop");
            Assert.False(CustomizeController.instance.availableTrails[1].activeSelf);
        }

        [Fact]
        public void G13_SkinsAreBoughtOnceAndThenSelected()
        {
            InGame(("xpCurrency", 2000));
            Quiet();
            Tap("OpenSkinShop");
            // Skin 0 has no price tag; skin 1 costs 500.
            Assert.False(Shown("PriceTag0"));
            Assert.Equal("500", Text("Price1"));
            Tap("Skin1");
            // Tapping an unowned skin buys and applies it, removes its tag and outlines it.
            Assert.Equal(1500, Gm.playerInfo.xpCurrency);
            Assert.False(Shown("PriceTag1"));
            Assert.Equal("Skin1", CustomizeController.instance.skinChangeRenderers[0].material.mainTexture.name);
            Assert.True(GameObject.Find("Skin1").GetComponent<UnityEngine.UI.Outline>().enabled);
            Tap("Skin0");
            // Tapping an owned skin only selects it, charging nothing and moving the outline away.
            Assert.Equal(1500, Gm.playerInfo.xpCurrency);
            Assert.Equal(0, Gm.selectedSkin);
            Assert.False(GameObject.Find("Skin1").GetComponent<UnityEngine.UI.Outline>().enabled);
        }

        [Fact]
        public void G14_UpgradesRaiseTheMaximaAndUnlockSkills()
        {
            InGame(("xpCurrency", 1200), ("foodLvl", 9), ("PLEVEL", 4));
            Quiet();
            Tap("OpenUpgrades");
            // A first health upgrade costs 50; it raises the maximum to 200, refills health to it
            // and lifts the next price to 100.
            Assert.Equal("50", Text("HealthUpgradePrice"));
            Tap("hpButtonUpgrade");
            Assert.Equal((1, 1150), (PlayerPrefs.GetInt("healthLvl"), Gm.playerInfo.xpCurrency));
            Assert.Equal((200, 200), (Pc.healthMax, Pc.healthCurrent));
            Assert.Equal("100", Text("HealthUpgradePrice"));
            Tap("fdButtonUpgrade");
            // Food level 9 to 10 costs 500 (1150 to 650), raises oxygen to 1100 and fills it; at
            // the cap the price reads "bought" and its button goes.
            Assert.Equal((1100, 1100, 650), (Pc.oxygenMax, Pc.oxygenCurrent, Gm.playerInfo.xpCurrency));
            Assert.Equal("bought", Text("OxygenUpgradePrice"));
            Assert.False(Shown("fdButtonUpgrade"));

            Assert.False(Shown("Heal"));
            Gm.playerInfo.xpCurrency = 1000;
            // At player level 4 the heal skill can be bought; its button is then replaced by the
            // Heal control.
            Tap("UpgradeHeal");
            Assert.True(Shown("Heal"));
            Assert.Equal((1, 0), (PlayerPrefs.GetInt("skillHeal"), Gm.playerInfo.xpCurrency));
            Assert.False(Shown("UpgradeHeal"));
            Tap("CloseUpgrades");
        }

        [Fact]
        public void G15_SkillPointsBuyDamageSpeedDashAndHerd_ExpAndRewards()
        {
            InGame(("AvailableSkillPoints", 6), ("Skill_1_lvl", 3), ("xpCurrency", 200), ("skillHeal", 1));
            Quiet();
            // Three speed levels give a run multiplier of 1.3; each level adds 0.1.
            Assert.Equal(1.3f, Pc.runSpeed_multiplier, 3);
            Tap("OpenSkills");
            Assert.Equal("Available Skill Points (SP): 6", Text("SkillPoints"));
            // An ad stamp saved by an earlier launch is ahead of this launch's clock.
            PlayerPrefs.SetFloat("lastAds", Time.realtimeSinceStartup + 1000);
            Assert.Contains("Ad: ShowNow", Log(() => Tap("UpgradeDamage")));
            Assert.Equal((1, 5), (PlayerPrefs.GetInt("Skill_0_lvl"), PlayerPrefs.GetInt("AvailableSkillPoints")));
            // One damage level gives a 1.05 multiplier and costs one point, leaving 5.
            Assert.Equal(1.05f, Pc.dmg_multiplier, 3);
            Tap("UpgradeSpeed");
            Assert.Equal(1.4f, Pc.runSpeed_multiplier, 3);
            Tap("UpgradeDash");
            // The dash skill shortens the heal button's cooldown multiplier to 0.9.
            Assert.Equal(0.9f, GameObject.Find("HealCooldown").GetComponent<btnCd>().CD_multiplier, 3);
            Tap("LvlUP");
            Tap("UpgradeHerd");
            // After the herd skill no points remain; it adds one ally and its next level costs 2
            // points.
            Assert.Equal((1, 0), (PlayerPrefs.GetInt("Skill_3_lvl"), PlayerPrefs.GetInt("AvailableSkillPoints")));
            Assert.Equal(1, Gm.playerInfo.allyAmount);
            Assert.Equal("2 SP", Text("HerdCost"));
            // With no points left, the damage upgrade can no longer be tapped.
            Assert.False(Play.Host.Tap("UpgradeDamage"));

            Tap("BuyExp");
            // Experience costs 150 currency for 200 XP; with only 50 left a second purchase is
            // refused.
            Assert.Equal((50, 200), (Gm.playerInfo.xpCurrency, Gm.playerInfo.XP));
            Tap("BuyExp");
            Assert.Equal(50, Gm.playerInfo.xpCurrency);
            Tap("Reward");
            // The reward adds 500 and saves the new balance.
            Assert.Equal(550, Gm.playerInfo.xpCurrency);
            Assert.Equal(550, PlayerPrefs.GetInt("xpCurrency"));
        }
    }
}
