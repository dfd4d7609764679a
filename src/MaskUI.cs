/*
 * Plays one of two particle effects as a scene transition and fires a close callback at 0.8
 * seconds and an open callback at 2.5 seconds, both timed from the call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace FENTEDOR.Game.DDC
{
    public class MaskUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake with no duplicate check, so the last awakened MaskUI is the one used.
        /// </summary>
        public static MaskUI instance;
        public ParticleSystem ps;
        public ParticleSystem ps1;

        private void Awake()
        {
            instance = this;

        }

        public void Transition(System.Action closeCallback, System.Action openCallback)
        {
            if (Random.value > 0.5f)
            {
                ps.Play();
            }
            else
            {
                ps1.Play();
            }

            StartCoroutine(DelayAction(0.8f, () =>
            {
                closeCallback();


            }));
            StartCoroutine(DelayAction(2.5f, () =>
            {
                openCallback();

            }));
        }

        IEnumerator DelayAction(float delayTime, System.Action callback)
        {
            yield return new WaitForSeconds(delayTime);
            callback();
        }
    }
}
