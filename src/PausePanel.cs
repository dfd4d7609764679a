/*
 * Button handlers for the pause screen, plus the sound and music toggles, whose four icon objects
 * GameUI.InitMedia also sets at startup. Each toggle reads the stored 1/0 flag from PlayerPrefs,
 * flips it, updates AudioManager and the icons, and writes the new flag back. Reset follows the
 * same hide, transition and restore sequence as the lose and win screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace FENTEDOR.Game.DDC {
	public class PausePanel : MonoBehaviour {

		public GameObject soundOn;
		public GameObject soundOff;
		public GameObject musicOn;
		public GameObject musicOff;

		public void ResumeHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			AudioManager.ResumeMusic ();
			GameManager.instance.ResumeGame ();
			// After resuming, PlayMusic is also called with the background clip and the same
			// arguments used on restart.
			AudioManager.PlayMusic (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BGMUSIC), 0.5f);
		}
		public void ResetHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			GameManager.instance.HidePausePanel ();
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
		
		public void BackToMenuHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			// TargetSceneIndex is set before LoadScene because the loading scene is opened instead
			// of the menu directly.
			GlobalVariable.TargetSceneIndex = Constants.SCENE_MENU_INDEX;
			SceneManager.LoadScene (Constants.SCENE_LOADING_INDEX);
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
		public void SwitchSound(){
			int soundState = PlayerPrefs.GetInt (Constants.SOUND_STATE);
			if (soundState == 1) {
				soundState = 0;
				AudioManager.SoundOff ();
				soundOn.SetActive (false);
				soundOff.SetActive (true);
			} else {
				soundState = 1;
				AudioManager.SoundOn ();
				soundOn.SetActive (true);
				soundOff.SetActive (false);
				// The click sound plays only after sound has been switched on, so turning sound
				// off is silent and turning it on is audible.
				AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			}
			PlayerPrefs.SetInt (Constants.SOUND_STATE, soundState);
		}
		public void SwitchMusic(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			// Unlike SwitchSound, the click plays first, whatever the new music state is.
			int musicState = PlayerPrefs.GetInt (Constants.MUSIC_STATE);
			if (musicState == 1) {
				musicState = 0;
				AudioManager.MusicOff ();
				musicOn.SetActive (false);
				musicOff.SetActive (true);
			} else {
				musicState = 1;
				AudioManager.MusicOn ();
				musicOn.SetActive (true);
				musicOff.SetActive (false);
			}
			PlayerPrefs.SetInt (Constants.MUSIC_STATE, musicState);
		}
	}
}
