/*
 * Builds the game scene's canvas: it creates each panel and then hands its labels, bars, images
 * and buttons to GameManager, PlayerController, UpgradeManager, MissionManager and the window
 * scripts through their public fields. The pause, win, lose, shop, upgrade and skill panels start
 * hidden. The local Open and Close functions tie those panels to GameManager's state: opening one
 * changes the state first, and Close always sets "Play" again. Cooldown overlays, skin buttons and
 * skill windows are wired through lambdas that capture locals. GameScene calls Build once, after
 * the player and the managers exist.
 */
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
    /// <summary>
    /// The game scene's Canvas: the HUD with its action buttons, the panels that open on demand
    /// (pause, win, lose, shops, upgrades, skill points, tutorial) and the screen effects.
    /// </summary>
    static class GameHud
    {
        public static void Build(GameManager gm, PlayerController pc, UpgradeManager um, MissionManager missions, GameObject services)
        {
            GameObject canvas = Obj("Canvas");
            GameObject screenGame = Panel("ScreenGame", canvas);
            GameObject screenPause = Panel("ScreenPause", canvas, false);
            GameObject screenWin = Panel("ScreenWin", canvas, false);
            GameObject screenLose = Panel("ScreenLose", canvas, false);
            GameObject hatShop = Panel("HatShop", canvas, false);
            GameObject trailShop = Panel("TrailShop", canvas, false);
            GameObject skinShop = Panel("SkinShop", canvas, false);
            GameObject upgrades = Panel("Upgrades", canvas, false);
            GameObject skills = Panel("Skills", canvas, false);
            gm.screenGame = screenGame;
            gm.screenPause = screenPause;
            gm.screenWin = screenWin;
            gm.screenLose = screenLose;
            // This panel gets no buttons here; GameManager holds the only reference to it.
            gm.screenLoseWithAd = Panel("ScreenLoseWithAd", canvas, false);

            // A panel that opens pauses the game, in place of the HUD or over it; closing it resumes
            // play.
            void Open(GameObject panel, string state, bool overHud = false)
            {
                gm.ChangeState(state);
                // With overHud false, the HUD is hidden under a full-screen panel. The upgrades
                // and skill points pass true, so the HUD stays visible behind them.
                screenGame.SetActive(overHud);
                panel.SetActive(true);
            }
            void Close(GameObject panel)
            {
                panel.SetActive(false);
                screenGame.SetActive(true);
                // Close undoes Open in reverse order: it hides the panel, brings back the HUD,
                // then sets the state to "Play".
                gm.ChangeState("Play");
            }

            // The bars, labels and mission texts.
            pc.barHealth = Bar("Health", screenGame, out pc.inHp);
            pc.barEnergy = Bar("Energy", screenGame, out pc.ibEn);
            pc.barFood = Bar("Oxygen", screenGame, out pc.inFd);
            pc.barWater = Bar("Rage", screenGame, out pc.inWt);
            pc.counterLEVEL = Label("Level", screenGame);
            gm.xpBar = Img("XPBar", screenGame);
            gm.CurrencyText = Label("Currency", screenGame);
            pc.TEXTMISS = Label("Mission", screenGame);
            pc.TEXTINFO = Label("MissionInfo", screenGame);
            missions.misWindow = Panel("SideMission", screenGame);
            missions.misText = Label("SideMissionText", missions.misWindow);
            missions.misProgress = Label("SideMissionProgress", missions.misWindow);
            missions.misCountText = Label("SideMissionReward", missions.misWindow);
            pc.comboSigns = new GameObject[5];
            // Five hidden signs named Combo2x through Combo6x, since i runs from 0 to 4 and the
            // name uses i + 2.
            for (int i = 0; i < 5; i++) pc.comboSigns[i] = Img("Combo" + (i + 2) + "x", screenGame, false).gameObject;
            Label("SurvivalBadge", screenGame, "SURVIVAL").gameObject.AddComponent<iDontNeed>().gm = gm;
            GameObject hint = Panel("Hint", screenGame);
            Label("HintText", hint, "Find oxygen and watch out for aliens").gameObject.AddComponent<TutorSc>().iMustKillMyParent = true;
            Image radarImage = Img("Radar", screenGame);
            Radar radar = radarImage.gameObject.AddComponent<Radar>();
            radar.gr = new GameObject[40];
            // The loop runs to the array length, so the 40 in the array size is the only place
            // that sets how many blip images the radar gets.
            for (int i = 0; i < radar.gr.Length; i++) radar.gr[i] = Img("Blip" + i, radar.gameObject).gameObject;

            // The action buttons; attack, slam and heal carry their cooldown overlay.
            btnCd attackCd = null, slamCd = null, healCd = null;
            // The lambda captures attackCd while it is still null. It is assigned on the next
            // line, before any click can happen, so SetTimer reaches the overlay. On a click,
            // PlayerAttack runs first and then the 0.8 second timer starts.
            pc.attackButton = Btn("Attack", screenGame, pc.PlayerAttack, () => attackCd.SetTimer(0.8f));
            attackCd = Cooldown(pc.attackButton, 25, false, false);
            pc.jumpButton = Btn("Jump", screenGame, pc.PlayerJump);
            pc.slamButton = Btn("Slam", screenGame, pc.PlayerSlamAttack, () => slamCd.SetTimer(3));
            // Slam gets a 3 second timer, energy 45 and the slam flag.
            slamCd = Cooldown(pc.slamButton, 45, true, false);
            gm.jetpackButton = Btn("Jetpack", screenGame, pc.ToggleJetpack);
            GameObject run = Btn("Run", screenGame, pc.PlayerRun);
            GameObject back = Btn("BackAttack", screenGame, pc.SpellBeckAttack);
            GameObject swipe = Btn("Swipe", screenGame, pc.SpellSwipe);
            swipe.SetActive(false);
            GameObject heal = Btn("Heal", screenGame, pc.SpellHeal, () => healCd.SetTimer(10));
            // Heal gets a 10 second timer, energy 80 and the heal flag. Like Swipe it starts
            // hidden; UpgradeManager receives it below as btnGameHeal.
            healCd = Cooldown(heal, 80, false, true);
            heal.SetActive(false);
            pc.btnBeckAttack = back.GetComponent<Button>();
            pc.btnSwipe = swipe.GetComponent<Button>();
            pc.btnHeal = heal.GetComponent<Button>();
            pc.btnFood = Btn("Eat", screenGame, pc.PlayerFood);
            pc.btnFood.SetActive(false);
            pc.btnWater = Btn("Drink", screenGame, pc.PlayerFood);
            pc.btnWater.SetActive(false);
            pc.oxygenButton = Btn("TakeOxygen", screenGame, pc.TakeOxygen);
            pc.oxygenButton.SetActive(false);
            GameObject[] actions = { pc.attackButton, pc.jumpButton, pc.slamButton, gm.jetpackButton, run, back, swipe, heal };
            // Lays out a grid four columns wide: i % 4 gives the column and i / 4 the row. For
            // example, Jump at index 1 goes to (360, -200), and Heal at index 7 goes to (300 +
            // 180, -200 + 60) = (480, -140).
            for (int i = 0; i < actions.Length; i++) actions[i].transform.localPosition = new Vector3(300 + 60 * (i % 4), -200 + 60 * (i / 4), 0);
            // Resizer receives the same eight buttons in the same order as the layout.
            canvas.AddComponent<Resizer>().btn = actions;

            // The game menu: pause, the shops, the upgrades and the skill points.
            GameObject menu = Panel("GameMenu", screenGame);
            Btn("Pause", menu, () => Open(screenPause, "Pause"));
            Btn("OpenHatShop", menu, () => Open(hatShop, "Shop"));
            GameObject openTrails = Btn("OpenTrailShop", menu, () => Open(trailShop, "Shop"));
            gm.trailsShopLock = Img("TrailsShopLock", menu).gameObject;
            Host.Cover(openTrails, gm.trailsShopLock);
            gm.btnBuyJetpack = Btn("BuyJetpack", menu, gm.BuyJetpack);
            Btn("OpenSkinShop", menu, () => Open(skinShop, "Shop"));
            // Upgrades and skill points open over the HUD; the shops above replace it.
            Btn("OpenUpgrades", menu, () => Open(upgrades, "Shop", true));
            Btn("OpenSkills", menu, () => Open(skills, "Shop", true));

            Btn("Resume", screenPause, () => Close(screenPause));
            GameObject restart = Btn("Restart", screenPause);
            ClickBehaviour click = restart.AddComponent<ClickBehaviour>();
            click.clickObject = gm.gameObject;
            click.clickFunction = "LevelRestart";
            // Restart reaches GameManager through ClickBehaviour with the method name as a string.
            // The lose screen's Retry below adds gm.LevelRestart directly instead.
            restart.GetComponent<Button>().onClick.AddListener(click.PerformClick);
            Btn("MainMenu", screenPause, () => gm.LoadMenu(0));
            Btn("LevelList", screenPause, () => gm.LoadMenu(1));
            Btn("RateGame", screenPause, () => gm.OpenGameURL(gm.gameURL));
            Btn("NextLevel", screenWin, gm.LevelNext);
            Btn("WinMainMenu", screenWin, () => gm.LoadMenu(0));
            Btn("WinLevelList", screenWin, () => gm.LoadMenu(1));
            // Continue goes through Close, so the HUD returns and the state goes back to "Play".
            Btn("Continue", screenLose, () => Close(screenLose));
            Btn("Retry", screenLose, gm.LevelRestart);
            Btn("LoseMainMenu", screenLose, () => gm.LoadMenu(0));

            // The hat and trail shops.
            HatsShopController hats = hatShop.AddComponent<HatsShopController>();
            hats.price = Label("HatPrice", hatShop);
            Label("ShopCurrency", hatShop).gameObject.AddComponent<CurrencyTextUpdater>();
            Btn("PrevHat", hatShop, gm.PrevHat);
            Btn("NextHat", hatShop, gm.NextHat);
            gm.hatsBuyButton = Btn("BuyHat", hatShop, () => gm.BuyHat(0));
            gm.hatsBuyButton.SetActive(false);
            gm.hatsSelectButton = Btn("SelectHat", hatShop, gm.SelectHat);
            // On a click, GameManager's own close handler runs first, then Close hides the panel
            // and resumes play.
            Btn("CloseHatShop", hatShop, gm.CloseHatShop, () => Close(hatShop));
            TrailsShopController trails = trailShop.AddComponent<TrailsShopController>();
            trails.price = Label("TrailPrice", trailShop);
            Label("TrailShopCurrency", trailShop).gameObject.AddComponent<CurrencyTextUpdater>();
            Btn("PrevTrail", trailShop, gm.PrevTrail);
            Btn("NextTrail", trailShop, gm.NextTrail);
            gm.trailsBuyButton = Btn("BuyTrail", trailShop, () => gm.BuyTrail(0));
            gm.trailsBuyButton.SetActive(false);
            gm.trailsSelectButton = Btn("SelectTrail", trailShop, gm.SelectTrail);
            // The trail shop mirrors the hat shop: price label, currency label, previous and next
            // buttons, a buy button hidden at start, select, and close.
            Btn("CloseTrailShop", trailShop, gm.CloseTrailShop, () => Close(trailShop));

            // The skins: one button a skin, its price label in a tag that hides once owned.
            GameObject container = Panel("Skins", skinShop);
            gm.skinSelectContainer = container;
            SkinOutline outline = container.AddComponent<SkinOutline>();
            // gm.skinsPrices must already be set: its length decides how many skin buttons and
            // outlines are made. GameScene gives it three entries.
            outline.outlines = new Outline[gm.skinsPrices.Length];
            for (int i = 0; i < gm.skinsPrices.Length; i++)
            {
                // The copy gives each lambda its own index. Without it, every lambda would capture
                // the single loop variable and would see its final value, 3, once the loop ends.
                int skin = i;
                GameObject b = Btn("Skin" + i, container, () => gm.SelectSkin(skin), () => outline.SelectSkin(skin));
                outline.outlines[i] = b.AddComponent<Outline>();
                // The price label sits inside a PriceTag panel, which sits inside the skin button.
                Label("Price" + i, Panel("PriceTag" + i, b));
            }
            Btn("CloseSkinShop", skinShop, () => Close(skinShop));

            // The upgrades window.
            upgrades.AddComponent<UpgradeLauncherOnEnable>();
            Label("UpgradesCurrency", upgrades).gameObject.AddComponent<CurrencyTextUpdater>();
            um.barHealthUpgrade = Img("HealthUpgradeBar", upgrades);
            um.barWaterUpgrade = Img("RageUpgradeBar", upgrades);
            um.barAgilityUpgrade = Img("EnergyUpgradeBar", upgrades);
            um.barFoodUpgrade = Img("OxygenUpgradeBar", upgrades);
            um.healthCountText = Label("HealthUpgradePrice", upgrades);
            um.waterCountText = Label("RageUpgradePrice", upgrades);
            um.agilityCountText = Label("EnergyUpgradePrice", upgrades);
            um.foodCountText = Label("OxygenUpgradePrice", upgrades);
            // Each upgrade button passes a code string to UpgradeButton. Changing the string
            // changes which upgrade it asks for; hp, wt, ag and fd match the prefixes of the bar
            // and price fields above.
            Btn("hpButtonUpgrade", upgrades, () => um.UpgradeButton("hp"));
            Btn("wtButtonUpgrade", upgrades, () => um.UpgradeButton("wt"));
            Btn("agButtonUpgrade", upgrades, () => um.UpgradeButton("ag"));
            Btn("fdButtonUpgrade", upgrades, () => um.UpgradeButton("fd"));
            um.btnHealOpen = Btn("UpgradeHeal", upgrades, () => um.UpgradeButton("s1"));
            um.btnHealClose = Img("HealLocked", upgrades).gameObject;
            Btn("UpgradeSwipe", upgrades, () => um.UpgradeButton("s2"));
            Btn("UpgradeSearch", upgrades, () => um.UpgradeButton("s3"));
            um.btnHeal = Img("HealOwned", upgrades, false).gameObject;
            um.btnGameHeal = heal;
            um.btnSwipe = swipe;
            um.btnSearch = Img("SearchSkill", screenGame, false).gameObject;
            um.SkillsCostTexts = new GameObject[4];
            um.SkillsCostIcons = new GameObject[3];
            um.SkillsReleaseIcons = new GameObject[3];
            string[] skillNames = { "Heal", "Swipe", "Search", "Horn" };
            // The costs are shown as the labels' text. Horn's cost is empty.
            string[] costs = { "1000", "7000", "3000", "" };
            for (int i = 0; i < 4; i++)
            {
                um.SkillsCostTexts[i] = Label(skillNames[i] + "Cost", upgrades, costs[i]).gameObject;
                // Horn, at index 3, gets only a cost text. The break stops before the icon arrays,
                // which have just three slots, so all three slots of each are filled.
                if (i == 3) break;
                um.SkillsCostIcons[i] = Img(skillNames[i] + "Coin", upgrades).gameObject;
                um.SkillsReleaseIcons[i] = Img(skillNames[i] + "Released", upgrades, false).gameObject;
            }
            Btn("CloseUpgrades", upgrades, () => Close(upgrades));

            // The skill points window; its script sits on the Canvas, so that it applies the saved
            // skills when the level loads, after GameManager has loaded the save.
            SP_upgradeMenu sp = canvas.AddComponent<SP_upgradeMenu>();
            // GameManager keeps a reference to the skill-point window.
            gm.sp = sp;
            sp.Text_AvailableSkillPoints = Label("SkillPoints", skills);
            sp.Text_SpNeedDamage = Label("DamageCost", skills);
            sp.Text_SpNeedSpeed = Label("SpeedCost", skills);
            sp.Text_SpNeedDash = Label("DashCost", skills);
            sp.Text_SpNeedHerd = Label("HerdCost", skills);
            sp.HerdMaxAmount = Label("HerdMax", skills);
            sp.Bar_Damage = Img("DamageBar", skills);
            sp.Bar_Speed = Img("SpeedBar", skills);
            sp.Bar_Dash = Img("DashBar", skills);
            sp.Bar_Herd = Img("HerdBar", skills);
            // The indices 0 to 3 passed to BTN_UpgradeSkill follow the order damage, speed, dash,
            // herd, matching the labels and bars above.
            sp.Button_UpgradeDamage = Btn("UpgradeDamage", skills, () => sp.BTN_UpgradeSkill(0)).GetComponent<Button>();
            sp.Button_UpgradeSpeed = Btn("UpgradeSpeed", skills, () => sp.BTN_UpgradeSkill(1)).GetComponent<Button>();
            sp.Button_UpgradeDash = Btn("UpgradeDash", skills, () => sp.BTN_UpgradeSkill(2)).GetComponent<Button>();
            sp.Button_UpgradeHerd = Btn("UpgradeHerd", skills, () => sp.BTN_UpgradeSkill(3)).GetComponent<Button>();
            sp.btnReward = Btn("Reward", skills, gm.Rewarded);
            Btn("BuyExp", skills, sp.BTN_BuyExp);
            // LvlUP runs first, then UpdateWindow refreshes the window.
            Btn("LvlUP", skills, sp.LvlUP, sp.UpdateWindow);
            Btn("CloseSkills", skills, () => Close(skills));

            // While the upgrades or skill points show, a close button and a backdrop show too.
            ShowHide showHide = canvas.AddComponent<ShowHide>();
            showHide.menu = new[] { upgrades, skills };
            // One button closes both windows. Close on a panel that is already hidden still shows
            // the HUD and sets "Play".
            showHide.btn1 = Btn("CloseMenus", canvas, () => Close(upgrades), () => Close(skills));
            showHide.btn2 = Img("MenuBackdrop", canvas).gameObject;

            // The tutorial keeps the game paused until its close button marks it as seen.
            GameObject tutorial = Panel("Tutorial", canvas);
            tutorial.AddComponent<ForcePause>();
            Label("TutorialText", tutorial, "Move with the joystick, punch aliens, take oxygen.");
            // Close is not used here because the HUD was never hidden for the tutorial. SaveTutor
            // runs first, then the panel hides, then play resumes.
            Btn("CloseTutorial", tutorial, gm.SaveTutor, () => tutorial.SetActive(false), () => gm.ChangeState("Play"));
            gm.totObj = tutorial;

            // The screen effects: the red flash, the death fade and the ad banner.
            Image red = Img("FadeRed", canvas);
            // Alpha 0 keeps the red flash invisible until FadeRed raises it. Its intensity of 0.5
            // is half that of the death fade below.
            red.color = new Color(1, 0, 0, 0);
            FadeRed fade = red.gameObject.AddComponent<FadeRed>();
            fade.intensity = 0.5f;
            fade.speed = 1;
            Image death = Img("FadeDeath", canvas);
            death.color = new Color(0, 0, 0, 0);
            // The death fade starts both transparent and disabled. It fades at speed 0.3, slower
            // than the red flash at 1.
            death.enabled = false;
            FadeRed deathFade = death.gameObject.AddComponent<FadeRed>();
            deathFade.intensity = 1;
            deathFade.speed = 0.3f;
            pc.FadeDeath = death.gameObject;
            // The single ad banner starts hidden, and its activator sits on the services object,
            // not on the canvas.
            services.AddComponent<AdsActivator>().ads = new[] { Img("AdBanner", canvas, false).gameObject };
        }

        /// <summary>
        /// The flash is a white child image with alpha 0, drawn over the bar. The bar image is
        /// returned, and the flash's fadeStats goes out through the out parameter.
        /// </summary>
        static Image Bar(string name, GameObject parent, out fadeStats flash)
        {
            Image bar = Img(name + "Bar", parent);
            Image overlay = Img(name + "Flash", bar.gameObject);
            overlay.color = new Color(1, 1, 1, 0);
            flash = overlay.gameObject.AddComponent<fadeStats>();
            return bar;
        }

        static btnCd Cooldown(GameObject button, int energy, bool slam, bool heal)
        {
            // The overlay is a child of the button, named after it, for example "AttackCooldown".
            Image image = Img(button.name + "Cooldown", button);
            btnCd cd = image.gameObject.AddComponent<btnCd>();
            cd.energy = energy;
            cd.isSlam = slam;
            cd.isHeal = heal;
            return cd;
        }
    }
}
