/*
 * Keeps an on-screen control overlay pinned over the object tagged Player by projecting its world
 * position to screen space every frame, and fades the overlay through its CanvasGroup. The overlay
 * starts invisible and click-through. FadeIn, FadeOut and Blink all tween the same alpha, and the
 * two fades register the CanvasGroup as their tween target so that a later fade can kill an
 * earlier one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace FENTEDOR.Game.DDC {
	public class ControlUIAdjust : MonoBehaviour {

		public Image[] arrowImgs;
		private Transform playerTrans;
		private CanvasGroup canvasGroup;
		// Use this for initialization
		void Start () {
			canvasGroup = GetComponent<CanvasGroup> ();
			canvasGroup.alpha = 0;
			canvasGroup.blocksRaycasts = false;
			if (playerTrans != null) {
				FindTargetPlayer ();
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (playerTrans != null) {
				// The overlay follows the player's screen point rather than its world position, so
				// it tracks camera movement as well as player movement.
				transform.position = Camera.main.WorldToScreenPoint (playerTrans.position);
			} else {
				FindTargetPlayer ();
			}
		}
		private void FindTargetPlayer(){
			GameObject obj = GameObject.FindGameObjectWithTag ("Player");
			if (obj != null) {
				playerTrans = obj.transform;
			}
		}
		public void FadeIn(){
			if (!Mathf.Approximately (canvasGroup.alpha, 1.0f)) {
				// Clicks pass through the controls until the fade-in ends. A fade still running is
				// killed first, so only one tween drives alpha.
				DOTween.Kill (canvasGroup);
				DOTween.To (() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, 0.5f).SetTarget (canvasGroup).OnComplete(()=>{
					canvasGroup.blocksRaycasts = true;
				});
			}
		}
		public void FadeOut(){
			if (!Mathf.Approximately (canvasGroup.alpha, 0.0f)) {
				DOTween.Kill (canvasGroup);
				// The fade-out runs five times faster than the fade-in (0.1 s against 0.5 s), and
				// raycasts stay enabled until it completes.
				DOTween.To (() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0f, 0.1f).SetTarget (canvasGroup).OnComplete(()=>{
					canvasGroup.blocksRaycasts = false;
				});
			}
		}
		public void SetArrowColor(Color c){
			for (int i = 0; i < arrowImgs.Length; i++) {
				arrowImgs [i].color = c;
			}
		}
		public void Blink(){
			canvasGroup.alpha = 0.3f;
			DOTween.To (() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1f, 0.8f).SetLoops (10).SetTarget (canvasGroup);
		}
	}
}
