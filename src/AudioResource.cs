/*
 * Holds the game's audio clips in an inspector array and returns them by index through a static
 * instance set in Awake.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public class AudioResource : MonoBehaviour
    {
        public static AudioResource instance = null;
        public AudioClip[] clips;

        void Awake()
        {
            instance = this;
        }

        public AudioClip GetAudioClip(int clipIndex)
        {
            return clips[clipIndex];
        }
    }
}
