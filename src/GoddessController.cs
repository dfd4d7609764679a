/*
 * Places the goddess and plays her cues. Init takes position, rotation and the help pointer's
 * angle from MapInfo, looks up her Animator and heart object among her children, and hides the
 * heart. One second later it plays the help sound and the help animation together, and each is
 * stopped or reset on its own timer. PlayLoveAnim and ResetAnim show or hide the heart along with
 * a trigger, and they rely on Init having set anim and heartObj.
 */
using UnityEngine;
using System.Collections;

namespace FENTEDOR.Game.DDC
{
    /// <summary>
    /// 女神的控制类 位置 状态等控制
    /// </summary>
    public class GoddessController : MonoBehaviour {

        private Animator anim;
        private GameObject heartObj;

        /// <summary>
        /// 帮助的方向
        /// </summary>
        public Transform helpTrans;

        public void Init(MapInfo mapInfo)
        {
            transform.position = mapInfo.goddessPos;
            transform.rotation = Quaternion.Euler(mapInfo.goddessEuler);
            helpTrans.localRotation = Quaternion.Euler(mapInfo.helpEuler);
            // FindChild looks only at direct children by name, so the children must be called
            // exactly MuJi and Xin for these lines to work.
            anim = transform.FindChild("MuJi").GetComponent<Animator>();
            heartObj = transform.FindChild("Xin").gameObject;
            heartObj.SetActive(false);

            //延迟1秒播放指引动作
            StartCoroutine(DelayAction(1f, () => {
                // The sound stops at 2.586 seconds and the pose resets at 2.6 seconds, so the
                // audio ends just before the animation does.
                PlayHelpAudio(2.586f);
                PlayHelpAnim(2.6f);
            }));
        }

        /// <summary>
        /// 播放帮助的音效
        /// 1，播放声音，然后指定时间后停止声音
        /// </summary>
        /// <param name="time">Time.</param>
        private void PlayHelpAudio(float time){
            
            // The looping source is kept so that the delayed callback can stop it; the null check
            // covers PlayLoop returning none.
            AudioSource source = AudioManager.PlayLoop(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_HELP), 0.5f);
            StartCoroutine(DelayAction(time, () => {
                if (source != null) source.Stop();
            }));
        }

        /// <summary>
        /// 播放帮助的动作
        /// 1，播放动作，然后指定时间后，复原动作
        /// </summary>
        /// <param name="time">Time.</param>
        private void PlayHelpAnim(float time){
            anim.SetTrigger(Constants.ANIM_TRIGGER_HELP);
            StartCoroutine(DelayAction(time, () => {
                // The Reset trigger fires time seconds after Help to end the help pose.
                anim.SetTrigger(Constants.ANIM_TRIGGER_RESET);
            }));
        }

        /// <summary>
        /// 播放爱心动作
        /// 女神在完成游戏后会播放该动作
        /// </summary>
        public void PlayLoveAnim()
        {
            // The heart stays visible until ResetAnim hides it again.
            heartObj.SetActive(true);
            anim.SetTrigger(Constants.ANIM_TRIGGER_WIN);
        }

        /// <summary>
        /// 重设动作
        /// </summary>
        public void ResetAnim()
        {
            heartObj.SetActive(false);
            anim.SetTrigger(Constants.ANIM_TRIGGER_RESET);
        }

        /// <summary>
        /// 延时执行普通的Action
        /// </summary>
        /// <param name="delayTime">Delay time.</param>
        private IEnumerator DelayAction(float delayTime, System.Action callback)
        {
            yield return new WaitForSeconds(delayTime);
            callback();
        }
    }
}
