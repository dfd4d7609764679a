/*
 * Makes the back key (Escape) exit only on a second press. The first press opens a window of
 * limitTime seconds and shows a tip, and a second press inside that window quits the application.
 * Update both reacts to presses and runs the window. The timer grows by frame time and closes the
 * window once it passes limitTime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 监听安卓返回键间隔时间在2秒以内可以直接退出游戏
    /// </summary>
    public class ExitGameHandler : MonoBehaviour
    {
        /// <summary>
        /// This is the length of the window in seconds. The tip is always shown for 2 seconds,
        /// whatever this value is.
        /// </summary>
        public float limitTime = 2f;

        private float timer;
        private bool startTime;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (startTime)
                {
                    if (timer < limitTime)
                    {
                        Application.Quit();
                    }
                }
                else
                {
                    startTime = true;
                    timer = 0;

                    // On the menu scene the tip goes to the object tagged MenuUI, and in any other
                    // scene to the one tagged GameUI. If neither is found, no tip appears, but the
                    // window still opens.
                    if (SceneManager.GetActiveScene().buildIndex == Constants.SCENE_MENU_INDEX)
                    {
                        GameObject menu = GameObject.FindGameObjectWithTag("MenuUI");
                        if (menu != null)
                        {
                            menu.GetComponent<MenuUI>().tipsPanel.Showtips(Constants.STR_EXIT_TIPS, 2f);
                        }
                    }
                    else
                    {
                        GameObject game = GameObject.FindGameObjectWithTag("GameUI");
                        if (game != null)
                        {
                            game.GetComponent<GameUI>().tipsPanel.Showtips(Constants.STR_EXIT_TIPS, 2f);
                        }
                    }
                }
            }

            // This also runs in the frame of the first press, so that frame's delta already counts
            // toward the window.
            if (startTime)
            {
                timer += Time.deltaTime;
                if (timer > limitTime)
                {
                    startTime = false;
                }
            }
        }
    }
}
