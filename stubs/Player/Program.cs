// The host's part: starts the game at build index 0 and drives it from typed commands, one a line:
// wait S, tap NAME, back, show, quit. Options: --platform IPhonePlayer, --no-ads (the ad network
// fills no request).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CnControls;
using FENTEDOR.Game.DDC;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>Build index 15 holds a scene outside the build list when --scene names one.</summary>
        const int ExtraScene = 15;

        public static int Main(string[] args)
        {
            string scene = null;
            for (int i = 0; i < args.Length; i++)
            {
                // Unity's Application.platform is read-only and reports the device the player runs
                // on. Here the option sets it before any scene loads, so the game's platform
                // checks see the chosen value.
                if (args[i] == "--platform" && i + 1 < args.Length) Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
                else if (args[i] == "--no-ads") AdNetwork.Fill = false;
                else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Player [--platform IPhonePlayer] [--no-ads] [--scene testmode:N|tourtest:N|orbit] < commands");
                    return 2;
                }
            }
            Scenes.Register();
            if (scene == null) Engine.LoadFirstScene(Constants.SCENE_SPLASH_INDEX);
            else
            {
                string[] named = scene.Split(':');
                int map = named.Length > 1 ? int.Parse(named[1]) : 0;
                Action build = named[0] == "testmode" ? () => Scenes.BuildTestLevel(true, map)
                    : named[0] == "tourtest" ? () => Scenes.BuildCameraTourTest(map)
                    : named[0] == "orbit" ? (Action)Scenes.BuildOrbit : null;
                if (build == null) return Main(new[] { "--help" });
                // In Unity, a scene outside the build settings has buildIndex -1. Here it is given
                // index 15, which Show reports as outside the build list.
                Engine.RegisterScene(ExtraScene, build);
                Engine.LoadFirstScene(ExtraScene);
            }
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                Command(line);
            }
            return 0;
        }

        public static void Command(string line)
        {
            string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
                    else Console.WriteLine("wait takes seconds, as in: wait 2.5");
                    break;
                case "tap": Tap(arg); break;
                case "back": Engine.PressKey(KeyCode.Escape); break;
                case "show": Show(); break;
                default: Console.WriteLine("commands: wait S, tap NAME, back, show, quit"); break;
            }
        }

        static IEnumerable<GameObject> SceneObjects()
        {
            return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree).Where(g => g.activeInHierarchy);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
        }

        /// <summary>As a finger would: active, interactable, under no CanvasGroup that lets touches through.</summary>
        static bool Reachable(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button == null && go.GetComponent<SimpleButton>() == null) return false;
            // Unity's Selectable also treats a parent CanvasGroup with interactable off as
            // blocking clicks. This check looks only at the button's own interactable and enabled
            // flags, and then at each parent group's blocksRaycasts.
            if (button != null && (!button.interactable || !button.enabled)) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts) return false;
            }
            return true;
        }

        /// <summary>The button NAME that a finger would reach, or null.</summary>
        public static GameObject Reach(string name)
        {
            return SceneObjects().FirstOrDefault(g => g.name == name && Reachable(g));
        }

        /// <summary>A Button runs its onClick; an arrow is down in the next frame.</summary>
        public static bool Tap(string name)
        {
            GameObject target = Reach(name);
            if (target == null)
            {
                Console.WriteLine("nothing to touch at " + name);
                return false;
            }
            Button button = target.GetComponent<Button>();
            // In Unity, the EventSystem raycasts a touch at a screen point. Here the button is
            // found by name and its onClick runs at once, whatever its position or size and
            // whether any graphic covers it.
            if (button != null) button.onClick.Invoke();
            else target.GetComponent<SimpleButton>().OnPointerDown();
            return true;
        }

        static bool InLevelImage(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent) if (t.GetComponent<LevelImage>() != null) return true;
            return false;
        }

        static void Show()
        {
            int index = SceneManager.GetActiveScene().buildIndex;
            string sceneName = index == 0 ? "splash" : index == 1 ? "menu" : index == 2 ? "loading" : index <= 14 ? "level " + (index - 2) : "outside the build list";
            Console.WriteLine("scene " + index + " (" + sceneName + ")");
            List<GameObject> objects = SceneObjects().ToList();
            Console.WriteLine("panels: " + string.Join(", ", objects
                .Where(g => g.GetComponent<CanvasGroup>() != null && g.GetComponent<CanvasGroup>().alpha > 0.01f && !InLevelImage(g))
                .Select(g => g.name + (g.GetComponent<CanvasGroup>().alpha < 0.99f ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:F2})", g.GetComponent<CanvasGroup>().alpha) : ""))));
            LevelImage shown = objects.Select(g => g.GetComponent<LevelImage>()).FirstOrDefault(l => l != null && l.GetComponent<CanvasGroup>().alpha > 0.5f);
            if (shown != null) Console.WriteLine("level image: " + shown.name + " " + shown.state + (shown.imageLock.activeSelf ? " (lock shown)" : ""));
            foreach (Text text in objects.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text.Length > 0))
                Console.WriteLine("text " + text.name + ": " + text.text);
            Console.WriteLine("switches: " + string.Join(", ", objects.Where(g => new[] { "SoundOn", "SoundOff", "MusicOn", "MusicOff" }.Contains(g.name)).Select(g => g.name)));
            Console.WriteLine("buttons: " + string.Join(", ", objects.Where(Reachable).Select(g => g.name).Distinct()));
            Camera cam = Camera.main;
            if (cam != null)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera: at {0}, facing {1}, size {2:F1}", cam.transform.position, cam.transform.eulerAngles, cam.orthographicSize));
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                Vector3 p = player.transform.position - new Vector3(0.5f, 0.5f, 0.5f);
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player cell: ({0}, {1}, {2})", Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)));
            }
        }
    }
}
