/*
 * Checks the game's rules. The tests cover the hero's move choice on a hand-built voxel map, best
 * time and unlock saving through WinPanel, the timer around a pause, the level browser's states
 * and buttons, and how saved switch values are read. Each test writes PlayerPrefs or static flags
 * first, then loads a scene, drives it with taps or direct calls and simulated time, and asserts
 * on the scene, the prefs and the log.
 */
using System.Linq;
using FENTEDOR.Game.DDC;
using PicaVoxel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RuleTests : Play
    {
        static readonly Vector3 up = Vector3.up;

        /// <summary>
        /// Any name other than Forward, Back or Right maps to left.
        /// </summary>
        static Vector3 Direction(string arrow)
        {
            return arrow == "Forward" ? Vector3.forward : arrow == "Back" ? -Vector3.forward : arrow == "Right" ? Vector3.right : -Vector3.right;
        }

        /// <summary>PlayerController's decision tree: the hero on (2,2,3) of an emptied map, the named voxels set.</summary>
        [Theory]
        [InlineData("floor", 1, 0, "Walk", "lowjump")]
        [InlineData("floor ceiling", 1, 0, "Move", "move")]
        [InlineData("block", 1, 1, "Jump", "highjump")]
        [InlineData("block blockAbove", 0, 0, "Jump", "nojump")]
        [InlineData("block ceiling", 0, 0, "Move", "move")]
        [InlineData("lowFloor", 1, -1, "Jump", "highjump")]
        [InlineData("", 1, -1.2f, "Jump", "highjump")]
        public void EachArrowFollowsTheDecisionTree(string voxels, int ahead, float rise, string trigger, string sound)
        {
            // Level 0 is reloaded for every arrow, so each direction starts from a fresh scene. In
            // the rows, ahead is the number of cells moved along the arrow and rise is the height
            // change. For example, "block" expects one cell ahead and one up with Jump and
            // highjump. The empty row expects a fall of 1.2 cells.
            foreach (string arrow in new[] { "Forward", "Back", "Left", "Right" })
            {
                PlayLevel(0);
                Volume volume = GameObject.FindGameObjectWithTag("Map").GetComponent<Volume>();
                Voxel solid = new Voxel(new byte[] { 1, 0, 0, 0, 0, 255 });
                // A new array of the same length replaces every voxel, so only the cells set below
                // exist.
                volume.Voxels = new Voxel[volume.Voxels.Length];
                Vector3 hero = new Vector3(2, 2, 3), d = Direction(arrow);
                void Set(Vector3 cell) { volume.SetVoxelAtArrayPosition((int)cell.x, (int)cell.y, (int)cell.z, solid); }
                // The cell under the hero is always solid, so the hero starts standing.
                Set(hero - up);
                foreach (string v in voxels.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
                    Set(v == "floor" ? hero + d - up : v == "ceiling" ? hero + up : v == "block" ? hero + d : v == "blockAbove" ? hero + d + up : hero + d - 2 * up);
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                player.transform.position = global::Player.Scenes.CellCentre(hero);
                ClearLog();

                Step(arrow);
                // Forward with "block" expects (2,2,3) + (0,0,1) + (0,1,0) = (2,3,4).
                Assert.True(Cell == hero + d * ahead + up * rise, arrow + " " + voxels + ": " + Cell);
                Assert.Equal(trigger, player.transform.FindChild("Model").GetComponent<Animator>().triggers.Last());
                // Carriage returns are stripped and a newline is required after the sound name, so
                // the check matches the whole logged name on any line ending.
                Assert.Contains("[sound] " + sound + "\n", Log.Replace("\r", ""));
                Wait(0.5f);
                // Only a drop of more than one cell, the empty row, brings up the lose panel after
                // a further 0.5 s.
                Assert.Equal(rise < -1, GameManager.instance.GameAPP.GameUI.losePanel.gameObject.activeSelf);
            }
        }

        [Fact]
        public void BestTimeAndUnlockRules()
        {
            PlayLevel(0);
            GameManager manager = GameManager.instance;
            WinPanel win = manager.GameAPP.GameUI.winPanel.GetComponent<WinPanel>();
            // Sets the elapsed seconds, shows the result and waits 3.1 s for the win screen to
            // save its result.
            void Clear(int seconds)
            {
                manager.ElapsedTime = seconds;
                win.ShowResult();
                Wait(3.1f);
            }

            // The first clear of level 0 saves 30 as best, unlocks level 1 and lights level 0.
            // FAST_TIME + 0 is the string key for level 0.
            Clear(30);
            Assert.Equal(30, PlayerPrefs.GetInt(Constants.FAST_TIME + 0));
            Assert.Equal((1, 0), (PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX), PlayerPrefs.GetInt(Constants.LIGHT_LEVEL_INDEX)));
            // A slower 40 keeps the best at 30, and the panel shows both times. A faster 20
            // replaces it.
            Clear(40);
            Assert.Equal(30, PlayerPrefs.GetInt(Constants.FAST_TIME + 0));
            Assert.Equal("30 s", win.fastTimeText.text);
            Assert.Equal("40 s", win.consumeTimeText.text);
            Assert.Equal(1, PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX));
            Clear(20);
            Assert.Equal(20, PlayerPrefs.GetInt(Constants.FAST_TIME + 0));

            GlobalVariable.isNewLevelUnlock = false;
            // Clearing a level below the saved unlock leaves the unlock at 5 and raises no
            // new-level flag.
            PlayerPrefs.SetInt(Constants.UNLOCKED_LEVEL_INDEX, 5);
            Clear(50);
            Assert.Equal(5, PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX));
            Assert.False(GlobalVariable.isNewLevelUnlock);

            // Level 11 has no level after it, so both indexes stop at 11 and no new level is
            // flagged.
            PlayLevel(11);
            manager = GameManager.instance;
            win = manager.GameAPP.GameUI.winPanel.GetComponent<WinPanel>();
            Clear(60);
            Assert.Equal((11, 11), (PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX), PlayerPrefs.GetInt(Constants.LIGHT_LEVEL_INDEX)));
            Assert.False(GlobalVariable.isNewLevelUnlock);
            Assert.Equal(60, PlayerPrefs.GetInt(Constants.FAST_TIME + 11));
        }

        [Fact]
        public void TheTimerCountsWholeSecondsAndDropsThePartSecondAtAPause()
        {
            PlayLevel(0);
            GameManager manager = GameManager.instance;
            // Frames are stepped one at a time until the counter ticks, so the start sits on a
            // whole-second boundary.
            int start = manager.ElapsedTime;
            while (manager.ElapsedTime == start) Engine.Frame();
            start = manager.ElapsedTime;
            // Running 0.9 s, pausing, then running 0.9 s more gives 1.8 s of play but no tick,
            // because the 0.9 s before the pause is dropped. The tick comes 1.05 s after resume.
            Wait(0.9f);
            Tap("Pause");
            Wait(0.5f);
            Tap("Resume");
            Wait(0.9f);
            Assert.Equal(start, manager.ElapsedTime);
            Wait(0.15f);
            Assert.Equal(start + 1, manager.ElapsedTime);
        }

        /// <summary>
        /// C, U and L stand for Light, UnLock and Lock. A leading L marks a first-play row, which
        /// sets FIRST_PLAY and no light key. Those rows still expect level 0 lit and the rest
        /// locked. Row (2, 4, …, 3) lights levels 0 to 2 and unlocks 3 and 4.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "LLLLLLLLLLLL", 0)]
        [InlineData(0, 0, "CLLLLLLLLLLL", 0)]
        [InlineData(2, 4, "CCCUULLLLLLL", 3)]
        [InlineData(11, 11, "CCCCCCCCCCCC", 11)]
        public void LevelBrowserRanges(int light, int unlock, string states, int current)
        {
            if (states[0] == 'L') PlayerPrefs.SetInt(Constants.FIRST_PLAY, 1);
            else PlayerPrefs.SetInt(Constants.LIGHT_LEVEL_INDEX, light);
            PlayerPrefs.SetInt(Constants.UNLOCKED_LEVEL_INDEX, unlock);
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, current);
            Load(Constants.SCENE_MENU_INDEX);
            Wait(0.1f);
            LevelPreview preview = GameObject.Find("LevelPreview").GetComponent<LevelPreview>();
            string shown = new string(preview.levelImgs.Select(i => i.state == LevelImageState.Light ? 'C' : i.state == LevelImageState.UnLock ? 'U' : 'L').ToArray());
            Assert.Equal(states[0] == 'L' ? "CLLLLLLLLLLL" : states, shown);
            // Previous is enabled only past level 0, and Start only when the current level is
            // within the unlock.
            Assert.Equal(current > 0, preview.previewButton.interactable);
            Assert.Equal(current <= unlock, preview.startGameButton.interactable);
        }

        /// <summary>
        /// A saved value of -1 means no key is written. A missing key reads as on and is saved as
        /// 1. Only 1 reads as on, and other values such as 2 read as off and are kept as stored.
        /// </summary>
        [Theory]
        [InlineData(-1, true, 1)]
        [InlineData(1, true, 1)]
        [InlineData(0, false, 0)]
        [InlineData(2, false, 2)]
        public void SwitchesReadOneAsOnAndAnythingElseAsOff(int saved, bool on, int kept)
        {
            PlayerPrefs.SetInt(Constants.FIRST_PLAY, 1);
            if (saved >= 0)
            {
                PlayerPrefs.SetInt(Constants.SOUND_STATE, saved);
                PlayerPrefs.SetInt(Constants.MUSIC_STATE, saved);
            }
            Load(Constants.SCENE_MENU_INDEX);
            Wait(0.1f);
            MenuUI menu = GameObject.FindGameObjectWithTag("MenuUI").GetComponent<MenuUI>();
            Assert.Equal(on, menu.soundOn.activeSelf);
            Assert.Equal(on, menu.musicOn.activeSelf);
            Assert.Equal(kept, PlayerPrefs.GetInt(Constants.SOUND_STATE));
            Tap("Settings");
            Wait(0.4f);
            ClearLog();
            // Tapping flips the switch to the other of 0 and 1. The click sound is heard only when
            // this tap turns sound on.
            Tap("SwitchSound");
            Assert.Equal(on ? 0 : 1, PlayerPrefs.GetInt(Constants.SOUND_STATE));
            Assert.Equal(!on, Log.Contains("[sound] button"));
        }
    }
}
