/*
 * Exposes a static instance, assigned at Start, whose ShowSharePanel shares the store link and
 * image constants.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public class SocialHandler : MonoBehaviour
    {
        public static SocialHandler instance;

        void Start()
        {
            instance = this;
        }

        public void ShowSharePanel()
        {
            ShareSheet.Share(Constants.GAME_STORE_INFO_URL, Constants.SHARE_IMG_URL);
        }
    }
}
