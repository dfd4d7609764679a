/*
 * Wraps Unity's Social API for Game Center. Start registers the static instance and authenticates
 * the local user. UpLoadScore maps a level index to a leaderboard ID and reports a time, and
 * ShowGameLeaderboard opens the built-in leaderboard UI. Each Social call runs only on
 * RuntimePlatform.IPhonePlayer, and reporting and showing also need an authenticated user, so on
 * other platforms these methods do nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 排行榜 
    /// 依赖Game Center
    /// 1，要保证当前设备可以连接GameCenter
    /// 2，要在iTunseConnnect中设置GameCenter和游戏的Bundler相关联以及所有的排行榜项目，并且指定Bundler可以支持GameCenter服务
    /// </summary>
    public class Leaderboard : MonoBehaviour
	{
        public static Leaderboard instance;

        /// <summary>
        /// There is one leaderboard ID per level, indexed by level index.
        /// </summary>
        public string[]  leaderboardIds;

		private void Start()
        {
            instance = this;
			LeaderboardInit();
		}

        private void LeaderboardInit()
        {
            AuthenticateLocalPlayer();
        }

        public void UpLoadScore(int levelIndex, int fastTime)
        {
            // The array is indexed before any platform check, so the level index must be within
            // leaderboardIds even off iPhone. fastTime is widened to long for ReportScore.
            ReportScore(fastTime, leaderboardIds[levelIndex]);
        }

        /// <summary>
        /// 显示游戏中心的成绩排行榜
        /// </summary>
        public void ShowGameLeaderboard()
        {
            ShowLeaderboard();
        }

        #region Score Leaderboard
        /// <summary>
        /// 登陆当前设备登陆的用户
        /// </summary>
        private void AuthenticateLocalPlayer()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Authentication finishes in a callback. Until it succeeds,
                // localUser.authenticated stays false, and reports or leaderboard requests are
                // skipped.
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Authenticate Success.");
                    }
                });
            }
        }

        /// <summary>
        /// 上报当前用户的成绩
        /// </summary>
        /// <param name="score">Score.</param>
        /// <param name="leaderboardID">Leaderboard I.</param>
        private void ReportScore(long score, string leaderboardID)
        {
            if ((Application.platform == RuntimePlatform.IPhonePlayer) && Social.localUser.authenticated)
            {
                // Success is logged only when the report went through.
                Social.ReportScore(score, leaderboardID, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Report Score Success.");
                    }
                });
            }
        }

        /// <summary>
        /// 展示排行榜
        /// </summary>
        private void ShowLeaderboard()
        {
            if ((Application.platform == RuntimePlatform.IPhonePlayer) && Social.localUser.authenticated)
            {
                // This opens the system leaderboard UI rather than a single board.
                Social.ShowLeaderboardUI();
            }
        }
        #endregion
	}
}
