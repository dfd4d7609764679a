/*
 * Camera for Hard maps. It plays an opening tour and then follows the player. Init points AutoCam
 * at the map centre and picks the tour from mapInfo.tourType. Move pans and zooms to the end pose
 * and then to the target, and Rot makes the same first pan and then orbits rotTourCenter in
 * LateUpdate for rotTourTime seconds. Any other tourType starts no tour. Both tours finish in
 * TourOverHandler, which switches to Trace at the gameplay size while the mask is dark and calls
 * StartGame once it clears.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Cameras;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 摄像机即平移又围绕物体旋转的相机
    /// </summary>
    public class MoveAndRotCamera : BaseCamera
    {
        private AutoCam autoCam;

        private MapInfo mapInfo;
        //围绕的中心点
        private Vector3 lookAtPoint;
        //x,y角度
        private float xRotate;
        private float yRotate;
        //和中心的距离
        private float distance = 20f;
        //旋转速度
        private float rotateSpeed = 1.4f;
        //是否在旋转中
        private bool isRotating;
        //计时器 旋转剧情状态的计时
        private float timer;
        //旋转剧情状态的时间
        private float rotateTime = 50f;

		public override void Init(MapInfo mapInfo)
		{
            base.Init(mapInfo);

            this.mapInfo = mapInfo;
            autoCam = GetComponent<AutoCam>();
            lookAtPoint = mapInfo.centerPos;
            autoCam.SetWorldCenter(mapInfo.centerPos);
            StartTour(mapInfo);
            // The speed is set after StartTour but is still in place before any orbit frame, since
            // rotating only begins after a 6-second tween.
            rotateSpeed = 1.5f;
        }

        public override void SetState(CameraState camState)
        {
            base.SetState(camState);

            if (camState == CameraState.Tour)
            {
                // Tour turns off AutoCam following so the tweens and the orbit control the
                // transform alone; Trace hands control back.
                autoCam.SetFollowState(false);
            }else if (camState == CameraState.Trace)
            {
                autoCam.SetFollowState(true);
            }
        }

        /// <summary>
        /// 开场移动动画
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        private void StartTour(MapInfo mapInfo)
        {
            if (mapInfo.tourType == TourType.Rot)
            {
                SetState(CameraState.Tour);
                // State and tour type are both set before the handler starts, and LateUpdate
                // checks both before orbiting.
                tourCamType = TourType.Rot;
                TourRotHandler(mapInfo);
            }
            else if (mapInfo.tourType == TourType.Move)
            {
                tourCamType = TourType.Move;
                SetState(CameraState.Tour);
                TourMoveHandler(mapInfo, MoveEndHandler);
            }
        }

        /// <summary>
        /// 处理旋转剧情，旋转开始前的摄像机平移动画
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        private void TourRotHandler(MapInfo mapInfo)
        {
            // The orbit values are set only when the opening move completes, and LateUpdate does
            // nothing until isRotating is set true here.
            TourMoveHandler(mapInfo, m =>
                            {
                                transform.rotation = Quaternion.Euler(mapInfo.rotTourStartEuler);
                                // In Euler angles, y is yaw and x is pitch, so rotTourStartEuler.y
                                // feeds xRotate and .x feeds yRotate.
                                xRotate = mapInfo.rotTourStartEuler.y;
                                yRotate = mapInfo.rotTourStartEuler.x;
                                distance = mapInfo.distance;
                                lookAtPoint = mapInfo.rotTourCenter;
                                rotateTime = mapInfo.rotTourTime;

                                SetOrthographicSize(mapInfo.rotTourCamSize);
                                isRotating = true;
                            });
        }

        /// <summary>
        /// 剧情开场摄像机平移动画
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        private void TourMoveHandler(MapInfo mapInfo, Action<MapInfo> moveEndCallback)
        {
            float camSize = mapInfo.moveTourStartCamSize;
            transform.position = mapInfo.moveTourStartPos;
            transform.rotation = Quaternion.Euler(mapInfo.moveTourStartEuler);
            SetOrthographicSize(mapInfo.moveTourStartCamSize);
            // The local camSize is tweened from the start size to the end size over 3 seconds
            // after a 3-second delay, and OnUpdate applies each step. The position tween uses the
            // same delay and length, so pan and zoom end together 6 seconds in.
            DOTween.To(() => camSize, x => camSize = x, mapInfo.moveTourEndCamSize, 3f).SetDelay(3f).OnUpdate(() =>
            {
                SetOrthographicSize(camSize);
            });
            // moveEndCallback runs when the pan completes: MoveEndHandler for a Move tour, or the
            // orbit setup for a Rot tour.
            transform.DOMove(mapInfo.moveTourEndPos, 3f).SetDelay(3f).OnComplete(() =>
            {
                moveEndCallback(mapInfo);
            });
        }

        /// <summary>
        /// 从别的摄像机状态转换回正常待机状态的需要处理的事件
        /// </summary>
        /// <param name="mapInfo">Map info.</param>
        private void MoveEndHandler(MapInfo mapInfo)
        {
            float camSize = mapInfo.moveTourEndCamSize;
            // The second leg waits 1.5 seconds and then spends 1.5 seconds moving to
            // moveTourTargetPos and easing to the gameplay size.
            DOTween.To(() => camSize, x => camSize = x, mapInfo.camSize, 1.5f).SetDelay(1.5f).OnUpdate(() =>
            {
                SetOrthographicSize(camSize);
            });
            transform.DOMove(mapInfo.moveTourTargetPos, 1.5f).SetDelay(1.5f).OnComplete(() =>
            {
                TourOverHandler();
            });
        }

        private void LateUpdate()
        {
            //剧情状态下摄像机在旋转剧情中
            if (state == CameraState.Tour && tourCamType == TourType.Rot)
            {
                if (isRotating)
                {
                    timer += Time.deltaTime;
                    // timer counts only while rotating. Once it exceeds rotateTime, the tour ends,
                    // and clearing isRotating stops any further ticks.
                    if (timer > rotateTime)
                    {
                        TourOverHandler();
                    }
                    else
                    {
                        xRotate -= rotateSpeed;
                        // The camera sits distance units behind lookAtPoint along its own forward
                        // axis, so it always faces the centre. At pitch 0, yaw 0 and distance 20
                        // around the origin, it is at (0, 0, -20) looking along +z.
                        Quaternion lookatRotation = Quaternion.Euler(yRotate, xRotate, 0);
                        Vector3 distanceDirection = lookatRotation * new Vector3(0, 0, -distance);
                        Vector3 distancePosition = distanceDirection + lookAtPoint;
                        transform.rotation = lookatRotation;
                        transform.position = distancePosition;
                    }
                }
            }
        }

        /// <summary>
        /// 剧情结束
        /// 1，黑幕拉起，并且达到黑暗后，开始启用正常逻辑更新
        /// 2，黑幕褪去后，开始游戏计时器运行
        /// </summary>
        private void TourOverHandler()
        {
            // Clearing this first stops LateUpdate from calling TourOverHandler again on later
            // frames. Those frames still run in Tour state until the transition's first callback
            // switches to Trace.
            isRotating = false;
            GameManager.instance.GameAPP.MaskUI.Transition(() => {
                SetState(CameraState.Trace);
                SetOrthographicSize(mapInfo.camSize);
            }, () => {
                GameManager.instance.StartGame();
            });
        }
    }
}
