using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Plays the example's scenes from a given save; the tests share the engine's state.</summary>
    static class Session
    {
        public static void Menu(params (string key, int value)[] save)
        {
            Fresh(save);
            Host.Start();
            // The last scene's frame may have paused time, and the menu never resumes it.
            Time.timeScale = 1;
        }

        /// <summary>The game scene, with the tutorial seen unless the save says otherwise.</summary>
        public static void InGame(params (string key, int value)[] save)
        {
            Fresh(save.Prepend(("tutor", 1)).ToArray());
            Host.Start();
            SceneManager.LoadScene("Game");
            Host.Settle();
        }

        static void Fresh((string key, int value)[] save)
        {
            PlayerPrefs.DeleteAll();
            foreach (var (key, value) in save) PlayerPrefs.SetInt(key, value);
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Engine.FrameStep = 1f / 60f;
            Axis(0, 0);
            UnityEngine.Random.InitState(1);
        }

        public static PlayerController Pc => PlayerController.Instance;
        public static GameManager Gm => GameManager.instance;
        public static Transform Player => RealPlayerController.Instance.transform;
        public static string Scene => SceneManager.GetActiveScene().name;
        public static bool Shown(string name) => GameObject.Find(name) != null;
        public static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        public static void Tap(string name) => Assert.True(Host.Tap(name), "tap " + name);
        public static void Wait(float seconds) => Engine.Run(seconds);

        public static void Axis(float horizontal, float vertical)
        {
            CrossPlatformInputManager.SetAxis("Horizontal", horizontal);
            CrossPlatformInputManager.SetAxis("Vertical", vertical);
        }

        /// <summary>Stops the spawner and clears the aliens it made, for a quiet field.</summary>
        public static void Quiet()
        {
            Object.FindObjectOfType<SpawnBotInit>().step = 0;
            foreach (GameObject a in GameObject.FindGameObjectsWithTag("Animal")) Object.Destroy(a);
            Engine.Frame();
        }

        /// <summary>An alien of the spawner's type, placed by the player's heading and facing the player.</summary>
        public static BotController Alien(int type, Vector3 offset, bool aggressive = false)
        {
            GameObject prefab = Object.FindObjectOfType<SpawnBotInit>().botsToSpawn[type].prefab;
            Vector3 at = Player.position + Quaternion.Euler(0, Player.eulerAngles.y, 0) * offset;
            GameObject a = Object.Instantiate(prefab, at, Quaternion.LookRotation(Player.position - at));
            BotController bot = a.GetComponent<BotController>();
            bot.agressive = aggressive;
            return bot;
        }

        /// <summary>What the action wrote to the log (standard error) or standard output.</summary>
        public static string Log(Action action, bool stdout = false)
        {
            TextWriter saved = stdout ? Console.Out : Console.Error;
            var capture = new StringWriter();
            if (stdout) Console.SetOut(capture); else Console.SetError(capture);
            try { action(); }
            finally { if (stdout) Console.SetOut(saved); else Console.SetError(saved); }
            return capture.ToString();
        }
    }
}
