/*
 * Fills and animates the win screen, records best times, unlocks levels, and handles the win
 * screen's buttons. ShowResult sets the three counters to 0 and reads the revive count and elapsed
 * time from GameManager. It then compares the elapsed time with the stored best for the current
 * level. The counters count up one after another through delayed tweens, and LevelLockHandler
 * updates the unlock and highlight indices. The reset, leaderboard, share and menu handlers match
 * those on the pause screen.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace FENTEDOR.Game.DDC {
	public class WinPanel : MonoBehaviour {

		public Text consumeTimeText;
		public Text reviveTimesText;
		public Text fastTimeText;
		private int totalTimeTween;
		private int reviveTimesTween;
		private int fastTimeTween;
		public void ShowResult(){
			consumeTimeText.text = "0";
			reviveTimesText.text = "0";
			fastTimeText.text = "0";
			totalTimeTween = 0;
			reviveTimesTween = 0;
			fastTimeTween = 0;
			AudioManager.PauseMusic ();
			int reviveTime = GameManager.instance.ReviveTime;
			int elapsedTime = GameManager.instance.ElapsedTime;
			int fastTime = GameManager.instance.GetFastTime (PlayerPrefs.GetInt (Constants.CURRENT_LEVEL_INDEX));
			// A stored best of 0 means there is none yet, so a first finish always becomes the
			// best. Example: with a best of 40, an elapsed time of 35 becomes the new best and is
			// saved and uploaded, while 50 keeps 40.
			if (elapsedTime < fastTime || fastTime == 0) {
				fastTime = elapsedTime;
				GameManager.instance.SetFastTime (PlayerPrefs.GetInt (Constants.CURRENT_LEVEL_INDEX), fastTime);
				if (Leaderboard.instance != null) {
					Leaderboard.instance.UpLoadScore (PlayerPrefs.GetInt (Constants.CURRENT_LEVEL_INDEX), fastTime);
				}
			}
			// Delays of 1, 2 and 2.5 s stagger the counters: revives first, then elapsed time,
			// then best time, each counting up over 0.5 s. The tweens run on int fields, so the
			// texts step through whole numbers.
			DOTween.To (()=>reviveTimesTween,x=>reviveTimesTween = x,reviveTime,.5f).OnUpdate(()=>{
				reviveTimesText.text = reviveTimesTween.ToString();
			}).SetDelay(1f);
			DOTween.To (()=>totalTimeTween,x=>totalTimeTween = x,elapsedTime,0.5f).OnUpdate(()=>{
				consumeTimeText.text = string.Format("{0} s",totalTimeTween);
			}).SetDelay(2f);
			DOTween.To (()=>fastTimeTween,x=>fastTimeTween = x,fastTime,0.5f).OnUpdate(()=>{
				fastTimeText.text = string.Format("{0} s",fastTimeTween);
			}).SetDelay(2.5f);
			LevelLockHandler();
		}
		public void BackMenuHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			GlobalVariable.TargetSceneIndex = Constants.SCENE_MENU_INDEX;
			SceneManager.LoadScene (Constants.SCENE_LOADING_INDEX);
		}
		public void ResetHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			GameManager.instance.HideWinPanel ();
			GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeOut ();
			GameManager.instance.GameAPP.GameUI.HideStatusPanel ();
			GameManager.instance.GameAPP.MaskUI.Transition (()=>{
				GameManager.instance.GameAPP.PlayerCtl.ResetPlayer();	
			},()=>{
				GameManager.instance.GameAPP.GameUI.ShowStatusPanel ();
				GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeIn ();
				AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_RESTART));
				AudioManager.PlayMusic (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BGMUSIC), 0.5f);
			});
		}
		public void LeaderboardHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			if (Leaderboard.instance != null) {
				Leaderboard.instance.ShowGameLeaderboard ();
			}
		}
		public void ShareHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			if (SocialHandler.instance != null) {
				SocialHandler.instance.ShowSharePanel ();
			}
		}
		public void NextLevelHandler(){
			int lvl = PlayerPrefs.GetInt (Constants.CURRENT_LEVEL_INDEX);
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			// At index 11 the button returns to the menu and leaves the level index unchanged.
			if (lvl == 11) {
				GlobalVariable.TargetSceneIndex = Constants.SCENE_MENU_INDEX;
				SceneManager.LoadScene (Constants.SCENE_LOADING_INDEX);
			} else {
				lvl++;
				PlayerPrefs.SetInt (Constants.CURRENT_LEVEL_INDEX, lvl);
				// The scene index is the new level index plus SCENE_LEVEL_1.
				GlobalVariable.TargetSceneIndex = lvl + Constants.SCENE_LEVEL_1;
				SceneManager.LoadScene (Constants.SCENE_LOADING_INDEX);
			}
		}
		private void LevelLockHandler(){
			int lvl = PlayerPrefs.GetInt (Constants.CURRENT_LEVEL_INDEX);
			int levelUnlocked = PlayerPrefs.GetInt (Constants.UNLOCKED_LEVEL_INDEX);
			int levelLight = PlayerPrefs.GetInt (Constants.LIGHT_LEVEL_INDEX);
			if (lvl == 11) {
				levelLight = lvl;
				levelUnlocked = lvl;
				PlayerPrefs.SetInt (Constants.LIGHT_LEVEL_INDEX,levelLight);
				PlayerPrefs.SetInt (Constants.UNLOCKED_LEVEL_INDEX,levelUnlocked);
			} else {
				// Progress moves only when the level just won is the highest unlocked one, so
				// replaying an earlier level changes nothing. Example: with unlocked at 4, winning
				// level 4 sets light to 4, sets unlocked to 5 and raises isNewLevelUnlock. At
				// index 11, both values are set to 11 with no increment and no flag.
				if (lvl == levelUnlocked) {
					levelLight = lvl;
					levelUnlocked++;
					PlayerPrefs.SetInt (Constants.LIGHT_LEVEL_INDEX,levelLight);
					PlayerPrefs.SetInt (Constants.UNLOCKED_LEVEL_INDEX,levelUnlocked);
					GlobalVariable.isNewLevelUnlock = true;
				}
			}
		}
	}
}
