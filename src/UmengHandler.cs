/*
 * Starts Umeng analytics at scene start with a fixed app key and channel id, then turns its log
 * output off.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public class UmengHandler : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            string app_key = "YOUR_UMENG_APP_KEY";
            string channel_id = "GoogleStore";
            Umeng.Analytics.StartWithAppKeyAndChannelId(app_key, channel_id);
            Umeng.Analytics.SetLogEnabled(false);
        }
    }
}
