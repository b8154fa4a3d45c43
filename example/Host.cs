// The start's runner: loads the first scene, plays an input script frame by frame and prints the
// screen on "show".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        public static void Start(string dataPath, TextWriter output)
        {
            Engine.Reset();
            Engine.Output = output.WriteLine;
            Application.dataPath = dataPath;
            Directory.CreateDirectory(Path.Combine(dataPath, "Savedata"));
            Scenes.Register(new Assets());
            SceneManager.LoadScene("menu_main");
        }

        /// <summary>Runs the script's lines until they end or the game quits.</summary>
        public static void Run(IEnumerable<string> script, TextWriter output)
        {
            foreach (string raw in script)
            {
                if (Engine.QuitRequested) break;
                Step(raw, output);
            }
        }

        /// <summary>"N [KeyCode ...] [axis=value ...]", "type TEXT" or "show"; '#' starts a comment.</summary>
        public static void Step(string raw, TextWriter output)
        {
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0) return;
            if (line == "show") { Show(output); return; }
            if (line.StartsWith("type "))
            {
                Engine.SetInput(new KeyCode[0], new Dictionary<string, float>(), line.Substring(5).Replace("\\b", "\b"));
                Engine.Frame();
                return;
            }
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            List<KeyCode> keys = new List<KeyCode>();
            Dictionary<string, float> axes = new Dictionary<string, float>();
            for (int i = 1; i < words.Length; i++)
            {
                string[] axis = words[i].Split('=');
                if (axis.Length == 2) axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                else keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[i]));
            }
            Engine.SetInput(keys, axes, "");
            int frames = int.Parse(words[0]);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
        }

        public static void Show(TextWriter output)
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (Text text in Engine.FindAll<Text>())
                if (Seen(text)) output.WriteLine("text " + text.name + ": " + text.text);
            foreach (Image image in Engine.FindAll<Image>())
                if (Seen(image)) output.WriteLine("image " + image.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + " alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture) + (image.sprite ? " " + image.sprite.name : ""));
            foreach (Menu menu in Engine.FindAll<Menu>())
                if (menu.isOpen) output.WriteLine("menu " + menu.name + ": " + menu.GetComponentsInChildren<MenuSelectable>()[menu.currentSelection].name);
            PlayerController players = GameController.instance ? GameController.instance.GetPlayerController() : null;
            if (players)
                for (int i = 0; i < players.playerCount; i++) output.WriteLine("player " + i + ": " + players.GetPlayer(i).transform.position);
            foreach (GhostAnimators ghost in Engine.FindAll<GhostAnimators>())
                output.WriteLine("ghost: " + ghost.transform.position);
        }

        /// <summary>A graphic inside a closed menu or a see-through group is not on screen.</summary>
        static bool Seen(Graphic graphic)
        {
            if (!graphic.enabled) return false;
            for (Transform t = graphic.transform; t != null; t = t.parent)
            {
                Menu menu = t.GetComponent<Menu>();
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if ((menu && !menu.isOpen) || (group && group.alpha <= 0f)) return false;
            }
            return true;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Host.Start(Directory.GetCurrentDirectory(), Console.Out);
            List<string> lines = new List<string>();
            for (string line = script.ReadLine(); line != null; line = script.ReadLine()) lines.Add(line);
            Host.Run(lines, Console.Out);
        }
    }
}
