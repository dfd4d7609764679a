/*
 * Drives the menu scene through simulated taps and time, then checks what it reads from
 * PlayerPrefs, writes back, shows and logs. Menu seeds the saved progress keys and loads the menu.
 * Shown, Icons and the helpers inherited from Play read the scene's state. Every test starts from
 * the empty prefs file and log that Play gives it, so any state a test needs has to be written
 * before Menu loads the scene. Each Tap must be followed by a Wait long enough for the fades and
 * coroutines it starts, or the assertions see a half-finished transition.
 */
using FENTEDOR.Game.DDC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : Play
    {
        /// <summary>
        /// Writes all four progress keys before loading, so the menu reads them on its first frame.
        /// The 0.6 s wait gives the freshly loaded menu time to settle before a test acts.
        /// </summary>
        static void Menu(int light = 0, int unlock = 0, int current = 0)
        {
            PlayerPrefs.SetInt(Constants.FIRST_PLAY, 1);
            PlayerPrefs.SetInt(Constants.LIGHT_LEVEL_INDEX, light);
            PlayerPrefs.SetInt(Constants.UNLOCKED_LEVEL_INDEX, unlock);
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, current);
            Load(Constants.SCENE_MENU_INDEX);
            Wait(0.6f);
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so a panel that has been deactivated counts
        /// as not shown.
        /// </summary>
        static bool Shown(string name) { return GameObject.Find(name) != null; }

        /// <summary>The on icons of a MenuUI or PausePanel, checked against the off icons.</summary>
        static (bool sound, bool music) Icons(object panel)
        {
            // Each icon is read by field name through reflection, so one helper serves both MenuUI
            // and PausePanel. If a field name is missing, GetField returns null and GetValue
            // throws.
            bool On(string on, string off)
            {
                GameObject onIcon = (GameObject)panel.GetType().GetField(on).GetValue(panel);
                GameObject offIcon = (GameObject)panel.GetType().GetField(off).GetValue(panel);
                // Exactly one icon of each pair must be active. A state with both shown or both
                // hidden fails here instead of being read as on or off.
                Assert.NotEqual(onIcon.activeSelf, offIcon.activeSelf);
                return onIcon.activeSelf;
            }
            return (On("soundOn", "soundOff"), On("musicOn", "musicOff"));
        }

        [Fact]
        public void SwitchesFollowTheSavedStateAndTheNextSceneReadsItBack()
        {
            // With no saved switch state in the fresh prefs, both switches start on.
            Menu();
            MenuUI menu = GameObject.FindGameObjectWithTag("MenuUI").GetComponent<MenuUI>();
            Assert.Equal((true, true), Icons(menu));
            // Settings opens first, and the 0.4 s wait lets the panel finish fading in so the
            // switches can be tapped.
            Tap("Settings");
            Wait(0.4f);
            Tap("SwitchMusic");
            Tap("SwitchSound");
            Assert.Equal(0, PlayerPrefs.GetInt(Constants.MUSIC_STATE));
            Assert.Equal(0, PlayerPrefs.GetInt(Constants.SOUND_STATE));
            Assert.Equal((false, false), Icons(menu));

            // Clearing the log here means the sound checks below only see what the level scene
            // logs.
            ClearLog();
            PlayLevel(0);
            Assert.DoesNotContain("[sound]", Log);
            Assert.DoesNotContain("[error]", Log);
            // No music source is made while music is saved as off.
            Assert.True(AudioManager.musicAS == null);
            PausePanel pause = GameObject.FindGameObjectWithTag("GameUI").GetComponent<GameUI>().pausePanel.GetComponent<PausePanel>();
            Assert.Equal((false, false), Icons(pause));
            // Turning music back on from the pause panel saves 1. Only the music icon flips,
            // because sound stays at 0.
            Tap("Pause");
            Wait(0.4f);
            Tap("SwitchMusic");
            Assert.Equal(1, PlayerPrefs.GetInt(Constants.MUSIC_STATE));
            Assert.Equal((false, true), Icons(pause));
            Tap("Resume");
            Assert.Contains("[sound] bgmusic (loop)", Log);
            // The click sound stays silent because sound is still saved as off, even though the
            // music now loops.
            Assert.DoesNotContain("[sound] button", Log);
        }

        [Fact]
        public void SettingsAndAboutPanelsFadeInAndHideAfterTheFadeOut()
        {
            Menu();
            // Each tuple is the button that opens the panel, the button that closes it, and the
            // panel's object name.
            foreach (var (open, close, panel) in new[] { ("Settings", "CloseSetting", "SettingsPanel"), ("About", "CloseAbout", "AboutPanel") })
            {
                Tap(open);
                // The CanvasGroup is found right after the tap, while the panel is active, because
                // Find would miss it once it is hidden again.
                CanvasGroup group = Find<CanvasGroup>(panel);
                Wait(0.1f);
                // At 0.1 s into the fade, alpha is strictly between the ends. By 0.4 s it has
                // reached exactly 1.
                Assert.InRange(group.alpha, 0.1f, 0.9f);
                Wait(0.3f);
                Assert.Equal(1f, group.alpha);
                Tap(close);
                // After close, the panel is still active at 0.2 s. By 0.4 s it is deactivated with
                // alpha back at 0, so the next open fades from zero.
                Wait(0.2f);
                Assert.True(group.gameObject.activeSelf);
                Wait(0.2f);
                Assert.False(group.gameObject.activeSelf);
                Assert.Equal(0f, group.alpha);
            }
        }

        [Fact]
        public void RatingPromptEncourageSavesTheKeyAndOpensTheReviewPage()
        {
            // A light level of 3 is one of the values that brings up the rating prompt.
            Menu(light: 3);
            Assert.True(Shown("EvaluatePanel"));
            Tap("Refuse");
            Wait(0.3f);
            Assert.False(Shown("EvaluatePanel"));
            // Refuse hides the prompt without saving EVALUATE_TIPS and opens no page. That is why
            // the second Menu(light: 3) below still shows the prompt.
            Assert.False(PlayerPrefs.HasKey(Constants.EVALUATE_TIPS));
            Assert.DoesNotContain("[url]", Log);

            Menu(light: 3);
            // Encourage both saves the answered key and opens the store comment page.
            Tap("Encourage");
            Wait(0.3f);
            Assert.False(Shown("EvaluatePanel"));
            Assert.True(PlayerPrefs.HasKey(Constants.EVALUATE_TIPS));
            Assert.Contains("[url] " + Constants.GAME_STORE_COMMENT_URL, Log);

            ClearLog();
            // The Evaluate button opens the same page on its own, separate from the prompt.
            Tap("Evaluate");
            Assert.Contains("[url] " + Constants.GAME_STORE_COMMENT_URL, Log);
        }

        [Theory]
        [InlineData(3, false, true)]
        [InlineData(6, false, true)]
        [InlineData(9, false, true)]
        [InlineData(4, false, false)]
        [InlineData(0, false, false)]
        [InlineData(6, true, false)]
        public void RatingPromptShowsOnlyAtLightThreeSixOrNineWhileUnanswered(int light, bool answered, bool shown)
        {
            // Saving EVALUATE_TIPS before loading marks the prompt as answered. Unlock is set
            // equal to light so the saved progress stays consistent. For example, row (6, true,
            // false) expects no prompt even at a trigger level.
            if (answered) PlayerPrefs.SetInt(Constants.EVALUATE_TIPS, 1);
            Menu(light: light, unlock: light);
            Assert.Equal(shown, Shown("EvaluatePanel"));
        }

        [Fact]
        public void LevelBrowserShowsTheSavedStatesAndSavesEachMove()
        {
            // Light 1 and unlock 2 give Light for levels 0 and 1, UnLock for level 2 and Lock from
            // level 3 up, through the last image at index 11. The current level 0 leaves Previous
            // untappable.
            Menu(light: 1, unlock: 2, current: 0);
            LevelPreview preview = Find<LevelPreview>("LevelPreview");
            Assert.Equal(new[] { LevelImageState.Light, LevelImageState.Light, LevelImageState.UnLock, LevelImageState.Lock },
                System.Array.ConvertAll(preview.levelImgs[..4], i => i.state));
            Assert.Equal(LevelImageState.Lock, preview.levelImgs[11].state);
            Assert.False(CanTap("Previous"));
            Assert.True(preview.startGameButton.interactable);

            // Each Next saves the new index as CURRENT_LEVEL_INDEX and shows only the matching
            // image. The 0.6 s wait covers the slide.
            for (int i = 1; i <= 3; i++)
            {
                Tap("Next");
                Wait(0.6f);
                Assert.Equal(i, PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX));
                Assert.True(preview.levelImgs[i].gameObject.activeSelf);
                Assert.False(preview.levelImgs[i - 1].gameObject.activeSelf);
            }
            // Index 3 is above unlock 2, so Start is disabled there. Going back to 2 enables it
            // again.
            Assert.False(preview.startGameButton.interactable);
            Tap("Previous");
            Wait(0.6f);
            Assert.Equal(2, PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX));
            Assert.True(preview.startGameButton.interactable);

            // Stepping on to index 11, the last level, disables Next and leaves Previous enabled.
            while (preview.index < 11)
            {
                Tap("Next");
                Wait(0.6f);
            }
            Assert.False(preview.nextButton.interactable);
            Assert.True(preview.previewButton.interactable);
        }

        [Fact]
        public void NewLevelRevealTurnsTheClearedLevelToColourAndUnlocksTheNext()
        {
            // The new-level flag has to be set before loading so the menu plays the reveal. During
            // the reveal the mask panel is up and the browser starts at the saved current level 2.
            GlobalVariable.isNewLevelUnlock = true;
            Menu(light: 2, unlock: 3, current: 2);
            LevelPreview preview = Find<LevelPreview>("LevelPreview");
            Assert.True(Shown("MaskPanel"));
            Assert.Equal(2, preview.index);
            // After 1.2 s, level 2 is lit and the browser has moved to level 3 and saved it. Level
            // 3's lock icon is still visible.
            Wait(1.2f);
            Assert.Equal(LevelImageState.Light, preview.levelImgs[2].state);
            Assert.Equal(3, preview.index);
            Assert.Equal(3, PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX));
            Assert.True(preview.levelImgs[3].imageLock.activeSelf);
            // By 4.5 s in total, the lock is gone, the mask is down and Start can be tapped.
            Wait(3.3f);
            Assert.False(preview.levelImgs[3].imageLock.activeSelf);
            Assert.False(Shown("MaskPanel"));
            Assert.True(preview.startGameButton.interactable);
        }

        [Fact]
        public void StartGoesThroughLoadingWithGrowingDotsToTheLevelScene()
        {
            // With unlock 4 and current 4, Start is enabled and leads through the loading scene to
            // build index SCENE_LEVEL_1 + 4.
            Menu(unlock: 4, current: 4);
            Tap("Start");
            Wait(0.1f);
            Assert.Equal(Constants.SCENE_LOADING_INDEX, Scene);
            Text dots = Find<Text>("LoadingText");
            // The dots grow over time: one at 0.1 s, two at 1.1 s, three at 1.6 s. The level scene
            // is active by 2.35 s.
            Assert.Equal(".", dots.text);
            Wait(1f);
            Assert.Equal("..", dots.text);
            Wait(0.5f);
            Assert.Equal("...", dots.text);
            Wait(0.75f);
            Assert.Equal(Constants.SCENE_LEVEL_1 + 4, Scene);
        }

        [Fact]
        public void BackKeyShowsTheTipAndASecondPressWithinTwoSecondsQuits()
        {
            Menu();
            // The first Escape shows the exit tip. After 2.1 s the two-second window has passed,
            // so the next press only counts as a first press again. The press 0.1 s after it falls
            // inside the window and requests quit.
            Engine.PressKey(KeyCode.Escape);
            Wait(0.1f);
            Assert.Equal(Constants.STR_EXIT_TIPS, Find<Text>("TipsText").text);
            Wait(2.1f);
            Engine.PressKey(KeyCode.Escape);
            Wait(0.1f);
            Assert.False(Engine.QuitRequested);
            Engine.PressKey(KeyCode.Escape);
            Wait(0.1f);
            Assert.True(Engine.QuitRequested);
        }
    }
}
