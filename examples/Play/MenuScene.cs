/*
 * Builds the menu scene in code: a main camera, a canvas with a shaded background, one object
 * carrying the menu, loader and link scripts, and two panels of buttons wired to those scripts.
 * The Story and Back buttons swap which panel shows. It runs while the engine is loading a scene,
 * so no script's Awake runs before the fields set at the end are filled.
 */
using uCPf;
using UnityEngine;
using static Play.Build;

namespace Play
{
    /// <summary>The "menu" scene: the modes panel, the level list with its locks, and the links.</summary>
    static class MenuScene
    {
        public const string GameUrl = "https://example.com/game";

        public static void Build()
        {
            GameObject cam = Obj("Camera", null, 0, 1, -10);
            // The tag lets Camera.main, and so the host's look command, find this camera.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();

            GameObject canvas = Obj("Canvas");
            GameObject background = Obj("Background", canvas);
            background.AddComponent<UnityEngine.UI.Image>();
            background.AddComponent<GradationUI>();
            background.AddComponent<BackGroundEffect>();

            GameObject managerObject = Obj("MenuManager");
            MenuManager menu = managerObject.AddComponent<MenuManager>();
            LevelLoader loader = managerObject.AddComponent<LevelLoader>();
            ButtonYouTube youTube = managerObject.AddComponent<ButtonYouTube>();
            OpenBrowser browser = managerObject.AddComponent<OpenBrowser>();

            GameObject modes = Panel("Modes", canvas);
            GameObject levels = Panel("Levels", canvas, false);
            Btn("Story", modes, () => modes.SetActive(false), () => levels.SetActive(true));
            Btn("Survival", modes, menu.LoadSurvival);
            Btn("LoadGameScene", modes, () => loader.LoadLevel("Game"));
            Btn("RateGame", modes, () => menu.OpenGameURL(GameUrl));
            Btn("YouTube", modes, youTube.OpenUrlYouTube);
            Btn("Website", modes, () => browser.OpenHTML("https://example.com/"));

            // Winning level 18 opens a 19th slot, so the locks go one past the levels.
            menu.locked = new GameObject[19];
            for (int i = 0; i < 18; i++)
            {
                // Copied on each pass so that each button's click keeps its own level, 1 to 18,
                // instead of sharing the loop counter.
                int level = i + 1;
                GameObject button = Btn("Level" + level, levels, () => menu.LoadLevel(level));
                // Level 1 is always open, so its lock starts hidden.
                menu.locked[i] = Img("Lock" + level, button, i > 0).gameObject;
            }
            // Index 18 has no level button; its lock hangs on a MoreLevels image in the levels
            // panel.
            menu.locked[18] = Img("Lock19", Img("MoreLevels", levels).gameObject).gameObject;
            Btn("Back", levels, () => levels.SetActive(false), () => modes.SetActive(true));

            menu.modes = modes;
            menu.lvls = levels;
            menu.textLoading = Label("Loading", canvas, "Loading...").gameObject;
            menu.textLoading.SetActive(false);
        }
    }
}
