/*
 * Loads and shows Google Mobile Ads for the game from one object that lives across scene loads.
 * Awake keeps the first instance in the static field and destroys later copies. Start initializes
 * the SDK and requests a bottom smart banner, then an interstitial. Every load builds its request
 * through CreateAdRequest. Other scripts call ShowB, HideB and ShowInterstitial through the static
 * instance, and the ad events land in handlers that print what happened. Closing an interstitial
 * requests the next one, so one is usually loaded for the next call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;


public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and never cleared. Callers such as PlayerControl use it without a
    /// null check, so an object with this script must have woken before they ask for an ad.
    /// </summary>
    public static GoogleMobileAdsDemoScript instance;

	/// <summary>
	/// The two app id fields go to MobileAds.Initialize in Start. The two id fields below are ad
	/// unit ids, passed to the BannerView and InterstitialAd constructors.
	/// </summary>
	[Header ("Interstitial_AppID")]    
    public string appIdInterstial = string.Empty;

	[Header ("InterstitialID")]   
    public string androidInterstitialId = string.Empty;

	[Header ("Banner_AppID")]    
    public string appIdBanner = string.Empty;

	[Header ("BannerID")]   
    public string androidBannerId = string.Empty;

    /// <summary>
    /// Created in RequestBanner, which Start calls, and reused by ShowB and HideB. It stays null
    /// until then.
    /// </summary>
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    public static string OutputMessage
    {
        set { outputMessage = value; }
    }

    private static string outputMessage = string.Empty;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // The object survives scene changes, so the loaded banner and interstitial stay with
            // it. A copy coming from a reloaded scene takes the else branch and destroys its whole
            // GameObject, so instance keeps pointing at the survivor.
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

    }
    public void Start()
    {
       

        // Each ad type is requested right after the Initialize call with its own app id. The
        // interstitial is loaded here at startup so that the first ShowInterstitial can find one
        // ready.
        MobileAds.Initialize(appIdBanner);
        RequestBanner();
        MobileAds.Initialize(appIdInterstial);
        RequestInterstitial();
    }

    public void SetNonPersonalizeAds()
    {
        AdRequest request = new AdRequest.Builder().AddExtra("npa", "1").Build();
    }

    private AdRequest CreateAdRequest()
    {
        // Builds a new request on each call, so every LoadAd gets its own instance. Each one
        // carries the test devices, keyword, targeting values and extras listed below.
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .AddExtra("npa", "1")
            .Build();
    }

    private void RequestBanner()
    {
        // Clean up banner ad before creating a new one.
        if (bannerView != null)
        {
            // The old native view is destroyed before the field is overwritten. After that nothing
            // here holds a reference to it.
            bannerView.Destroy();
        }
        // Create a banner at the bottom of the screen.
        bannerView = new BannerView(androidBannerId, AdSize.SmartBanner, AdPosition.Bottom);

        // Register for banner ad events.
        bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Banner events only print, and a failed load is not retried. The banner stays empty until
        // RequestBanner or ShowB loads again.
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        bannerView.OnAdOpening += this.HandleAdOpened;
        bannerView.OnAdClosed += this.HandleAdClosed;
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        // Load the banner with the request.
        bannerView.LoadAd(CreateAdRequest());

    }

    public void ShowB()
    {

        // Reloads the existing view and shows it again after HideB, so RequestBanner must have run first.
        bannerView.LoadAd(CreateAdRequest());
        bannerView.Show();
      


    }
    public void HideB()
    {

      

        // Hide keeps the loaded view, so ShowB can bring it back. Like ShowB, it needs
        // RequestBanner to have run, since bannerView is used without a check.
        bannerView.Hide();



    }

    private void RequestInterstitial()
    {
        // Clean up interstitial before using it
        if (interstitial != null)
        {
            // This method runs again from HandleInterstitialClosed after every showing. The spent
            // ad is destroyed before a new InterstitialAd replaces the field and its handlers.
            interstitial.Destroy();
        }

        // Create an interstitial.
        interstitial = new InterstitialAd(androidInterstitialId);

        // Register for ad events.
        interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Only the close handler does more than print; it starts the next load.
        interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += this.HandleInterstitialOpened;
        interstitial.OnAdClosed += this.HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());

    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-3940256099942544/8691691433";

        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }

    public void ShowInterstitial()
    {
        // An interstitial shows only once, so a fresh one is requested when it closes. If
        // none is loaded, the call only logs and shows nothing.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");

        }
    }

    private void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        else
        {
            print("Reward based video ad is not ready yet");

        }
    }


    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    /// <summary>
    /// args.Message carries the SDK's reason for the failed banner load.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback handlers

    /// <summary>
    /// Interstitial handlers log, and closing one requests the next; showing an ad never pauses or
    /// resumes the game.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed interstitial load is only logged. IsLoaded stays false, so ShowInterstitial
        // prints instead of showing until something calls RequestInterstitial again.
        print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        // Reloading right after the close lets the next ShowInterstitial find a loaded ad. Without
        // it, IsLoaded would stay false after the first showing.
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region NativeExpress AdView callback handlers

    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLoaded event received");
    }
    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdLeftApplication event received");
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// Reward carries the reward type and amount from the ad. They are only printed; no reward is
    /// granted to the player here.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion
}
