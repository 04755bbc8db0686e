using UnityEngine;

/// <summary>
/// Requests one bottom banner each time this component starts.
/// </summary>
public class ads : MonoBehaviour
{
    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        // Logs the unit id so the one in use shows in the device log.
        Debug.Log("adUnitId = " + adUnitId);
        // Create a 320x50 banner at the bottom of the screen.
        GoogleMobileAds.Api.BannerView banner = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);

        // Create an empty ad request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Load the banner with the request.
        banner.LoadAd(request);
    }

    void Start()
    {
        RequestBanner();
    }
}
