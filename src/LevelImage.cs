/*
 * Drives one level thumbnail. SetLockState shows a dark image with or without a lock overlay, or
 * the lit colour image, by toggling child objects. FadeIn and FadeOut tween the root CanvasGroup
 * alpha with DOTween: the object is activated before a fade in and deactivated after a fade out.
 * BlackToColor and FadeOutLock run the unlock animation and report completion through callbacks,
 * so callers can chain them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace FENTEDOR.Game.DDC
{
    public enum LevelImageState
    {
        Lock,
        UnLock,
        Light
    }

    public class LevelImage : MonoBehaviour
    {
        /// <summary>
        /// Recorded by SetLockState and by BlackToColor on completion; FadeOutLock leaves it
        /// unchanged.
        /// </summary>
        public LevelImageState state;

        public GameObject imageC;
        public GameObject imageB;
        public GameObject imageLock;
        public CanvasGroup imageCCG;
        public CanvasGroup imageLockCG;


        /// <summary>
        /// Only sets active flags, never CanvasGroup alpha, so a lock image left at alpha 0 by
        /// FadeOutLock stays invisible when it is reactivated.
        /// </summary>
        public void SetLockState(LevelImageState s)
        {
            state = s;
            switch (s)
            {
                case LevelImageState.Lock:
                    imageC.SetActive(false);
                    imageB.SetActive(true);
                    imageLock.SetActive(true);

                    break;
                case LevelImageState.UnLock:
                    imageC.SetActive(false);
                    imageB.SetActive(true);
                    imageLock.SetActive(false);

                    break;
                case LevelImageState.Light:
                    imageC.SetActive(true);
                    imageB.SetActive(false);
                    imageLock.SetActive(false);

                    break;
                default:
                    break;
            }
        }

        public void FadeIn(float time = 0.5f)
        {
            gameObject.SetActive(true);
            // Needs a CanvasGroup on this object. The tween starts from the current alpha, so
            // nothing visible changes if it is already 1.
            CanvasGroup cg = GetComponent<CanvasGroup>();
            DOTween.To(() => cg.alpha, x => cg.alpha = x, 1f, time);
        }

        public void FadeOut(float time = 0.3f)
        {
            CanvasGroup cg = GetComponent<CanvasGroup>();
            DOTween.To(() => cg.alpha, x => cg.alpha = x, 0f, time).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void BlackToColor(System.Action callback)
        {
            // Zeroing alpha before activation lets the colour layer fade in over the dark image
            // for 1.2s.
            imageCCG.alpha = 0f;
            imageC.SetActive(true);
            DOTween.To(() => imageCCG.alpha, x => imageCCG.alpha = x, 1f, 1.2f).OnComplete(() =>
            {
                imageB.SetActive(false);
                state = LevelImageState.Light;
                callback();
            });
        }

        public void FadeOutLock(System.Action callback)
        {
            DOTween.To(() => imageLockCG.alpha, x => imageLockCG.alpha = x, 0f, 1f).OnComplete(() =>
            {
                imageLock.SetActive(false);
                callback();
            });
        }
    }
}
