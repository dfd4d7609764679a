/*
 * Map prefab registry. Awake stores this component as the static instance, and CreateMap
 * instantiates the prefab at an index at the world origin and returns its MapInfo.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public class MapManager : MonoBehaviour
    {
        public GameObject[] maps;
        public static MapManager instance;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Returns null when mapIndex is not below maps.Length or when the new object has no
        /// MapInfo.
        /// </summary>
        public MapInfo CreateMap(int mapIndex)
        {
            MapInfo info = null;
            if (mapIndex < maps.Length)
            {
                GameObject mapObj = Instantiate(maps[mapIndex], Vector3.zero, Quaternion.identity) as GameObject;
                if (mapObj != null)
                {
                    info = mapObj.GetComponent<MapInfo>();
                }
            }

            return info;
        }
    }
}
