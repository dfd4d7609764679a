/*
 * Base for every test class. Each instance resets the engine and routes both engine output and
 * Console into one StringWriter. It points PlayerPrefs at a new temp file, resets the static game
 * flags and audio, and registers the player's scenes. Dispose undoes the redirection and deletes
 * the file. The helpers wrap loading, running simulated seconds and tapping by object name.
 * Parallel runs are disabled because the engine, PlayerPrefs path, statics and Console are
 * process-wide.
 */
using System;
using System.IO;
using FENTEDOR.Game.DDC;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts the player's scenes afresh, with a fresh PlayerPrefs file.</summary>
    public abstract class Play : IDisposable
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;
        /// <summary>
        /// A new GUID per instance gives every test its own prefs file, so saved keys never carry
        /// over from one test to the next.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        protected Play()
        {
            Engine.Reset();
            Engine.Output = log;
            Console.SetOut(log);
            PlayerPrefs.FilePath = prefs;
            // These statics outlive a test instance, so each is put back to a known start: not in
            // guide mode, no pending unlock, no music source.
            GlobalVariable.TargetSceneIndex = 0;
            GlobalVariable.isGuideMode = false;
            GlobalVariable.isNewLevelUnlock = false;
            AudioManager.MusicOff();
            AudioManager.musicAS = null;
            // Android is the default platform. ServiceTests sets the iPhone platform before
            // loading when it needs Game Center.
            Application.platform = RuntimePlatform.Android;
            AdNetwork.Fill = true;
            global::Player.Scenes.Register();
        }

        public void Dispose()
        {
            Engine.Reset();
            Console.SetOut(console);
            // Console is restored before the prefs file is deleted, so later output no longer goes
            // to this test's log.
            File.Delete(prefs);
        }

        protected string Log { get { return log.ToString(); } }
        protected void ClearLog() { log.GetStringBuilder().Clear(); }

        protected static void Load(int buildIndex) { Engine.LoadFirstScene(buildIndex); }
        protected static void Wait(float seconds) { Engine.Run(seconds); }
        protected static int Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        /// <summary>
        /// A tap that finds nothing to touch fails the test with the object name.
        /// </summary>
        protected static void Tap(string name) { Assert.True(global::Player.Program.Tap(name), "nothing to touch at " + name); }
        protected static bool CanTap(string name)
        {
            // Checks whether a name can be reached without tapping it, so tests can assert a
            // button is blocked.
            return global::Player.Program.Reach(name) != null;
        }

        /// <summary>
        /// Throws if no active object has the name.
        /// </summary>
        protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>A level scene (0-based level) after its tour, with the controls up.</summary>
        protected static void PlayLevel(int level, bool guide = false)
        {
            // The level index and guide flag are written before loading. Level n loads build index
            // SCENE_LEVEL_1 + n, so level 4 loads SCENE_LEVEL_1 + 4.
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, level);
            GlobalVariable.isGuideMode = guide;
            Load(Constants.SCENE_LEVEL_1 + level);
            Wait(14f);
        }

        protected static Vector3 Cell
        {
            // Subtracting half a unit from the player's centre gives its cell. For example, (2.5,
            // 2.5, 3.5) becomes (2, 2, 3), the reverse of Scenes.CellCentre.
            get { return GameObject.FindGameObjectWithTag("Player").transform.position - new Vector3(0.5f, 0.5f, 0.5f); }
        }

        protected static void Step(string arrow)
        {
            Tap(arrow);
            // The 0.6 s wait covers one move, so the next Step starts from a finished one.
            Wait(0.6f);
        }
    }
}
