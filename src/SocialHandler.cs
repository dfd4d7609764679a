using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// instance is set in Start, so it is null for code that runs earlier.
    /// </summary>
    public class SocialHandler : MonoBehaviour
    {
        public static SocialHandler instance;

        void Start()
        {
            instance = this;
        }

        public void ShowSharePanel()
        {

        }
    }
}
