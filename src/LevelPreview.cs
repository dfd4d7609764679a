/*
 * Runs the level selection carousel, showing one LevelImage at a time, with index as the level
 * shown. Start reads the saved current, unlocked and lit level indices from PlayerPrefs, and Init
 * sets every thumbnail's state from them. When GlobalVariable.isNewLevelUnlock is set, Init plays
 * a chained unlock animation behind maskPanel that ends on the next level; otherwise it fades in
 * the saved level. The arrow handlers cross-fade thumbnails, save index as CURRENT_LEVEL_INDEX and
 * refresh the arrow and start buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FENTEDOR.Game.DDC
{
    public class LevelPreview : MonoBehaviour
    {
        public LevelImage[] levelImgs;

        public int index;

        public Button previewButton;
        public Button nextButton;
        public Button startGameButton;

        public GameObject maskPanel;

        /// <summary>
        /// Each flag is set by one arrow handler for 0.5s and blocks the opposite handler, so the
        /// two cross-fades don't overlap.
        /// </summary>
        bool isNextFade = false;
        bool isPreviousFade = false;

        // Use this for initialization
        void Start()
        {

            // On first launch the current level is seeded at 0; unset UNLOCKED and LIGHT keys read
            // as 0 through GetInt's default.
            if (!PlayerPrefs.HasKey(Constants.CURRENT_LEVEL_INDEX))
            {
                PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, 0);
            }
            int levelIndex = PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX);
            int unlockLvindex = PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX);
            int lightlvindex = PlayerPrefs.GetInt(Constants.LIGHT_LEVEL_INDEX);

            Init(levelIndex, unlockLvindex, lightlvindex);
        }

        void Init(int levelIndex, int unlockLvIndex, int lightLvIndex)
        {
            int i;

            // Example with lightLvIndex 2, unlockLvIndex 3 and five images: 0 and 1 become Light,
            // 3 becomes UnLock and 4 Lock, while 2 is left for the branch below to set.
            for (i = 0; i < lightLvIndex; i++)
            {
                levelImgs[i].SetLockState(LevelImageState.Light);
            }

            for (i = lightLvIndex + 1; i <= unlockLvIndex; i++)
            {
                levelImgs[i].SetLockState(LevelImageState.UnLock);
            }

            for (i = unlockLvIndex + 1; i < levelImgs.Length; i++)
            {
                levelImgs[i].SetLockState(LevelImageState.Lock);
            }


            if (GlobalVariable.isNewLevelUnlock)
            {
                index = lightLvIndex;
                maskPanel.SetActive(true);
                levelImgs[index].SetLockState(LevelImageState.UnLock);
                levelImgs[index].FadeIn(0.5f);

                levelImgs[index].BlackToColor(() =>
                {
                    // index still names the newly lit level here. SlowNextLevel then moves it one
                    // forward, so an image after lightLvIndex must exist.
                    levelImgs[index + 1].SetLockState(LevelImageState.Lock);
                    SlowNextLevel();
                    StartCoroutine(DelayAction(2.2f, () =>
                    {
                        // index is read when the delay ends, after SlowNextLevel has advanced it,
                        // so the lock fades off the following level's image.
                        levelImgs[index].FadeOutLock(() =>
                        {
                            RefreshArrowButtons(index);
                            maskPanel.SetActive(false);
                        });
                    }));

                });//animation


            }
            else
            {
                index = levelIndex;
                levelImgs[lightLvIndex].SetLockState(LevelImageState.Light);
                RefreshArrowButtons(index);
                RefreshStartGameButton(index);
                levelImgs[index].FadeIn(0.5f);
            }

        }

        //最新关卡已经解锁
        void SlowNextLevel()
        {
            // Cross-fades slowly to the level after index and saves it as the current level; the
            // 2.5s fade-in outlasts the 2s fade-out.
            int currentIndex = index;
            int afterIndex = currentIndex + 1;
            //以慢放的方式解锁进入新的关卡
            levelImgs[currentIndex].FadeOut(2f);
            levelImgs[afterIndex].FadeIn(2.5f);

            index = afterIndex;
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, index);
            RefreshArrowButtons(index);
            RefreshStartGameButton(index);

        }

        public void PreviousLevelHandler()
        {
            if (isNextFade)
                return;

            isPreviousFade = true;

            int currentIndex = index;
            // Callers must keep index above 0, because preIndex is used without a range check.
            int preIndex = currentIndex - 1;

            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            levelImgs[currentIndex].FadeOut(0.3f);
            levelImgs[preIndex].FadeIn(0.5f);


            index = preIndex;
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, index);
            RefreshArrowButtons(index);
            RefreshStartGameButton(index);

            // The flag stays set for 0.5s, matching the fade-in length.
            StartCoroutine(DelayAction(0.5f, () =>
            {
                isPreviousFade = false;
            }));

        }

        public void NextLevelHanlder()
        {
            if (isPreviousFade)
                return;

            isNextFade = true;

            int currentIndex = index;
            int nextIndex = currentIndex + 1;

            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            levelImgs[currentIndex].FadeOut(0.3f);
            levelImgs[nextIndex].FadeIn(0.5f);


            index = nextIndex;
            PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, index);
            RefreshArrowButtons(index);
            RefreshStartGameButton(index);

            StartCoroutine(DelayAction(0.5f, () =>
            {
                isNextFade = false;
            }));

        }

        private void RefreshArrowButtons(int levelIndex)
        {
            // Only the branch taken is written: at either end just one arrow is disabled, and the
            // other keeps its previous value.
            if (levelIndex == 0)
            {
                previewButton.interactable = false;
            }
            else if (levelIndex == levelImgs.Length - 1)
            {
                nextButton.interactable = false;
            }
            else
            {
                previewButton.interactable = true;
                nextButton.interactable = true;
            }
        }

        private void RefreshStartGameButton(int levelIndex)
        {
            int unlockLvindex = PlayerPrefs.GetInt(Constants.UNLOCKED_LEVEL_INDEX);
            // Example: with UNLOCKED_LEVEL_INDEX 3, levels 0 to 3 enable the start button and
            // level 4 disables it.
            if (levelIndex > unlockLvindex)
            {
                startGameButton.interactable = false;
            }
            else
            {
                startGameButton.interactable = true;
            }

        }

        /// <summary>
        /// Runs callback once after delayTime seconds of scaled time. The coroutine stops with this
        /// component's object.
        /// </summary>
        IEnumerator DelayAction(float delayTime, System.Action callback)
        {
            yield return new WaitForSeconds(delayTime);
            callback();
        }
    }
}
