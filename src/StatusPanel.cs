/*
 * Formats the in-game timer and the best time, and passes the pause button on to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
namespace FENTEDOR.Game.DDC {
	public class StatusPanel : MonoBehaviour {

		public Text minuteText;
		public Text secondText;
		public Text bestText;

		public void SetTimer(int totalSecond){
			// Example: 125 seconds gives minute 2 and second 5, shown as "02" and "05". At 3600 or
			// more, both fields are overwritten with "88".
			int minute = totalSecond / 60;
			int second = totalSecond % 60;
			minuteText.text = string.Format ("{0}", minute.ToString ("00"));
			secondText.text = string.Format ("{0}", second.ToString ("00"));
			if (totalSecond >= 3600) {
				minuteText.text = "88";
				secondText.text = "88";
			}
		}
		public void SetFastTime(int ft){
			if (ft == 0) {
				// A best time of 0 is shown as "00".
				bestText.text = string.Format (Constants.STR_FAST_TIME, "00");
			} else {
				bestText.text = string.Format (Constants.STR_FAST_TIME, ft);
			}
		}
		public void PauseHandler(){
			AudioManager.Play (AudioResource.instance.GetAudioClip (Constants.AUDIOCLIP_BUTTON));
			GameManager.instance.PauseGame ();
		}
	}
}
