/*
 * Runs the game's mobile ads. At start it initializes the ads SDK, loads an interstitial and a
 * rewarded video, and publishes itself through the static Instance. Scene loads trigger
 * interstitials: the loading scene always does, and the main menu does only after a five-second
 * startup wait. A call that finds no loaded interstitial starts a fresh load for the next try. A
 * completed rewarded video sets full mana on a sibling component, and the banner methods replace
 * or remove a single top banner.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdManager : MonoBehaviour
{
    public string appId;
    public string rewardedId;
    public string interstitialId;
    public string bannerId;

    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;

    bool canShowAd;

    public static AdManager Instance { get; set; }

    void Start()
    {
        Instance = this;
        MobileAds.Initialize(appId);

        // RewardBasedVideoAd.Instance is one shared object, so handlers attached to it stay
        // attached across every load.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedId);

        // AD REQUEST
        AdRequest request = new AdRequest.Builder().Build();

        // ON START UP LOAD INTERSTITIAL AND REWARD BASED ADS
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(request);

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, rewardedId);

        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad click leaves the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // PREVENT FALSE ADS
        canShowAd = false;
        // Main-menu loads show nothing until WaitToShowAd sets canShowAd after five seconds.
        StartCoroutine(WaitToShowAd());
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (canShowAd)
        {
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                StartCoroutine(VideoDelay());
            }
        }

        // The loading scene shows ads whatever canShowAd holds. Both checks read the active scene
        // rather than the scene argument.
        if (SceneManager.GetActiveScene().name == "LoadingScene")
        {
            StartCoroutine(VideoDelay());
        }
    }

    /// <summary>
    /// Calls ShowVideo at 0.1 s and again about 1.3 s after starting. If the first call finds no
    /// loaded interstitial it starts a reload, and the second call shows that ad only if it has
    /// finished loading.
    /// </summary>
    public IEnumerator VideoDelay()
    {
        yield return new WaitForSeconds(0.1f);
        ShowVideo();
        yield return new WaitForSeconds(1.2f);
        ShowVideo();
    }

    public IEnumerator WaitToShowAd()
    {
        yield return new WaitForSeconds(5);
        canShowAd = true;
    }

    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        // Destroying the previous banner first keeps one banner alive. Each call requests a new
        // ad.
        bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Top);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void RemoveBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    public void ShowVideo()
    {
        // When noAds is set on the SaveData component of this GameObject, no interstitial is shown
        // and none is reloaded.
        if (!GetComponent<SaveData>().noAds)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
            else
            {
                // An interstitial that has not loaded is destroyed and replaced with a freshly
                // requested one, so a later call can show it.
                interstitial.Destroy();
                interstitial = new InterstitialAd(interstitialId);
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
            }
        }
    }

    public void RewardVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedId);
            // Handlers are removed before they are added again on every reload, so retries keep one
            // subscription to the same shared video instance.
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward is granted by setting fullMana on the WarExtras component of this GameObject.
        GetComponent<WarExtras>().fullMana = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
}
