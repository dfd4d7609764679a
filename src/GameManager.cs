/*
 * Controls a single level. Start registers the static instance, builds the level through GameApp
 * in a fixed order, and lets other code reach it via GameManager.instance. Every frame, Update
 * turns the control UI to match the camera's yaw. While timing is on, it adds one to elapsedTime
 * for each accumulated second and shows the value on the status panel. The remaining public
 * methods are entry points used by cameras and UI: pause, resume, the win and lose panels, and
 * reading or writing a level's best time in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 游戏控制器
    /// </summary>
    public class GameManager : MonoBehaviour
    {
		/// <summary>
		/// This is set in Start, so code that reads it must run after this object's Start.
		/// </summary>
		public static GameManager instance;

        [Header("Test")]
        public bool isTestMode;//是否是测试游戏流程
        /// <summary>
        /// Used only when isTestMode is true; otherwise the level comes from the
        /// CURRENT_LEVEL_INDEX PlayerPref.
        /// </summary>
        public int mapIndex;//测试第几关

        private GameApp gameApp;
        public GameApp GameAPP{
            get{
                return gameApp;
            }
        }

		/// <summary>
		/// Counts whole seconds only; the partial second lives in timer.
		/// </summary>
		private int elapsedTime;  
		public int ElapsedTime{
            get{
                return elapsedTime;
            }
			set{
				elapsedTime = value;
			}
        }

        //游戏计时
        private bool isTiming;

        //游戏已进行计时
        private float timer;

		private int reviveTime;
		public int ReviveTime{
			get{
				return reviveTime;
			}
			set{
				reviveTime = value;
			}
		}

		private void Start()
        {
			instance = this;
            // This local hides the inspector field of the same name, so the field is read through
            // this.mapIndex.
            int mapIndex = 0;
            if (isTestMode)
            {
                mapIndex = this.mapIndex;
            }
            else
            {
                mapIndex = PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX);
            }

            gameApp = new GameApp();
            gameApp.Init();
            // The map must exist before the player, camera and UI read CurrentMapInfo. Camera Init
            // starts the opening sequence that later calls StartGame.
            gameApp.CreateSceneMap(mapIndex);
            gameApp.CreatePlayer(gameApp.CurrentMapInfo);
            gameApp.CreateCamera(gameApp.CurrentMapInfo);
            gameApp.CreateGameUI(gameApp.CurrentMapInfo);
            gameApp.CreateMaskUI();
        }

        private void Update()
        {
            // The control UI rotation is updated every frame, even while the clock is paused.
            UpdateGameController();
            
            if (isTiming)
            {
                timer += Time.deltaTime;
                // The remainder beyond one second is dropped when timer goes back to 0. For
                // example, timer at 0.98 plus a 0.05 frame gives 1.03: elapsedTime goes up by 1
                // and 0.03 is lost.
                if (timer >= 1f)
                {
                    elapsedTime++;
                    timer = 0f;
                    gameApp.GameUI.statusPanel.SetTimer(elapsedTime);
                }
            }
        }

        /// <summary>
        /// 控制UI的旋转
        /// </summary>
        private void UpdateGameController()
        {
            Vector3 eulerAngles = gameApp.Camera.GetEulerAngles();
            Quaternion q = Quaternion.identity;
            // The camera's yaw becomes a roll about the screen's z axis for the control UI, so a
            // camera yaw of 90 degrees turns the arrows 90 degrees.
            q.eulerAngles = new Vector3(0, 0, eulerAngles.y);

            gameApp.GameUI.SetControlUIRotation(q);
        }

        /// <summary>
        /// 暂停游戏
        /// </summary>
        public void PauseGame()
        {
            PauseTime();
            ShowPausePanel();
            AudioManager.PauseMusic();
        }

        /// <summary>
        /// 恢复游戏
        /// </summary>
        public void ResumeGame()
        {
            ResumeTime();
            HidePausePanel();
        }

        /// <summary>
        /// 显示游戏内暂停界面
        /// </summary>
        public void ShowPausePanel()
        {
            gameApp.GameUI.FadeInPausePanel();
        }

        /// <summary>
        /// 隐藏游戏暂停界面
        /// </summary>
        public void HidePausePanel()
        {
            gameApp.GameUI.FadeOutPausePanel();
        }

        /// <summary>
        /// 显示操作界面
        /// </summary>
        public void ShowControlUI()
        {
            gameApp.GameUI.ctlAdjust.FadeIn();
        }

        /// <summary>
        /// 隐藏操作界面
        /// </summary>
        public void HideControlUI()
        {
            gameApp.GameUI.ctlAdjust.FadeOut();
        }

        /// <summary>
        /// 显示胜利界面
        /// </summary>
        public void ShowWinPanel()
        {
            //音效
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_WIN));

            //界面显示
            gameApp.GameUI.FadeInWinPanel();
            // ShowResult on WinPanel runs after the fade-in has been started.
            gameApp.GameUI.winPanel.GetComponent<WinPanel>().ShowResult();
        }

        /// <summary>
        /// 隐藏胜利界面
        /// </summary>
        public void HideWinPanel()
        {
            gameApp.GameUI.FadeOutWinPanel();
        }

        /// <summary>
        /// 显示失败界面
        /// </summary>
        public void ShowLosePanel()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_LOSE));
            gameApp.GameUI.FadeInLosePanel();
            AudioManager.PauseMusic();
        }

        /// <summary>
        /// 隐藏失败界面
        /// </summary>
        public void HideLosePanel()
        {
            gameApp.GameUI.FadeOutLosePanel();
        }

        public void StartTime()
        {
            // StartTime resets both the partial second and the whole-second count to zero.
            timer = 0;
            elapsedTime = 0;
            isTiming = true;
        }

        public void PauseTime()
        {
            isTiming = false;
            // Pausing keeps elapsedTime but throws away the partial second, so after a resume the
            // next tick comes a full second later.
            timer = 0;
        }

        public void ResumeTime()
        {
            isTiming = true;
            timer = 0;
        }

        public void EndTime()
        {
            // Only the flag changes, so elapsedTime keeps the final count for the caller to read.
            isTiming = false;
        }

        /// <summary>
        /// Both camera tours and FixedCamera call this when their opening ends.
        /// </summary>
        public void StartGame(){
            GameAPP.GameUI.ctlAdjust.FadeIn();
            GameAPP.GameUI.ShowStatusPanel();
            StartTime();
        }

        /// <summary>
        /// 获取指定关的最快时间
        /// </summary>
        /// <returns>The fast time.</returns>
        public int GetFastTime(int levelIndex)
        {
            string timeKey = Constants.FAST_TIME + levelIndex.ToString();
            // A return of 0 means no time has been saved for that level.
            return PlayerPrefs.GetInt(timeKey, 0);
        }

        /// <summary>
        /// 设置最快通关时间
        /// </summary>
        /// <param name="levelIndex">Level index.</param>
        /// <param name="fasttime">Fasttime.</param>
        public void SetFastTime(int levelIndex, int fasttime)
        {
            string timeKey = Constants.FAST_TIME + levelIndex.ToString();
            // The saved value is overwritten without comparison; deciding whether fasttime beats
            // the old best is left to the caller.
            PlayerPrefs.SetInt(timeKey, fasttime);

            gameApp.GameUI.statusPanel.SetFastTime(fasttime);
        }
    }
}
