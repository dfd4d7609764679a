/*
 * Plays every ParticleSystem on this object and its children together, as one effect.
 */
using UnityEngine;

namespace FENTEDOR.Game.DDC
{
    public class PsEffect : MonoBehaviour
    {
        private ParticleSystem[] effects;

        void Start()
        {
            // Collected at Start, so Play must not be called before then.
            effects = GetComponentsInChildren<ParticleSystem>();
        }

        public void Play()
        {
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].Play();
            }
        }
    }
}
