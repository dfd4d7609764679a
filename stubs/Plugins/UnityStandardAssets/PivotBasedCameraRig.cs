// Stand-in for Unity's Standard Assets camera rig base (no registry serves it): the target is the
// object tagged Player, found at Start (and again while there is none); FollowTarget runs every
// LateUpdate.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class PivotBasedCameraRig : MonoBehaviour
    {
        protected Transform m_Target;

        public Transform Target { get { return m_Target; } }

        protected virtual void Start() { FindAndTargetPlayer(); }

        void LateUpdate()
        {
            if (m_Target == null) FindAndTargetPlayer();
            FollowTarget(Time.deltaTime);
        }

        void FindAndTargetPlayer()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) m_Target = player.transform;
        }

        protected abstract void FollowTarget(float deltaTime);
    }
}
