/*
 * Wraps Google Mobile Ads for a Unity scene: a bottom banner, three interstitial slots that share
 * one unit id, and a rewarded video that grants coins. Start initializes the SDK, stores this
 * component in the static admobAds, and preloads the first interstitial and the rewarded video.
 * Showing an interstitial picks the first loaded slot in the order interstitial, interstitial2,
 * interstitial0, then reloads another slot so a spare keeps loading. The caller's callback goes
 * into OnEventTrg. It runs at once when nothing was shown. Otherwise it runs on ad close or after
 * a 2-second timeout, whichever comes first, because each path clears bShowAdmobIng before
 * invoking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdmobAds : MonoBehaviour
{
    /// <summary>
    /// Read from AdsIds when the class is first used; the banner and all three interstitial slots
    /// load this unit.
    /// </summary>
    public static string BANNERID = AdsIds.admobBannerId;
    public static string INTERSID = AdsIds.admobFullId;

    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static AdmobAds admobAds = null;
    public RewardBasedVideoAd rewardBasedVideo;


    //banner
    public static BannerView _bannerView=null;
    //Interstital
    private static InterstitialAd interstitial = null;
    private static InterstitialAd interstitial2 = null;
    private static InterstitialAd interstitial0 = null;


    /// <summary>
    /// True from a successful interstitial Show until the callback fires; the close handler and the
    /// timeout both check it so only one of them invokes OnEventTrg.
    /// </summary>
    public static bool bShowAdmobIng=false;
    // Use this for initialization
    void Start()
    {


        MobileAds.Initialize("YOUR_ADMOB_APP_ID");//for Unity
        admobAds = this;
        
        loadAdMobInterstitial();

        loadAdMobRewardVideo();
    }
    public void loadAdMobRewardVideo()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Removing before adding keeps one subscription on the shared RewardBasedVideoAd.Instance
        // even if this method runs repeatedly.
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, AdsIds.admobRewardId);
    }
    public void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args)
    {
        // Each reward event adds 5000 coins, then requests the next video so one is pending.
        GameInterface.gameInterface.AddCoins(5000);
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, AdsIds.admobRewardId);
    }

    /// <summary>
    /// Returns true only when a loaded video was shown; either way a new load is requested right
    /// away.
    /// </summary>
    public bool ShowAdMobRewardVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            Debug.Log("ShowAdMobRewardVideoShowAdMobRewardVideoShowAdMobRewardVideo");
            rewardBasedVideo.Show();
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, AdsIds.admobRewardId);
            return true;
        }
        else
        {
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, AdsIds.admobRewardId);
            return false;
        }
    }

    public void showBanner()
    {
        try
        {
            // Every call builds a new BannerView and replaces the static reference; any exception
            // from creating or loading it is caught and ignored.
            _bannerView = new BannerView(BANNERID, AdSize.Banner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            _bannerView.LoadAd(request);
        }
        catch (Exception)
        {

        }
    }
    public void displayAdmobBanner()
    {
        // Does nothing until showBanner has created a banner; hideAdmobBanner follows the same
        // rule.
        if (_bannerView != null)
        {
            _bannerView.Show();
        }
    }
    public void hideAdmobBanner()
    {
        if (_bannerView != null)
        {
            _bannerView.Hide();
        }
    }

    public void loadAdmob()
    {
        // Reloads only the first slot, and only when none of the three slots is ready.
        if (!CheckInterstitialLoaded())
        {
            loadAdMobInterstitial();
        }
    }
    public bool CheckInterstitialLoaded()
    {
        if (interstitial.IsLoaded())
            return true;
        if (interstitial2 != null &&interstitial2.IsLoaded())
            return true;
        if (interstitial0 != null && interstitial0.IsLoaded())
            return true;
        return false;
    }
    /// <summary>
    /// Example: the first slot is loaded, so it is shown, interstitial2 starts loading, the timeout
    /// starts, and the call returns true; with nothing loaded, interstitial0 starts loading, the
    /// callback runs immediately, and the call returns false.
    /// </summary>
    public bool showAdMobInterstitial(System.Action action)
    {
        bShowAdmobIng = false;
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            loadAdMobInterstitial2();
            bShowAdmobIng = true;
        }
        else if (interstitial2 != null && interstitial2.IsLoaded())
        {
            interstitial2.Show();
            loadAdMobInterstitial();
            bShowAdmobIng = true;
        }
        else if (interstitial0 != null && interstitial0.IsLoaded())
        {
            interstitial0.Show();
            loadAdMobInterstitial();
            bShowAdmobIng = true;
        }
        else
        {
            loadAdMobInterstitial0();
            bShowAdmobIng = false;
        }
        // The callback is stored after a slot is chosen and before the timeout starts or the
        // immediate invoke, so both paths see this call's action.
        InitEvent(action);
        if (bShowAdmobIng)
        {
            // Stopping by name before starting leaves only one timeout running when shows happen
            // in quick succession.
            StopCoroutine("CheckTimeOut");
            StartCoroutine("CheckTimeOut");
        }
        else
        {
            if (OnEventTrg != null)
                OnEventTrg.Invoke();
        }
        return bShowAdmobIng;
    }
    /// <summary>
    /// Follows the same steps and return value as showAdMobInterstitial.
    /// </summary>
    public bool showAdMobInterstitialOnly(System.Action action)
    {
        bShowAdmobIng = false;
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            loadAdMobInterstitial2();
            bShowAdmobIng = true;
        }
        else if (interstitial2 != null && interstitial2.IsLoaded())
        {
            interstitial2.Show();
            loadAdMobInterstitial();
            bShowAdmobIng = true;
        }
        else if (interstitial0 != null && interstitial0.IsLoaded())
        {
            interstitial0.Show();
            loadAdMobInterstitial();
            bShowAdmobIng = true;
        }
        else
        {
            loadAdMobInterstitial0();
            bShowAdmobIng = false;
        }
        InitEvent(action);
        if (bShowAdmobIng)
        {
            StopCoroutine("CheckTimeOut");
            StartCoroutine("CheckTimeOut");
        }
        else
        {
            if (OnEventTrg != null)
                OnEventTrg.Invoke();
        }
        return bShowAdmobIng;
    }


    public void loadAdMobInterstitial()
    {
        // The previous ad object in this slot is destroyed before a fresh one is created and
        // loaded.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(INTERSID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        // The close handler is attached to each new ad object, so every slot instance carries
        // exactly one subscription.
        interstitial.OnAdClosed += HandleOnAdClosed;
    }

    public void loadAdMobInterstitial2()
    {
        if (interstitial2 != null)
            interstitial2.Destroy();
        interstitial2 = new InterstitialAd(INTERSID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial2.LoadAd(request);
        interstitial2.OnAdClosed += HandleOnAdClosed;
    }
    public void loadAdMobInterstitial0()
    {
        if (interstitial0 != null)
            interstitial0.Destroy();
        interstitial0 = new InterstitialAd(INTERSID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial0.LoadAd(request);
        interstitial0.OnAdClosed += HandleOnAdClosed;
    }
    public void InitEvent(System.Action action)
    {
        OnEventTrg = action;
    }
    /// <summary>
    /// Polls every 0.2 seconds; if bShowAdmobIng is still true once 2 seconds have passed, it
    /// clears the flag and runs the callback, so the caller continues even when no close event
    /// arrives.
    /// </summary>
    IEnumerator CheckTimeOut()
    {
        float time = Time.time;
        while (bShowAdmobIng)
        {
            if (Time.time - time >= 2)
            {
                if (bShowAdmobIng && OnEventTrg != null)
                {
                    bShowAdmobIng = false;
                    OnEventTrg.Invoke();
                    Debug.Log("CheckTimeOut OnEventTrg");
                }
                break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        // A close that arrives after the timeout has already fired finds the flag cleared and does
        // nothing.
        if (bShowAdmobIng)
        {
            if (OnEventTrg != null)
            {
                bShowAdmobIng = false;
                OnEventTrg.Invoke();
                Debug.Log("HandleOnAdClosed +OnEventTrg");
            }
        }
    }
    /// <summary>
    /// Holds the action from the latest InitEvent call; every show call overwrites it.
    /// </summary>
    private System.Action OnEventTrg;
}
