// Stand-in for the ad plugin's public classes. There is no ad network: loading makes an ad ready,
// showing an interstitial uses it up, and each outward effect is printed. The work goes through
// the plugin's own client interfaces (src/GoogleMobileAds/Common/IAdInterfaces.cs).
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private readonly int _width, _height;

        public AdSize(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public override string ToString() => _width + "x" + _height;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        private readonly IGoogleMobileAdsBannerClient _client = new StandInAdClient();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            _client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) => _client.LoadAd(request);
    }

    public class InterstitialAd
    {
        private readonly IGoogleMobileAdsInterstitialClient _client = new StandInAdClient();

        public InterstitialAd(string adUnitId)
        {
            _client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) => _client.LoadAd(request);

        public bool IsLoaded() => _client.IsLoaded();

        public void Show() => _client.ShowInterstitial();
    }
}

namespace GoogleMobileAds.Common
{
    internal class StandInAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        private string _banner;
        private bool _loaded;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) => _banner = adSize + " banner at " + position;

        public void CreateInterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
            Console.WriteLine("[ads] " + (_banner ?? "interstitial") + " loaded");
        }

        public bool IsLoaded() => _loaded;

        public void ShowInterstitial()
        {
            if (!_loaded) return;
            _loaded = false;
            Console.WriteLine("[ads] interstitial shown");
        }

        public void ShowBannerView() => Console.WriteLine("[ads] " + _banner + " shown");

        public void HideBannerView() => Console.WriteLine("[ads] " + _banner + " hidden");

        public void DestroyBannerView() => _loaded = false;

        public void DestroyInterstitial() => _loaded = false;

        public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey)
        {
        }
    }
}
