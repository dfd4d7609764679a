/*
 * Runs a scripted intro tour of the map and then hands the camera over to anchored tracking. Init
 * applies the shared BaseCamera setup, places the AnchorCam at the map's anchor and starts the
 * tour. After a 3 s wait the camera moves and zooms for 4 s to the tour end. After a further 2 s
 * wait it moves and zooms for 2 s to the target position and the map's size. A mask transition
 * then switches to Trace state and starts the game.
 */
using UnityEngine;
using DG.Tweening;

namespace FENTEDOR.Game.DDC
{
    public class AnchorCamera : BaseCamera
    {
        private AnchorCam anchorCam;
        private MapInfo mapInfo;

        public override void Init(MapInfo mapInfo)
        {
            base.Init(mapInfo);
            anchorCam = GetComponent<AnchorCam>();
            // Marks the rig as anchored now, but following stays off until Trace state turns it
            // on.
            anchorCam.SetAnchorPos(mapInfo.anchorPos);

            StartTour(mapInfo);
        }

        public override void SetState(CameraState camState)
        {
            base.SetState(camState);

            // Tour state leaves the follow flag unchanged.
            if (camState == CameraState.Idle)
            {
                anchorCam.SetFollowState(false);
            }
            else if (camState == CameraState.Trace)
            {
                anchorCam.SetFollowState(true);
            }
        }

        void StartTour(MapInfo mapInfo)
        {
            float camSize = mapInfo.moveTourStartCamSize;

            SetState(CameraState.Tour);

            transform.position = mapInfo.moveTourStartPos;
            transform.rotation = Quaternion.Euler(mapInfo.moveTourStartEuler);
            SetOrthographicSize(mapInfo.moveTourStartCamSize);

            // The tween drives the local camSize, and OnUpdate pushes each value to the camera.
            DOTween.To(() => {
                       return camSize;
            }, x => {
                        camSize = x;
            }, mapInfo.moveTourEndCamSize, 4.0f).SetDelay(3.0f).OnUpdate(() =>
            {
                SetOrthographicSize(camSize);
            });

            // This move uses the same delay and duration as the zoom, so both finish together. Its
            // OnComplete chains the second stage.
            transform.DOMove(mapInfo.moveTourEndPos, 4.0f, false).SetDelay(3.0f).OnComplete(() =>
           {
               DOTween.To(() => {
                   return camSize;
               }, x => {
                   camSize = x;
               }, mapInfo.camSize, 2.0f).SetDelay(2.0f).OnUpdate(() =>
               {
                   SetOrthographicSize(camSize);
               });

               transform.DOMove(mapInfo.moveTourTargetPos, 2.0f, false).SetDelay(2.0f).OnComplete(() =>
              {
                  GameManager.instance.GameAPP.MaskUI.Transition(() =>
                  {//change camera follow state
                          SetState(CameraState.Trace);
                          // The tour moved this same transform, so the anchor placement is
                          // repeated to snap the rig back before tracking begins.
                          anchorCam.SetAnchorPos(mapInfo.anchorPos);
                          SetOrthographicSize(mapInfo.camSize);

                  }, () =>
                  {//start game                 
                          GameManager.instance.StartGame();
                  });
              });
           });

        }
    }
}
