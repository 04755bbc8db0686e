/*
 * Runs ads, sharing and store links, and the cooldown on the level-skip buttons. Start initializes
 * Unity Ads and loads a Google Mobile Ads interstitial, which ShowIntersitial shows only after at
 * least two calls since the last time it was shown. SkipLevel plays a Unity Ads video and skips
 * the level through GameManager. Update then counts down TimeForSkip seconds on two labels before
 * re-enabling the buttons. Share builds an Android send intent through the Java bridge, with texts
 * chosen by system language.
 */
using Assets.Scripts.Core;
using GoogleMobileAds.Api;

using System;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SocialController : MonoBehaviour
{
    /// <summary>
    /// Singleton; a second instance removes its own component in Awake rather than the GameObject.
    /// </summary>
    public static SocialController Initiates;


    public Image ImageButtonWin;
    public Image ImageButtonFail;

    public Text TextViewTimerForSkipLevelFail;
    public Text TextViewTimerForSkipLevelWin;

    // ads
    private BannerView bannerView;
    private InterstitialAd interstitial;

    /// <summary>
    /// Cooldown length, in seconds, after a skip.
    /// </summary>
    public float TimeForSkip = 30;
    public bool RdyToSkipLevel = true;
    public float _currentTimeForSkipLevel = 0;

    public float TimeForIntersitial = 30;
    private float _currentTime = 0;
    public bool _rdyForIntersitial = false;


    public static readonly string AA_banner_gp = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static readonly string AA_ini_gp = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    public static readonly string unityads_id = "YOUR_UNITY_ADS_GAME_ID";

    public static readonly string packageId = "com.valbefen.aa3d";


    /// <summary>
    /// Calls since the last interstitial was shown; it is reset only when one is actually shown.
    /// </summary>
    private int interstitialCounting = 0;


    // Sharing

    public Texture2D Texture2DForSharing;


    public string HeaderForSharingEnglish = "AA 3D";
    public string ContentForSharingEnglish = "Enjoy cool addictive game AA 3D! https://share.example/aa3d#aa #3d #android #games #fun #vsco #love #arcade #valbefenapps #cat #kitty ";

    public string HeaderForSharingRussia = "AA 3D";
    public string ContentForSharingRussia = "Сколько палок ты сможешь в нее кинуть? Побей мой рекорд в игре AA 3D! https://share.example/aa3d #aa #3d #android #games #fun #vsco #love #arcade #valbefenapps #cat #kitty ";


    public void Awake()
    {
        if (Initiates == null)
            Initiates = this;
        else if (!Initiates.Equals(this))
            Destroy(this);
    }

    // Use this for initialization
    private void Start()
    {
        ImageButtonWin.enabled = true;
        ImageButtonFail.enabled = true;

        TextViewTimerForSkipLevelFail.text = string.Empty;
        TextViewTimerForSkipLevelWin.text = string.Empty;


        // The second argument turns test mode off.
        Advertisement.Initialize(unityads_id, false);


        interstitial = new InterstitialAd(AA_ini_gp);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        // Called from Start, this only raises the counter to 1, so no interstitial shows at
        // launch.
        ShowIntersitial();
    }

    private void RequestInterstitial()
    {
        string adUnitId = AA_ini_gp;
        InterstitialAd interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void RequestBanner()
    {
        // Each run schedules the next one by name 5 seconds later.
        Invoke("RequestBanner", 5);
        Debug.Log("RequestBanner");
        string adUnitId = AA_banner_gp;

        BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void SkipLevel()
    {
        // During the cooldown the call does nothing. If no video is ready, a hint sound plays and
        // the cooldown does not start.
        if (RdyToSkipLevel)
        {
            if (Advertisement.isReady())
            {
                ShowUnity3DAds();
                RdyToSkipLevel = false;

                ImageButtonWin.enabled = false;
                ImageButtonFail.enabled = false;

                _currentTimeForSkipLevel = 0;

                // The skip runs right after Show is called, without waiting for the video to end.
                GameManager.Initiates.SkipLevel();
            }
            else
                SoundController.Initiates.Play("Hint");
        }
    }


    public void ShowIntersitial()
    {
        interstitialCounting++;
        // Example: call 1 does nothing; call 2 shows the ad if it is loaded. Otherwise it reloads,
        // and because the counter stays at 2 or more, the next call tries again.
        if (interstitialCounting >= 2)
        {
            if (interstitial.IsLoaded())
            {
                interstitialCounting = 0;
                interstitial.Show();
            }
            else
            {
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
            }
        }
    }


    public void Share()
    {
        // A Russian system language selects the Russian texts; every other language gets the
        // English ones.
        bool russian = Application.systemLanguage == SystemLanguage.Russian;

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // The Intent setters return the intent, which is why these calls are typed as
        // AndroidJavaObject.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),
            russian ? HeaderForSharingRussia : HeaderForSharingEnglish);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),
            russian ? ContentForSharingRussia : ContentForSharingEnglish);

        // The intent is started from Unity's current Android activity, so this path works only on
        // Android.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void Rate()
    {
        // The market scheme opens the store app page for packageId.
        Application.OpenURL("market://details?id=" + packageId);
    }

    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ValbeFen+Apps");
    }

    public void NoAdsInApp()
    {
    }

    public void ShowUnity3DAds()
    {
        if (Advertisement.isReady())
        {
            Advertisement.Show();
        }
    }

    private void Update()
    {
        if (!RdyToSkipLevel)
        {
            _currentTimeForSkipLevel += Time.deltaTime;
            // The remaining time is truncated: 30 minus 12.7 shows as 17.
            TextViewTimerForSkipLevelFail.text = string.Empty + (int) (TimeForSkip - _currentTimeForSkipLevel);
            TextViewTimerForSkipLevelWin.text = string.Empty + (int) (TimeForSkip - _currentTimeForSkipLevel);
            // Once the timer passes TimeForSkip, skipping is allowed again and the labels and
            // buttons are reset.
            if (_currentTimeForSkipLevel > TimeForSkip)
            {
                RdyToSkipLevel = true;
                TextViewTimerForSkipLevelFail.text = string.Empty;

                ImageButtonWin.enabled = true;
                ImageButtonFail.enabled = true;

                TextViewTimerForSkipLevelWin.text = string.Empty;
            }
        }

        _rdyForIntersitial = true;
    }
}
