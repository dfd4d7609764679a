/*
 * Shows a short text message on a fading panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace FENTEDOR.Game.DDC {
	public class TipsPanel : MonoBehaviour {
		public CanvasGroup tipsPanelCanvas;
		public Text tipsText;
		
		public void Showtips(string text,float time=2f){
			// A new tip is ignored while another is showing, because the panel stays active until
			// its fade-out completes. With time 2, alpha rises from 0 to 1 s and falls from 2 to 3
			// s.
			if (!tipsPanelCanvas.gameObject.activeSelf) {
				tipsText.text = text;
				tipsPanelCanvas.gameObject.SetActive (true);
				DOTween.To (() => tipsPanelCanvas.alpha, x => tipsPanelCanvas.alpha = x, 1f, 1f).SetEase(Ease.OutQuad);
				DOTween.To (() => tipsPanelCanvas.alpha, x => tipsPanelCanvas.alpha = x, 0f, 1f).SetEase(Ease.InQuad).SetDelay(time).OnComplete(()=>{
					tipsPanelCanvas.gameObject.SetActive (false);
				});
			}
		}
	}
}
