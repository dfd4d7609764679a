/*
 * Holds the HUD panel references, drives their show and hide fades, and syncs the sound and music
 * settings at startup. InitMedia runs from Start: it sets any missing sound or music preference to
 * 1 (on), then copies each stored flag into the pause panel's on/off icons and into AudioManager.
 * The win, lose and pause panels share one pattern. Fading in activates the object first and
 * enables raycasts only when alpha reaches 1. Fading out disables raycasts at once and deactivates
 * the object only after alpha reaches 0.
 */
using UnityEngine;
using DG.Tweening;
namespace FENTEDOR.Game.DDC {
	public class GameUI : MonoBehaviour {
		public CanvasGroup losePanel;
		public CanvasGroup pausePanel;
		public CanvasGroup winPanel;
		public CanvasGroup statPanel;
		public ControlUIAdjust ctlAdjust;
		public StatusPanel statusPanel;
		public TipsPanel tipsPanel;
		// Use this for initialization
		void Start () {
			InitMedia ();
		}
		
		public void InitMedia(){
			if (!PlayerPrefs.HasKey (Constants.SOUND_STATE)) {
				PlayerPrefs.SetInt (Constants.SOUND_STATE, 1);
			}
			if (!PlayerPrefs.HasKey (Constants.MUSIC_STATE)) {
				PlayerPrefs.SetInt (Constants.MUSIC_STATE, 1);
			}
			// Any stored value other than 1 counts as off, so 0 and any other number both silence
			// the channel.
			int soundState = PlayerPrefs.GetInt (Constants.SOUND_STATE);
			int musicState = PlayerPrefs.GetInt (Constants.MUSIC_STATE);
			PausePanel p_Panel = pausePanel.GetComponent<PausePanel> ();
			if (soundState == 1) {
				p_Panel.soundOn.SetActive (true);
				p_Panel.soundOff.SetActive (false);
				AudioManager.SoundOn ();
			} else {
				p_Panel.soundOn.SetActive (false);
				p_Panel.soundOff.SetActive (true);
				AudioManager.SoundOff ();
			}
			if (musicState == 1) {
				p_Panel.musicOn.SetActive (true);
				p_Panel.musicOff.SetActive (false);
				AudioManager.MusicOn ();
				// Background music is started here only when music is on; with music off, no clip
				// is played.
				AudioManager.PlayMusic (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BGMUSIC), 0.5f);
			} else {
				p_Panel.musicOn.SetActive (false);
				p_Panel.musicOff.SetActive (true);
				AudioManager.MusicOff ();
			}
		}
		public void SetControlUIRotation(Quaternion rot){
			ctlAdjust.transform.rotation = rot;
		}
		public void ShowStatusPanel(){
			statPanel.gameObject.SetActive (true);
			DOTween.To (() => statPanel.alpha, x => statPanel.alpha = x, 1f, 0.5f).OnComplete(()=>{
				statPanel.blocksRaycasts = true;
			});
		}
		public void HideStatusPanel(){
			// Unlike the other panels, the status panel hides instantly with no tween, so the next
			// ShowStatusPanel fades it up from 0.
			statPanel.alpha = 0;
			statPanel.blocksRaycasts = false;
			statPanel.gameObject.SetActive (false);
		}
		public void FadeInPausePanel(){
			pausePanel.gameObject.SetActive (true);
			DOTween.To (() => pausePanel.alpha, x => pausePanel.alpha = x, 1f, 0.3f).OnComplete(()=>{
				pausePanel.blocksRaycasts = true;
			});
		}
		public void FadeOutPausePanel(){
			pausePanel.blocksRaycasts = false;
			DOTween.To (() => pausePanel.alpha, x => pausePanel.alpha = x, 0f, 0.3f).OnComplete(()=>{
				pausePanel.gameObject.SetActive (false);
			});
		}
		public void FadeInWinPanel(){
			winPanel.gameObject.SetActive (true);
			DOTween.To (() => winPanel.alpha, x => winPanel.alpha = x, 1f, 0.3f).OnComplete(()=>{
				winPanel.blocksRaycasts = true;
			});
		}
		public void FadeOutWinPanel(){
			winPanel.blocksRaycasts = false;
			DOTween.To (() => winPanel.alpha, x => winPanel.alpha = x, 0f, 0.3f).OnComplete(()=>{
				winPanel.gameObject.SetActive (false);
			});
		}
		public void FadeInLosePanel(){
			losePanel.gameObject.SetActive (true);
			DOTween.To (() => losePanel.alpha, x => losePanel.alpha = x, 1f, 0.3f).OnComplete(()=>{
				losePanel.blocksRaycasts = true;
			});
		}
		public void FadeOutLosePanel(){
			losePanel.blocksRaycasts = false;
			DOTween.To (() => losePanel.alpha, x => losePanel.alpha = x, 0f, 0.3f).OnComplete(()=>{
				losePanel.gameObject.SetActive (false);
			});
		}
	}
}
