using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// Moves toward the target and faces along the level line from the target toward the world
    /// centre.
    /// </summary>
    [ExecuteInEditMode]
    public class AutoCam : PivotBasedCameraRig
    {
        [SerializeField]
        private float m_MoveSpeed = 3f;                      // How fast the rig will move to keep up with the target's position.
        [SerializeField]
        private float m_TurnSpeed = 1f;                      // How fast the rig will turn.

        private Vector3 m_WorldCenter;
        public bool canMove = true;
        public bool canTurn = true;
        private Vector3 m_RollUp = Vector3.up;               // The roll of the camera around the z axis ( generally this will always just be up )
        private Quaternion m_RollRotation;
        private bool isFollowing = false;

        protected override void Start()
        {
            base.Start ();
        }

        protected override void FollowTarget(float deltaTime) 
        {
            // Nothing happens until SetFollowState(true) is called.
            if (!isFollowing) return;
            // if no target, or no time passed then we quit early, as there is nothing to do
            if (!(deltaTime > 0) || m_Target == null)
            {
                return;
            }

            if (canMove)
            {
                // Each step covers deltaTime × m_MoveSpeed of the gap, e.g. 0.02 × 3 = 0.06.
                transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
            }

            if (canTurn)
            {
                Vector3 dir = m_WorldCenter - Target.transform.position;
                // Dropping y keeps the camera's facing level.
                Vector3 nDir = new Vector3(dir.x, 0, dir.z);

                m_RollRotation = Quaternion.LookRotation(nDir, m_RollUp);
                transform.rotation = Quaternion.Lerp(transform.rotation, m_RollRotation, m_TurnSpeed * deltaTime);
            }
        }

        /// <summary>
        /// Set this before following starts; otherwise the world origin is used.
        /// </summary>
        public void SetWorldCenter(Vector3 mapCenterPos)
        {
            m_WorldCenter = mapCenterPos;
        }

        /// <summary>
        /// Returns the goal rotation from the last follow step, not the rig's current rotation.
        /// </summary>
        public Quaternion GetCameraRotation()
        {
            return m_RollRotation;
        }
        public void SetFollowState(bool following)
        {
            isFollowing = following;
        }
    }
}
