/*
 * Checks the outside services reached from the menu and level UI through their log lines: the Game
 * Center leaderboard on iPhone, the share sheet and the banner ad. Menu only marks first play as
 * done before loading. The platform stays Android as set by Play unless a test changes it before
 * loading.
 */
using System.Linq;
using FENTEDOR.Game.DDC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests : Play
    {
        static void Menu()
        {
            PlayerPrefs.SetInt(Constants.FIRST_PLAY, 1);
            Load(Constants.SCENE_MENU_INDEX);
            Wait(0.1f);
        }

        [Fact]
        public void OnIPhoneTheBestTimeIsReportedAndTheLeaderboardShown()
        {
            // The platform is set before loading because the menu logs authentication as it loads.
            Application.platform = RuntimePlatform.IPhonePlayer;
            Menu();
            Assert.Contains("[game center] local player authenticated", Log);
            Tap("Leaderboard");
            Assert.Contains("[game center] leaderboard shown", Log);

            PlayLevel(1);
            // Five Forward steps clear level 1, and the win reports the saved best time to
            // leaderboard.level2. The leaderboard then lists that score.
            foreach (int i in Enumerable.Range(0, 5)) Step("Forward");
            Wait(2.5f);
            int best = PlayerPrefs.GetInt(Constants.FAST_TIME + 1);
            Assert.Contains("[game center] score " + best + " reported to leaderboard.level2", Log);
            ClearLog();
            Tap("Leaderboard");
            Assert.Contains("[game center]   leaderboard.level2: " + best, Log);

            // The pause panel's Leaderboard button shows the board as well.
            Tap("Pause");
            Wait(0.5f);
            ClearLog();
            Tap("Leaderboard");
            Assert.Contains("[game center] leaderboard shown", Log);
        }

        [Fact]
        public void ElsewhereTheLeaderboardButtonOnlyClicks()
        {
            Menu();
            // Off iPhone, the tap only plays the click sound and logs nothing from Game Center.
            Tap("Leaderboard");
            Assert.DoesNotContain("[game center]", Log);
            Assert.Contains("[sound] button", Log);
        }

        [Fact]
        public void ShareHandsTheStoreLinkAndImageToTheShareSheet()
        {
            // The same link and image are shared from the menu, the pause panel and, after five
            // steps and 3 s, the screen shown at the end of the level.
            string shared = "[share] link " + Constants.GAME_STORE_INFO_URL + ", image " + Constants.SHARE_IMG_URL;
            Menu();
            Tap("Share");
            Assert.Contains(shared, Log);

            PlayLevel(0);
            Tap("Pause");
            Wait(0.5f);
            ClearLog();
            Tap("Share");
            Assert.Contains(shared, Log);

            Tap("Resume");
            Wait(0.5f);
            foreach (int i in Enumerable.Range(0, 5)) Step("Forward");
            Wait(3f);
            ClearLog();
            Tap("Share");
            Assert.Contains(shared, Log);
        }

        [Fact]
        public void TheBannerIsRequestedAtTheTopShownAndDestroyedWithTheScene()
        {
            Menu();
            // The menu requests and shows the top banner on load and destroys it when Start leaves
            // the scene.
            Assert.Contains("[ad] banner requested at the top", Log);
            Assert.Contains("[ad] banner shown", Log);
            Assert.DoesNotContain("[ad] banner destroyed", Log);
            Tap("Start");
            Wait(0.1f);
            Assert.Contains("[ad] banner destroyed", Log);
        }
    }
}
