/*
 * Holds the settings for one map, which other components read: the player's start and end cells
 * and facing, where the goddess stands, camera and tour values, and the voxel Volume on the same
 * object. Awake fetches that Volume and, when autoCalcCenterPos is set, derives centerPos from the
 * volume's size.
 */
using UnityEngine;
using PicaVoxel;

namespace FENTEDOR.Game.DDC
{
    public enum MapType
    {
        Easy,
        Normal,
        Hard,
        Anchor
    }

    public class MapInfo : MonoBehaviour
    {
        public int index;
        public MapType mapType;
        public TourType tourType;

        [Header("Player Settings")]
        public Vector3 startPos;
        public Vector3 endPos;
        public Vector3 startEuler;

        [Header("Goddess Settings")]
        public Vector3 goddessPos;
        public Vector3 goddessEuler;
        public Vector3 helpEuler;

        [Header("Center Settings")]
        public bool  autoCalcCenterPos = false;
        public Vector3 centerPos;
        /// <summary>
        /// Filled by Awake from the same GameObject. PlayerController reads every voxel through it,
        /// so a map prefab needs a Volume component.
        /// </summary>
        public Volume volume;

        public Vector3 camRootRot;

        [Header("Map Camera Settings")]
        public Vector3 camPivotPos = new Vector3(0, 0, 0);
        public Vector3 camPivotRot = new Vector3(30, 0, 0);
        public float camSize = 6f;

        [Header("Anchor Camera Settings")]
        public Vector3 anchorPos = new Vector3(0, 0, 0);

        [Header("Move Tour Settings")]
        public Vector3 moveTourStartPos;
        public Vector3 moveTourStartEuler;
        public float moveTourStartCamSize;
        public float moveTourEndCamSize;
        public Vector3 moveTourEndPos;
        public Vector3 moveTourTargetPos;

        [Header("Rot Tour Settings")]
        public float distance;
        public float rotTourCamSize = 10f;
        public Vector3 rotTourCenter;
        public float rotTourTime;
        public Vector3 rotTourStartEuler;

        /// <summary>
        /// Awake runs at scene load or during Instantiate, before any Start, so volume and
        /// centerPos are ready for Start-time readers such as CameraTourTest. Without a Volume it
        /// logs an error and leaves centerPos as set in the inspector.
        /// </summary>
        void Awake()
        {
            volume = GetComponent<Volume>();
            if (volume == null)
            {
                Debug.LogError("Error: No Volume in the GameObject.");
                return;
            }

            if (autoCalcCenterPos)
            {
                // Each axis is halved. For example, a 10 by 6 by 8 volume gives a center of (5, 3,
                // 4).
                centerPos = new Vector3(volume.XSize / 2, volume.YSize / 2, volume.ZSize / 2);
            }
        }
    }
}
