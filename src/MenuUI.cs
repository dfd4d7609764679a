/*
 * Drives the main menu. On Start it applies the saved sound and music switches and may fade in a
 * rating prompt. Button handlers play a click, open or close panels by fading their CanvasGroup
 * alpha with DOTween, and toggle sound and music, writing each choice back to PlayerPrefs.
 * StartGame stores the scene to load in GlobalVariable and goes through the loading scene, which
 * reads TargetSceneIndex.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace FENTEDOR.Game.DDC
{
    public class MenuUI : MonoBehaviour
    {
        public CanvasGroup settingsPanel; //设置面板
        public CanvasGroup aboutPanel;   //关于我们Panel
        public CanvasGroup evaluatePanel; //评价
        public TipsPanel tipsPanel;

        public GameObject soundOn;
        public GameObject soundOff;

        public GameObject musicOn;
        public GameObject musicOff;


        // Use this for initialization
        void Start()
        {
            InitMedia();
            ShowEvaluateTips();

        }

        /// <summary>
        /// Missing keys default to 1, meaning on, and any stored value other than 1 counts as off.
        /// The icons and AudioManager are set together so the buttons match the audio state.
        /// </summary>
        void InitMedia()
        {
            //Sound
            if (!PlayerPrefs.HasKey(Constants.SOUND_STATE))
            {
                PlayerPrefs.SetInt(Constants.SOUND_STATE, 1);
            }
            //Music
            if (!PlayerPrefs.HasKey(Constants.MUSIC_STATE))
            {
                PlayerPrefs.SetInt(Constants.MUSIC_STATE, 1);
            }
            int soundState = PlayerPrefs.GetInt(Constants.SOUND_STATE);
            int musicState = PlayerPrefs.GetInt(Constants.MUSIC_STATE);

            if (soundState == 1)
            {
                soundOn.SetActive(true);
                soundOff.SetActive(false);
                AudioManager.SoundOn();
            }
            else
            {
                soundOn.SetActive(false);
                soundOff.SetActive(true);
                AudioManager.SoundOff();
            }
            if (musicState == 1)
            {
                musicOn.SetActive(true);
                musicOff.SetActive(false);
                AudioManager.MusicOn();
            }
            else
            {
                musicOn.SetActive(false);
                musicOff.SetActive(true);
                AudioManager.MusicOff();
            }
        }

        /// <summary>
        /// The rating prompt shows only while EVALUATE_TIPS is unset and the light index is exactly
        /// 3, 6 or 9. Only Encourage sets the key, so after Refuse the prompt shows again on each
        /// menu start while the index is one of those values.
        /// </summary>
        void ShowEvaluateTips()
        {
            if (!PlayerPrefs.HasKey(Constants.EVALUATE_TIPS))
            {
                int lightlvindex = PlayerPrefs.GetInt(Constants.LIGHT_LEVEL_INDEX);
                if (lightlvindex == 3 || lightlvindex == 6 || lightlvindex == 9)
                {
                    evaluatePanel.gameObject.SetActive(true);
                    // The panel is activated before fading because the tween animates from its
                    // current alpha; it must start transparent for the fade to show.
                    DOTween.To(() => evaluatePanel.alpha, x => evaluatePanel.alpha = x, 1f, 0.5f);

                }
            }

        }

        //开始游戏
        public void StartGame()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            // Example: with CURRENT_LEVEL_INDEX 2 the target is SCENE_LEVEL_1 + 2, so levels map
            // to consecutive build indices starting at SCENE_LEVEL_1.
            GlobalVariable.TargetSceneIndex = PlayerPrefs.GetInt(Constants.CURRENT_LEVEL_INDEX) + Constants.SCENE_LEVEL_1;
            // Clearing the flag makes the level selection screen take its plain fade-in branch
            // instead of the unlock animation.
            GlobalVariable.isNewLevelUnlock = false;
            SceneManager.LoadScene(Constants.SCENE_LOADING_INDEX);
        }

        //排行版
        public void ShowLeaderboard()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            // Does nothing when no Leaderboard instance exists.
            if (Leaderboard.instance != null)
            {
                Leaderboard.instance.ShowGameLeaderboard();
            }
        }

        public void Evaluate()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            // Opens the store review page without touching EVALUATE_TIPS, so the rating prompt can
            // still appear.
            Application.OpenURL(Constants.GAME_STORE_COMMENT_URL);
        }

        //分享
        public void Share()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            if (SocialHandler.instance != null)
            {
                SocialHandler.instance.ShowSharePanel();
            }
        }

        public void Setting()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            // Activated first so the fade-in is visible; CloseSetting deactivates it only in the
            // tween's OnComplete.
            settingsPanel.gameObject.SetActive(true);
            DOTween.To(() => settingsPanel.alpha, x => settingsPanel.alpha = x, 1f, 0.3f);
        }

        public void CloseSetting()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            DOTween.To(() => settingsPanel.alpha, x => settingsPanel.alpha = x, 0f, 0.3f).OnComplete(() =>
            {
                settingsPanel.gameObject.SetActive(false);
            });
        }

        public void SwitchSound()
        {
            // The key is seeded by InitMedia in Start. Here any value other than 1 is treated as
            // off and flipped to 1.
            int soundState = PlayerPrefs.GetInt(Constants.SOUND_STATE);

            if (soundState == 1)
            {
                soundState = 0;
                AudioManager.SoundOff();
                soundOn.SetActive(false);
                soundOff.SetActive(true);
            }
            else
            {
                soundState = 1;
                AudioManager.SoundOn();
                soundOn.SetActive(true);
                soundOff.SetActive(false);
                // The click plays only after SoundOn, so switching sound off is silent and
                // switching it on is audible.
                AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            }

            PlayerPrefs.SetInt(Constants.SOUND_STATE, soundState);
        }

        public void SwitchMusic()
        {
            // Here the click plays before the toggle in both cases, unlike in SwitchSound.
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            int musicState = PlayerPrefs.GetInt(Constants.MUSIC_STATE);

            if (musicState == 1)
            {
                musicState = 0;
                AudioManager.MusicOff();
                musicOn.SetActive(false);
                musicOff.SetActive(true);
            }
            else
            {
                musicState = 1;
                AudioManager.MusicOn();
                musicOn.SetActive(true);
                musicOff.SetActive(false);
            }

            // Saved after the UI and AudioManager change, so the next InitMedia restores the same
            // state.
            PlayerPrefs.SetInt(Constants.MUSIC_STATE, musicState);
        }

        public void AboutGame()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            aboutPanel.gameObject.SetActive(true);
            DOTween.To(() => aboutPanel.alpha, x => aboutPanel.alpha = x, 1f, 0.3f);
        }

        public void CloseAboutPanel()
        {
            AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BUTTON));
            // Same pattern as CloseSetting: fade out for 0.3s, then deactivate.
            DOTween.To(() => aboutPanel.alpha, x => aboutPanel.alpha = x, 0f, 0.3f).OnComplete(() =>
        {
            aboutPanel.gameObject.SetActive(false);
        });
        }

        public void Encourage()
        {
            // The key is written and the store page opened only when the fade completes, so the
            // panel is already hidden by then.
            DOTween.To(() => evaluatePanel.alpha, x => evaluatePanel.alpha = x, 0f, 0.2f).OnComplete(() =>
        {
            evaluatePanel.gameObject.SetActive(false);
            PlayerPrefs.SetInt(Constants.EVALUATE_TIPS, 1);
            Application.OpenURL(Constants.GAME_STORE_COMMENT_URL);
        });
        }

        //拒绝
        public void Refuse()
        {
            // Leaves EVALUATE_TIPS unset.
            DOTween.To(() => evaluatePanel.alpha, x => evaluatePanel.alpha = x, 0f, 0.2f).OnComplete(() =>
        {
            evaluatePanel.gameObject.SetActive(false);
        });
        }
    }
}
