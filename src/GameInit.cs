using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// Runs in the splash scene. After 2 seconds, a first-time player goes straight into level 1 in
    /// guide mode, and everyone else goes to the menu. A missing FIRST_PLAY key marks the first
    /// launch, and writing the key here makes the guide path run only once. The first launch also
    /// sets the current and unlocked level indices to 0.
    /// </summary>
    public class GameInit : MonoBehaviour
    {
        private void Start()
        {
            //暂停2秒后，加载菜单界面
            StartCoroutine(DelayAction(2f, () => {
                // HasKey only checks that the key exists; the stored value 1 is never read.
                if (!PlayerPrefs.HasKey(Constants.FIRST_PLAY))
                {
                    PlayerPrefs.SetInt(Constants.FIRST_PLAY, 1);

                    PlayerPrefs.SetInt(Constants.CURRENT_LEVEL_INDEX, 0);
                    PlayerPrefs.SetInt(Constants.UNLOCKED_LEVEL_INDEX, 0);
                    // isGuideMode is static, so it survives the scene load, and FixedCamera reads
                    // it once level 1 starts.
                    GlobalVariable.isGuideMode = true;

                    SceneManager.LoadScene(Constants.SCENE_LEVEL_1);
                }
                else
                {
                    SceneManager.LoadScene(Constants.SCENE_MENU_INDEX);
                }
            }));
        }

        /// <summary>
        /// 延时执行普通的Action
        /// </summary>
        /// <param name="deltaTime">Delta time.</param>
        private IEnumerator DelayAction(float deltaTime, System.Action callback)
        {
            // WaitForSeconds uses scaled time, so the 2-second pause stops while Time.timeScale is
            // 0.
            yield return new WaitForSeconds(deltaTime);
            callback();
        }
    }
}
