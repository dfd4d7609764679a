/*
 * A camera rig that stays at a fixed anchor point and turns smoothly to face its target.
 * FollowTarget changes only rotation, and only after SetAnchorPos has been called and
 * SetFollowState(true) is set.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

namespace FENTEDOR.Game.DDC
{
    public class AnchorCam : PivotBasedCameraRig
    {
        public float m_turnSpeed;
        private Vector3 anchorPos;
        private bool isAnchor = false;
        private Quaternion m_RollRotation;
        private bool isFollowing = false;

        protected override void Start()
        {
            base.Start();
        }

        protected override void FollowTarget(float deltaTime)
        {
            if (!isFollowing) return;
            // A deltaTime of zero, such as while paused, skips the update.
            if (!(deltaTime > 0) || m_Target == null || !isAnchor)
            {
                return;
            }

            Vector3 dir = m_Target.position - anchorPos;
            m_RollRotation = Quaternion.LookRotation(dir);
            // Eases a fraction of the remaining angle on each call, for example m_turnSpeed 2 at
            // 0.02 s moves 4% of the way.
            transform.rotation = Quaternion.Lerp(transform.rotation, m_RollRotation, m_turnSpeed * deltaTime);
        }

        public void SetAnchorPos(Vector3 pos)
        {
            anchorPos = pos;
            transform.position = pos;
            isAnchor = true;
        }

        public void SetFollowState(bool following)
        {
            isFollowing = following;
        }
    }
}
