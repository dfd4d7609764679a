/*
 * Plays levels and checks what a player would meet: hero cells, animator triggers, UI panels and
 * their raycast blocking, the elapsed-time counter, saved PlayerPrefs and the log lines that
 * sounds and ads write. Tests mostly drive the game through the Play base's PlayLevel, Load, Tap,
 * Step and Wait and read back Cell, CanTap and Log, so each assertion rests on the game's own
 * delays and tweens. Level 0 serves most tests, with Fall ending a run to reach the lose panel.
 */
using System.Linq;
using FENTEDOR.Game.DDC;
using GoogleMobileAds.Api;
using PicaVoxel;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : Play
    {
        static GameManager Manager { get { return GameManager.instance; } }
        static GameUI UI { get { return Manager.GameAPP.GameUI; } }
        /// <summary>
        /// The latest trigger set on the Animator of the Player-tagged object's Model child; Last
        /// throws if no trigger has been set yet.
        /// </summary>
        static string Trigger { get { return GameObject.FindGameObjectWithTag("Player").transform.FindChild("Model").GetComponent<Animator>().triggers.Last(); } }

        /// <summary>
        /// From the level 0 start at (2,1,0), the two Forward steps reach (2,2,2), as the arrow
        /// test shows, and Left then steps off that raised cell; the 0.4 s wait lets the fall play
        /// out.
        /// </summary>
        static void Fall()
        {
            Step("Forward");
            Step("Forward");
            Step("Left");
            Wait(0.4f);
        }

        /// <summary>
        /// Each case pairs a level index with the camera rig type its scene is expected to use.
        /// </summary>
        [Theory]
        [InlineData(0, typeof(FixedCamera))]
        [InlineData(3, typeof(MoveCamera))]
        [InlineData(6, typeof(MoveAndRotCamera))]
        [InlineData(8, typeof(MoveAndRotCamera))]
        [InlineData(9, typeof(AnchorCamera))]
        public void EachRigPlaysItsTourThenTheGameStarts(int level, System.Type rig)
        {
            // Stored before the scene loads, since CurrentMapInfo.index is expected to match it
            // below.
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, level);
            Load(Constants.SCENE_LEVEL_1 + level);
            Wait(1f);
            Assert.IsType(rig, Manager.GameAPP.Camera);
            Assert.Equal(level, Manager.GameAPP.CurrentMapInfo.index);
            Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
            Assert.NotNull(Manager.GameAPP.GoddessCtl);
            // One second in, the camera tour is still running and the arrows take no input.
            Assert.False(CanTap("Forward"));
            // At 15 s in all the tour has ended: the stat panel blocks raycasts, the arrow pad is
            // fully opaque and taps work.
            Wait(14f);
            Assert.True(UI.statPanel.blocksRaycasts);
            Assert.Equal(1f, UI.ctlAdjust.GetComponent<CanvasGroup>().alpha);
            Assert.True(CanTap("Forward"));
            // The counter holds whole seconds, so 2.1 s of play adds exactly 2.
            int before = Manager.ElapsedTime;
            Wait(2.1f);
            Assert.Equal(before + 2, Manager.ElapsedTime);
        }

        [Fact]
        public void ArrowsWalkClimbStepDownAndStayWhenBlockedOrOutside()
        {
            PlayLevel(0);
            // Cleared so the Back step off the map at (2,1,0), which leaves the hero in place, can
            // be shown to play no sound at all.
            ClearLog();
            Step("Back");
            Assert.Equal(new Vector3(2, 1, 0), Cell);
            Assert.DoesNotContain("[sound]", Log);
            // Each step's sound names the move: lowjump for the level walk to (2,1,1), nojump when
            // Right is blocked and the hero stays, highjump for the climb to (2,2,2).
            Step("Forward");
            Assert.Equal(new Vector3(2, 1, 1), Cell);
            Assert.Equal(Constants.ANIM_TRIGGER_WALK, Trigger);
            Assert.Contains("[sound] lowjump", Log);
            Step("Right");
            Assert.Equal(new Vector3(2, 1, 1), Cell);
            Assert.Contains("[sound] nojump", Log);
            Step("Forward");
            Assert.Equal(new Vector3(2, 2, 2), Cell);
            Assert.Equal(Constants.ANIM_TRIGGER_JUMP, Trigger);
            Assert.Contains("[sound] highjump", Log);
            // From (2,2,2) the next two Forward steps end one level lower, at (2,1,4).
            Step("Forward");
            Step("Forward");
            Assert.Equal(new Vector3(2, 1, 4), Cell);

            // Forward is tapped 0.1 s after Back, and the hero still ends at (2,2,3), the cell
            // Back leads to, so that second tap is dropped rather than queued.
            Tap("Back");
            Wait(0.1f);
            Tap("Forward");
            Wait(0.6f);
            Assert.Equal(new Vector3(2, 2, 3), Cell);
        }

        [Fact]
        public void AFatalFallCracksPausesTheTimerAndShowsTheLosePanel()
        {
            PlayLevel(0);
            Fall();
            Transform crack = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Crack");
            Assert.All(crack.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
            Assert.Contains("[sound] dead", Log);
            Assert.True(UI.losePanel.gameObject.activeSelf);
            Assert.True(CanTap("Revive"));
            Assert.False(CanTap("Forward"));
            // With the lose panel up, 2 s of game time leave the counter unchanged.
            int time = Manager.ElapsedTime;
            Wait(2f);
            Assert.Equal(time, Manager.ElapsedTime);
        }

        [Fact]
        public void ResetOnTheLosePauseAndWinPanelsStartsAgain()
        {
            PlayLevel(0);
            Fall();
            // The resets below must also clear this ReviveTime of 1; the 'lose' pass adds no move
            // of its own before Reset, so it counts on the Right step from the revive cell (2,2,2)
            // having ended the run.
            Tap("Revive");
            Wait(1.5f);
            Step("Right");
            Assert.Equal(1, Manager.ReviveTime);
            foreach (string panel in new[] { "lose", "pause", "win" })
            {
                if (panel == "pause") { Step("Forward"); Tap("Pause"); }
                // Five Forward steps reach the goal from the start cell, and 5.5 s in all passes
                // the 5.3 s after which the win test reads the win panel.
                if (panel == "win") { foreach (int i in Enumerable.Range(0, 5)) Step("Forward"); Wait(2.5f); }
                Wait(3f);
                ClearLog();
                Tap("Reset");
                Wait(3f);
                // Three seconds after Reset the hero is back on the start cell and the counter has
                // restarted, reading no more than 2.
                Assert.Equal(new Vector3(2, 1, 0), Cell);
                Assert.InRange(Manager.ElapsedTime, 0, 2);
                Assert.Equal(0, Manager.ReviveTime);
                Assert.False(UI.losePanel.gameObject.activeSelf || UI.pausePanel.gameObject.activeSelf || UI.winPanel.gameObject.activeSelf);
                Assert.True(CanTap("Forward") && CanTap("Pause"));
                Assert.Contains("[sound] restart", Log);
                Assert.Contains("[sound] bgmusic (loop)", Log);
            }
        }

        [Fact]
        public void ReviveAfterAnAdPutsTheHeroBackBeforeTheFall()
        {
            PlayLevel(0);
            Fall();
            Tap("Revive");
            // With an ad available, Revive logs the interstitial at once, before any wait.
            Assert.Contains("[ad] interstitial shown", Log);
            Wait(1f);
            // (2,2,2) is the last cell Fall reached before its Left step.
            Assert.Equal(new Vector3(2, 2, 2), Cell);
            Assert.Equal(1, Manager.ReviveTime);
            // An ad counts as loaded again one second after the shown one.
            Assert.True(AdmobHandler.instance.IsAdLoaded());
            int time = Manager.ElapsedTime;
            Wait(2.1f);
            Assert.Equal(time + 2, Manager.ElapsedTime);
            Step("Forward");
            Assert.Equal(new Vector3(2, 2, 3), Cell);
        }

        [Fact]
        public void WithNoAdLoadedReviveShowsTheTipAndTheLosePanelStays()
        {
            // With Fill off the ad network loads nothing, so Revive finds no ad to show.
            AdNetwork.Fill = false;
            PlayLevel(0);
            Fall();
            Tap("Revive");
            Wait(0.5f);
            Assert.Equal(Constants.STR_NOAD_TIPS, UI.tipsPanel.tipsText.text);
            Assert.True(UI.tipsPanel.tipsPanelCanvas.gameObject.activeSelf);
            Assert.True(UI.losePanel.gameObject.activeSelf);
            Assert.DoesNotContain("[ad] interstitial", Log);
        }

        [Fact]
        public void WinningShowsTheResultSavesTheBestAndUnlocksTheNextLevel()
        {
            PlayLevel(0);
            // Five Forward steps from the start cell reach the goddess in level 0.
            foreach (int i in Enumerable.Range(0, 5)) Step("Forward");
            Assert.Contains("[sound] kiss", Log);
            Assert.Equal(Constants.ANIM_TRIGGER_WIN, Manager.GameAPP.GoddessCtl.transform.FindChild("MuJi").GetComponent<Animator>().triggers.Last());
            Assert.True(Manager.GameAPP.GoddessCtl.transform.FindChild("Xin").gameObject.activeSelf);
            // Controls lock 0.1 s after the win, yet the win panel is still hidden at 1.8 s; its
            // texts are read after 5.3 s.
            Wait(0.1f);
            Assert.False(CanTap("Forward"));
            // The texts below expect exactly this value, so the counter must have stopped when the
            // hero won.
            int time = Manager.ElapsedTime;
            Wait(1.7f);
            Assert.False(UI.winPanel.gameObject.activeSelf);
            Wait(3.5f);
            WinPanel win = UI.winPanel.GetComponent<WinPanel>();
            Assert.Equal("0", win.reviveTimesText.text);
            Assert.Equal(time + " s", win.consumeTimeText.text);
            Assert.Equal(time + " s", win.fastTimeText.text);
            // FAST_TIME + 0 appends the level index to the key prefix, so each level keeps its own
            // best; with no earlier best, this run's time becomes it.
            Assert.Equal(time, PlayerPrefs.GetInt(Constants.FAST_TIME + 0));
            Assert.Equal(string.Format(Constants.STR_FAST_TIME, time), UI.statusPanel.bestText.text);
            // Winning level 0 raises the unlocked index from 0 to 1, while the light index stays
            // 0.
            Assert.Equal(1, PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX));
            Assert.Equal(0, PlayerPrefs.GetInt(Constants.LIGHT_LEVEL_INDEX));
            Assert.True(GlobalVariable.isNewLevelUnlock);
        }

        [Fact]
        public void NextAndMenuOnTheWinPanelGoThroughLoading()
        {
            // From level 11, Next goes through the loading scene and ends in the menu, while from
            // level 4 it loads level 5 and stores 5 as the current index.
            PlayLevel(11);
            // Calling ShowWinPanel directly skips walking the level to its goal.
            Manager.ShowWinPanel();
            Wait(0.5f);
            Tap("Next");
            Wait(0.1f);
            Assert.Equal(Constants.SCENE_LOADING_INDEX, Scene);
            Wait(2.3f);
            Assert.Equal(Constants.SCENE_MENU_INDEX, Scene);

            PlayLevel(4);
            Manager.ShowWinPanel();
            Wait(0.5f);
            Tap("Next");
            Wait(2.4f);
            Assert.Equal(Constants.SCENE_LEVEL_1 + 5, Scene);
            Assert.Equal(5, PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX));

            // Menu on the lose panel, reached by Fall, and on the pause panel also lands in the
            // menu within 2.4 s.
            foreach (string panel in new[] { "lose", "pause" })
            {
                PlayLevel(0);
                if (panel == "lose") Fall(); else Tap("Pause");
                Wait(0.5f);
                Tap("Menu");
                Wait(2.4f);
                Assert.Equal(Constants.SCENE_MENU_INDEX, Scene);
            }
        }

        [Fact]
        public void PauseStopsTimerAndMusicAndResumeBringsThemBack()
        {
            PlayLevel(0);
            Tap("Pause");
            int time = Manager.ElapsedTime;
            Wait(1f);
            // musicAS is null while paused, and calling ResumeMusic during the pause leaves it
            // null; the Resume tap is what brings it back.
            Assert.True(AudioManager.musicAS == null);
            AudioManager.ResumeMusic();
            Assert.True(AudioManager.musicAS == null);
            Wait(2f);
            Assert.Equal(time, Manager.ElapsedTime);
            Assert.True(UI.pausePanel.blocksRaycasts);
            Tap("Resume");
            Assert.True(AudioManager.musicAS != null);
            // The counter moves on by one within 1.05 s of Resume, while the pause panel is gone
            // only by 0.3 s later.
            Wait(1.05f);
            Assert.Equal(time + 1, Manager.ElapsedTime);
            Wait(0.3f);
            Assert.False(UI.pausePanel.gameObject.activeSelf);
        }

        [Fact]
        public void StatusPanelShowsMinutesAndSecondsAndTheBestTime()
        {
            // A best of 42 s saved for level 2 under FAST_TIME + 2 shows on entry as FastTime:42s.
            PlayerPrefs.SetInt(Constants.FAST_TIME + 2, 42);
            PlayLevel(2);
            Assert.Equal("FastTime:42s", UI.statusPanel.bestText.text);
            // Waits until the counter reaches about 65.5 s; its 65 whole seconds show as 01
            // minutes and 05 seconds.
            Wait(65.5f - Manager.ElapsedTime);
            Assert.Equal("01", UI.statusPanel.minuteText.text);
            Assert.Equal("05", UI.statusPanel.secondText.text);
            // SetTimer sets the shown value directly: 3599 still shows as 59:59, while 3600
            // switches to 88:88.
            UI.statusPanel.SetTimer(3599);
            Assert.Equal("59:59", UI.statusPanel.minuteText.text + ":" + UI.statusPanel.secondText.text);
            UI.statusPanel.SetTimer(3600);
            Assert.Equal("88:88", UI.statusPanel.minuteText.text + ":" + UI.statusPanel.secondText.text);
            // Seconds are padded to two digits, so 0 shows as 00.
            UI.statusPanel.SetFastTime(0);
            Assert.Equal("FastTime:00s", UI.statusPanel.bestText.text);
        }

        [Fact]
        public void GuideHintsShowAtTheirCellsAndClosingTheThirdEndsGuideMode()
        {
            // As on a first launch, the splash leads to level 1 in guide mode; one second into the
            // level, only the first hint panel is up.
            Load(Constants.SCENE_SPLASH_INDEX);
            Wait(2.1f);
            Wait(1f);
            GuideUI guide = Find<GuideUI>("GuideUI");
            Assert.True(guide.guide1Panel.gameObject.activeSelf);
            Assert.False(guide.guide2Panel.gameObject.activeSelf);
            // Four seconds into the level the stat panel is shown but the arrows take no input;
            // 2.4 s later they do, with the pad only partly opaque.
            Wait(3f);
            Assert.True(UI.statPanel.gameObject.activeSelf);
            Assert.False(CanTap("Forward"));
            Wait(2.4f);
            Assert.True(CanTap("Forward"));
            Assert.InRange(UI.ctlAdjust.GetComponent<CanvasGroup>().alpha, 0.3f, 0.9f);
            // Each hint is closed before the steps that bring the next one: one Forward after the
            // first, two after the second.
            Tap("CloseHint1");
            Step("Forward");
            Assert.True(guide.guide2Panel.gameObject.activeSelf);
            Tap("CloseHint2");
            Step("Forward");
            Step("Forward");
            Assert.True(guide.guide3Panel.gameObject.activeSelf);
            Tap("CloseHint3");
            Wait(0.1f);
            Assert.False(GlobalVariable.isGuideMode);
            // This passes once the GuideUI object is destroyed, because UnityEngine.Object's ==
            // treats a destroyed object as null.
            Assert.True(guide == null);
        }

        [Fact]
        public void BackKeyInALevelShowsTheTipOnTheGameUIAndQuitsOnASecondPress()
        {
            PlayLevel(0);
            // The first Escape in a level puts the exit tip on the game UI's tips panel; a second
            // press 0.1 s later requests quit.
            Engine.PressKey(KeyCode.Escape);
            Wait(0.1f);
            Assert.Equal(Constants.STR_EXIT_TIPS, UI.tipsPanel.tipsText.text);
            Engine.PressKey(KeyCode.Escape);
            Wait(0.1f);
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void AfterTheTourTheRigsFollowTheHeroAndTheControlsTurnWithTheCamera()
        {
            PlayLevel(3);
            Transform rig = Manager.GameAPP.Camera.transform;
            Transform hero = GameObject.FindGameObjectWithTag("Player").transform;
            // One step later the MoveCamera rig of level 3 closes the gap to the hero within 0.5
            // s, as it follows.
            Step("Forward");
            float gap = Vector3.Distance(rig.position, hero.position);
            Wait(0.5f);
            Assert.True(Vector3.Distance(rig.position, hero.position) < gap);
            // The arrow pad sits at the hero's screen point, within 20 pixels.
            Vector3 screen = Camera.main.WorldToScreenPoint(hero.position);
            Assert.True(Vector3.Distance(screen, UI.ctlAdjust.transform.position) < 20f);

            // Level 9 uses AnchorCamera: the rig stays on the map's anchor position and turns
            // toward the hero; a dot product above 0.996 between its forward axis and the
            // direction to the hero means at most about 5 degrees off.
            PlayLevel(9);
            rig = Manager.GameAPP.Camera.transform;
            hero = GameObject.FindGameObjectWithTag("Player").transform;
            Vector3 anchor = Manager.GameAPP.CurrentMapInfo.anchorPos;
            Wait(3f);
            Assert.True(rig.position == anchor);
            Assert.True(Vector3.Dot(rig.forward, (hero.position - anchor).normalized) > 0.996f);
            // The pad's z rotation matches the rig's yaw to 2 decimal places, so the arrows turn
            // with the camera.
            Assert.Equal(rig.eulerAngles.y, UI.ctlAdjust.transform.rotation.eulerAngles.z, 2);
        }
    }
}
