/*
 * Animates a dot counter on the loading screen and, 2.3 seconds in, starts loading the scene
 * stored in GlobalVariable.TargetSceneIndex asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


namespace FENTEDOR.Game.DDC
{
    public class Loading : MonoBehaviour
    {
        public Text loadingText;

        // Use this for initialization
        void Start()
        {
            loadingText.text = ".";
            // All four coroutines start together, so each delay counts from Start: the dots grow
            // at 1, 1.5, 2.3 and 3 seconds, not cumulatively.
            StartCoroutine(DelayAction(1f, () =>
            {

                loadingText.text = "..";
            }));

            StartCoroutine(DelayAction(1.5f, () =>
            {

                loadingText.text = "...";
            }));

            StartCoroutine(DelayAction(2.3f, () =>
            {

                loadingText.text = "....";
                // A default single-mode load replaces this scene once it is ready, which also ends
                // any pending dot coroutine.
                SceneManager.LoadSceneAsync(GlobalVariable.TargetSceneIndex);
            }));

            StartCoroutine(DelayAction(3f, () =>
            {

                loadingText.text = ".....";
            }));
        }

        IEnumerator DelayAction(float delaytime, System.Action callback)
        {
            yield return new WaitForSeconds(delaytime);
            callback();
        }
    }
}
