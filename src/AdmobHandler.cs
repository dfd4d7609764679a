/*
 * Shows Google Mobile Ads banner and interstitial ads and revives the player after an interstitial
 * is closed. On Start the component registers itself as the static instance, then creates a top
 * smart banner and an interstitial, loading both with the same keyword request. The banner is
 * shown only once it reports loaded. Callers check IsAdLoaded and then call ShowInterstitial.
 * Closing the interstitial schedules the revive, restart sound and background music half a second
 * later, and immediately loads a replacement ad. OnDestroy releases whichever ads exist.
 */
using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace FENTEDOR.Game.DDC
{
    public class AdmobHandler : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, so it stays null until this component's first Start has run.
        /// </summary>
        public static AdmobHandler instance = null;

        private BannerView bannerView;
        /// <summary>
        /// Replaced on every RequestInterstitial, so it always refers to the most recently
        /// requested ad.
        /// </summary>
        private InterstitialAd interstitial;

        void Start()
        {
            // Unity runs every Awake before any Start, so another script's Awake can still read
            // null here.
            instance = this;
            RequestBanner();
            RequestInterstitial();
        }

        void OnDestroy()
        {
            Debug.Log("Destroy Banner View...");
            if (this.bannerView != null)
            {
                this.bannerView.Destroy();
            }
            if (this.interstitial != null)
            {
                this.interstitial.Destroy();
            }
        }

        private void RequestBanner()
        {
            string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

            // Create a smart banner at the top of the screen.
            this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
            // Register for ad events.
            this.bannerView.OnAdLoaded += this.HandleAdLoaded;
            // HandleAdFailedToLoad is empty, so a banner that fails to load stays hidden and is
            // not requested again.
            this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
            // Load a banner ad.
            this.bannerView.LoadAd(this.CreateAdRequest());
        }

        private void RequestInterstitial()
        {
            string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

            // The interstitial already shown is released before the next one replaces it.
            if (this.interstitial != null)
            {
                this.interstitial.Destroy();
            }
            // Create an interstitial.
            this.interstitial = new InterstitialAd(adUnitId);
            // Register for ad events.
            this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
            this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
            // The close event is what drives the revive and the loading of the next interstitial.
            this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
            // Load an interstitial ad.
            this.interstitial.LoadAd(this.CreateAdRequest());
        }

        // Returns an ad request with custom ad targeting.
        private AdRequest CreateAdRequest()
        {
            // The same request shape is used for the banner and for every interstitial.
            return new AdRequest.Builder()
                .AddKeyword("game")
                .AddExtra("color_bg", "9B30FF")
                .Build();
        }

        public bool IsAdLoaded()
        {
            return interstitial.IsLoaded();
        }

        public void ShowInterstitial()
        {
            // When the ad is not ready, nothing is shown and no new load is started here, only a
            // log line.
            if (this.interstitial.IsLoaded())
            {
                this.interstitial.Show();
            }
            else
            {
                MonoBehaviour.print("Interstitial is not ready yet");
            }
        }


        #region callback
        public void HandleAdLoaded(object sender, EventArgs args)
        {
            // The banner becomes visible only after its load has succeeded.
            bannerView.Show();
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
        }

        public void HandleAdClosed(object sender, EventArgs args)
        {
        }

        public void HandleAdLeftApplication(object sender, EventArgs args)
        {
        }

        public void HandleInterstitialLoaded(object sender, EventArgs args)
        {
        }

        public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
        }

        public void HandleInterstitialOpened(object sender, EventArgs args)
        {
        }

        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            // The coroutine runs on this MonoBehaviour, so the revive depends on this object
            // staying active for the 0.5 s wait.
            StartCoroutine(DelayAction(0.5f, () =>
            {
                GameManager.instance.GameAPP.PlayerCtl.RevivePlayer();
                AudioManager.Play(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_RESTART));
                AudioManager.PlayMusic(AudioResource.instance.GetAudioClip(Constants.AUDIOCLIP_BGMUSIC), 0.5f);
            }));

            // Runs before the delayed revive, and RequestInterstitial destroys the closed ad
            // before creating its replacement.
            RequestInterstitial();
        }

        public void HandleInterstitialLeftApplication(object sender, EventArgs args)
        {
        }
        #endregion

        /// <summary>
        /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the callback never runs.
        /// </summary>
        IEnumerator DelayAction(float delayTime, Action callback)
        {
            yield return new WaitForSeconds(delayTime);
            callback();
        }
    }
}
