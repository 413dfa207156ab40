// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service: not rebuilt. An ad loads
// at once and showing it prints what is shown.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("[ad] interstitial " + unitId + (loaded ? " shown" : " not loaded"));
            loaded = false;
        }
    }
}
