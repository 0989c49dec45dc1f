using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Play
{
    /// <summary>
    /// The Unity player's part: loads the menu, runs frames and turns standard-input lines into
    /// taps, joystick axes and keys. Commands: tap NAME, axis Horizontal|Vertical VALUE, key NAME,
    /// wait SECONDS, look.
    /// </summary>
    public static class Host
    {
        static readonly Dictionary<GameObject, GameObject> covers = new Dictionary<GameObject, GameObject>();

        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.In.ReadLine()) != null) Execute(line);
            // The player quits at the end of input, and Unity's player writes PlayerPrefs then.
            PlayerPrefs.Save();
        }

        public static void Start()
        {
            Scenes.Register();
            SceneManager.LoadScene("menu");
            Settle();
        }

        /// <summary>
        /// Runs the frame of an input and the next one, so that a scene that it loaded has run
        /// its Start before the player sees it and acts again.
        /// </summary>
        public static void Settle()
        {
            Engine.Frame();
            Engine.Frame();
        }

        /// <summary>An overlay that catches the clicks meant for a button while it shows.</summary>
        public static void Cover(GameObject button, GameObject overlay) => covers[button] = overlay;

        public static void Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "tap":
                    Tap(arg);
                    return;
                case "axis" when args.Length == 2 && (args[0] == "Horizontal" || args[0] == "Vertical")
                                 && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                    CrossPlatformInputManager.SetAxis(args[0], value);
                    return;
                case "key" when Enum.TryParse(arg, true, out KeyCode key):
                    Input.PressKey(key);
                    Engine.Frame();
                    return;
                case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    Engine.Run(seconds);
                    return;
                case "look":
                    Console.Write(Look());
                    return;
            }
            Console.Error.WriteLine("unknown command: " + line);
        }

        /// <summary>Clicks the button NAME on screen and runs the frame; false when it can't be clicked.</summary>
        public static bool Tap(string name)
        {
            Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
            string refused = button == null ? "no button " + name + " on screen"
                : !button.interactable ? "button " + name + " is locked"
                : covers.TryGetValue(button.gameObject, out GameObject cover) && cover && cover.activeInHierarchy ? "button " + name + " is covered by " + cover.name
                : null;
            if (refused != null)
            {
                Console.Error.WriteLine(refused);
                return false;
            }
            button.onClick.Invoke();
            Settle();
            return true;
        }

        /// <summary>The screen: the scene, the camera, then each visible UI element under the Canvas.</summary>
        public static string Look()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
            Camera cam = Camera.main;
            if (cam) sb.AppendLine("camera at " + cam.transform.position + " facing " + cam.transform.forward);
            GameObject canvas = GameObject.Find("Canvas");
            if (canvas) Walk(canvas.transform, 0, sb);
            return sb.ToString();
        }

        static void Walk(Transform t, int depth, StringBuilder sb)
        {
            foreach (Transform child in t)
            {
                GameObject go = child.gameObject;
                if (!go.activeSelf) continue;
                string indent = new string(' ', depth * 2);
                Button button = go.GetComponent<Button>();
                Text text = go.GetComponent<Text>();
                Image image = go.GetComponent<Image>();
                if (button != null) sb.AppendLine(indent + "button " + go.name + (button.interactable ? "" : " (locked)"));
                else if (text != null && text.enabled) sb.AppendLine(indent + "text " + go.name + ": " + text.text);
                else if (image != null && image.enabled && image.color.a > 0)
                    sb.AppendLine(indent + "image " + go.name + " " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture)
                                  + (image.color == Color.white ? "" : " " + image.color));
                Walk(child, depth + 1, sb);
            }
        }
    }
}
