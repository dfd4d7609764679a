/*
 * Defines the camera states and an abstract base for map cameras. Init finds the child Camera and
 * its parent pivot, then applies the map's pivot position, pivot rotation, root rotation and
 * orthographic size. Subclasses extend Init and SetState. The setters depend on the fields Init
 * fills, so Init must run before any of them.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public enum TourType
    {
        Move,
        Rot
    }

    public enum CameraState
    {
        Idle,
        Tour,
        Trace
    }

    public abstract class BaseCamera : MonoBehaviour
    {
        protected Camera mainCam;
        protected Transform pivotTrans;

        protected CameraState state;

        protected TourType tourCamType;

        protected virtual void Start()
        {
        }

        public virtual void Init(MapInfo mapInfo)
        {
            mainCam = GetComponentInChildren<Camera>();
            // The pivot is the camera's direct parent; its position is set locally while its
            // rotation is set in world space.
            pivotTrans = mainCam.transform.parent;

            SetPivotPosition(mapInfo.camPivotPos);
            SetPivotRotation(mapInfo.camPivotRot);
            SetRootRotation(mapInfo.camRootRot);
            SetOrthographicSize(mapInfo.camSize);
        }

        public virtual void SetState(CameraState camState)
        {
            state = camState;
        }

        public void SetOrthographicSize(float size)
        {
            // Has a visible effect only while the camera is orthographic.
            mainCam.orthographicSize = size;
        }

        public void SetPivotPosition(Vector3 pos)
        {
            pivotTrans.localPosition = pos;
        }

        public void SetPivotRotation(Vector3 euler)
        {
            pivotTrans.rotation = Quaternion.Euler(euler);
        }

        public void SetRootRotation(Vector3 euler)
        {
            // Rotates the root object, which carries both the pivot and the camera.
            transform.rotation = Quaternion.Euler(euler);
        }

        public virtual Vector3 GetEulerAngles()
        {
            return transform.rotation.eulerAngles;
        }
    }
}
