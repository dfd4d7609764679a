/*
 * Test hook that, at Start, finds the object tagged Map and the MoveAndRotCamera object, then
 * passes the map's MapInfo to that camera's Init.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public class CameraTourTest : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            GameObject mapObj = GameObject.FindGameObjectWithTag("Map");
            MapInfo mapInfo = mapObj.GetComponent<MapInfo>();
            // A missing MapInfo is only logged, and Init still receives null.
            if (mapInfo == null)
            {
                Debug.Log("MapInfo is null.....");
            }
            GameObject camObj = GameObject.Find("MoveAndRotCamera");
            MoveAndRotCamera camCtl = camObj.GetComponent<MoveAndRotCamera>();
            camCtl.Init(mapInfo);
        }
    }
}
