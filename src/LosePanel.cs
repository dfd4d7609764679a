/*
 * Button handlers for the lose screen: restart, revive and return to menu. Restart hides the lose
 * panel, the status panel and the control overlay, then runs a MaskUI transition. Its first
 * callback resets the player, and its second restores the HUD and the audio. Revive hides the
 * panel only when an interstitial ad is loaded; otherwise it shows a tip for 2 seconds and the
 * lose panel stays up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace FENTEDOR.Game.DDC {
	public class LosePanel : MonoBehaviour {

		public void ResetHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			GameManager.instance.HideLosePanel ();
			GameManager.instance.GameAPP.GameUI.HideStatusPanel ();
			GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeOut ();
			GameManager.instance.GameAPP.MaskUI.Transition (()=>{
				GameManager.instance.GameAPP.PlayerCtl.ResetPlayer();	
			},()=>{
				GameManager.instance.GameAPP.GameUI.ShowStatusPanel ();
				GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeIn ();
				AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_RESTART));
				AudioManager.PlayMusic (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BGMUSIC), 0.5f);
			});
		}
		public void ReviveHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			if (AdmobHandler.instance.IsAdLoaded ()) {
				GameManager.instance.HideLosePanel ();
				AdmobHandler.instance.ShowInterstitial ();
			} else {
				GameManager.instance.GameAPP.GameUI.tipsPanel.Showtips (Constants.STR_NOAD_TIPS,2f);
			}
		}
		public void BackToMenuHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			GlobalVariable.TargetSceneIndex = Constants.SCENE_MENU_INDEX;
			SceneManager.LoadScene (Constants.SCENE_LOADING_INDEX);
		}
	}
}
