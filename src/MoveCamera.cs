/*
 * Camera for Normal maps. AutoCam may move but not turn. Init starts a fixed opening tour made of
 * chained tweens: after a 3-second wait, a 4-second pan and zoom to the end pose, then a 1-second
 * wait and a 2-second move to the target at the gameplay size. A mask transition then switches to
 * Trace while the screen is dark, and StartGame runs once it clears.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Cameras;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 开场平移后跟随的相机
    /// </summary>
    public class MoveCamera : BaseCamera
    {
        private AutoCam autoCam;
        private MapInfo mapInfo;

        public override void Init(MapInfo mapInfo)
        {
            base.Init(mapInfo);

            this.mapInfo = mapInfo;
            autoCam = GetComponent<AutoCam>();
            autoCam.canMove = true;
            autoCam.canTurn = false;
            StartTour(mapInfo);
        }

        public override void SetState(CameraState camState)
        {
            base.SetState(camState);

            if(camState == CameraState.Tour)
            {
                // Tour turns off AutoCam following so the tweens control the transform; Trace
                // hands control back.
                autoCam.SetFollowState(false);
            }else if(camState == CameraState.Trace)
            {
                autoCam.SetFollowState(true);
            }
        }

        #region 剧情状态摄像机处理逻辑
        /// <summary>
        /// 开场摄像机平移
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        private void StartTour(MapInfo mapInfo)
        {
            // Both zoom tweens share this local, so the second one starts from the value the first
            // left behind, which is moveTourEndCamSize.
            float camSize = mapInfo.moveTourStartCamSize;
            SetState(CameraState.Tour);
            transform.position = mapInfo.moveTourStartPos;
            transform.rotation = Quaternion.Euler(mapInfo.moveTourStartEuler);
            SetOrthographicSize(mapInfo.moveTourStartCamSize);
            DOTween.To(() => camSize, x => camSize = x, mapInfo.moveTourEndCamSize, 4f).SetDelay(3f).OnUpdate(() =>
            {
                SetOrthographicSize(camSize);
            });
            // The next leg hangs off the position tween's completion; the size tween has the same
            // delay and length, so both finish together.
            transform.DOMove(mapInfo.moveTourEndPos, 4f).SetDelay(3f).OnComplete(() =>
            {
                DOTween.To(() => camSize, x => camSize = x, mapInfo.camSize, 2f).SetDelay(1f).OnUpdate(() =>
                {
                    SetOrthographicSize(camSize);
                });
                transform.DOMove(mapInfo.moveTourTargetPos, 2f).SetDelay(1f).OnComplete(() =>
                {
                    // The first callback runs while the mask is dark and the second after it
                    // fades, so the switch to following is hidden and the clock starts only on a
                    // clear view.
                    GameManager.instance.GameAPP.MaskUI.Transition(() => {
                        SetState(CameraState.Trace);
                        SetOrthographicSize(mapInfo.camSize);
                    }, () => {
                        GameManager.instance.StartGame();
                    });
                });
            });
        }
        #endregion
    }
}
