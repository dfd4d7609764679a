/*
 * Camera for Easy maps. It turns off AutoCam's moving and turning so the view stays where the
 * prefab put it. After a 3-second pause it starts the game clock. Outside guide mode it then
 * starts the game. In guide mode it only shows the status panel.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Cameras;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 固定相机
    /// </summary>
	public class FixedCamera : BaseCamera
    {
        private AutoCam autoCam;

        public override void Init(MapInfo mapInfo)
        {
            base.Init(mapInfo);

            autoCam = GetComponent<AutoCam>();
            autoCam.canMove = false;
            autoCam.canTurn = false;

            //延时开始游戏
            StartCoroutine(DelayAction(3.0f, () => {
                GameManager.instance.StartTime();

                // Outside guide mode, StartGame fades in the controls, shows the status panel and
                // resets the clock itself.
                if (!GlobalVariable.isGuideMode)
                {
                    GameManager.instance.StartGame();
                }else{
                    GameManager.instance.GameAPP.GameUI.ShowStatusPanel();
                    GameManager.instance.StartTime();
                }
            }));
        }

        /// <summary>
        /// 延时执行普通的Action
        /// </summary>
        /// <param name="delayTime">Delay time.</param>
        private IEnumerator DelayAction(float delayTime, System.Action callback)
        {
            // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the callback back.
            yield return new WaitForSeconds(delayTime);
            callback();
        }
    }
}
