/*
 * Runs a three-step tutorial that stays alive only while GlobalVariable.isGuideMode is set, and
 * destroys itself otherwise. Each frame it compares the player's position with three configured
 * positions. The first time a position is matched, it fades in that step's panel, and a flag per
 * step stops the step from repeating. Closing the third panel clears guide mode and destroys this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
namespace FENTEDOR.Game.DDC {
	public class GuideUI : MonoBehaviour {
		public CanvasGroup guide1Panel;
		public CanvasGroup guide2Panel;
		public CanvasGroup guide3Panel;
		public Vector3 guide1ShowPos;
		public Vector3 guide2ShowPos;
		public Vector3 guide3ShowPos;
		private Transform playerTrans;
		private bool isGuide1Showed;
		private bool isGuide2Showed;
		private bool isGuide3Showed;
		// Use this for initialization
		void Start () {
			if (!GlobalVariable.isGuideMode) {
				Destroy (gameObject);
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (playerTrans != null) {
				// The test uses Vector3 equality, which Unity treats as a very close match, so the
				// player must stop on the configured point and not merely pass near it.
				if (playerTrans.position == guide1ShowPos && !isGuide1Showed) {
					isGuide1Showed = true;
					ShowGuide1 ();
				} else if (playerTrans.position == guide2ShowPos && !isGuide2Showed) {
					isGuide2Showed = true;
					ShowGuide2 ();
				} else if (playerTrans.position == guide3ShowPos && !isGuide3Showed) {
					isGuide3Showed = true;
					ShowGuide3 ();
				}
			} else {
				playerTrans = GameObject.FindGameObjectWithTag ("Player").transform;
			}
		}
		public void ShowGuide1(){
			guide1Panel.gameObject.SetActive (true);
			DOTween.To(()=>guide1Panel.alpha,x=>guide1Panel.alpha = x,1,.5f).OnComplete(()=>{
				// Five seconds after guide 1 finishes fading in, the control overlay fades in and
				// starts pulsing.
				StartCoroutine(DelayAction(5f,()=>{
					GameManager.instance.GameAPP.GameUI.ctlAdjust.FadeIn();
					GameManager.instance.GameAPP.GameUI.ctlAdjust.Blink();
				}));	
			});
		}
		public void ShowGuide2(){
			guide2Panel.gameObject.SetActive (true);
			DOTween.To (()=>guide2Panel.alpha,x=>guide2Panel.alpha = x,1,.5f);
		}
		public void ShowGuide3(){
			guide3Panel.gameObject.SetActive (true);
			DOTween.To (()=>guide3Panel.alpha,x=>guide3Panel.alpha = x,1,.5f);
		}
		public void CloseGuide1(){
			guide1Panel.gameObject.SetActive (false);
		}
		public void CloseGuide2(){
			guide2Panel.gameObject.SetActive (false);
		}
		public void CloseGuide3(){
			guide3Panel.gameObject.SetActive (false);
			GlobalVariable.isGuideMode = false;
			Destroy (gameObject);
		}
		private IEnumerator DelayAction(float delayTime,System.Action callback){
			yield return new WaitForSeconds (delayTime);
			callback ();
		}
	}
}
