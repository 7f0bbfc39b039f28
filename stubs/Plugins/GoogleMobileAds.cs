// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network here. An interstitial loads at once
// from its request; showing it uses it up (a new load is needed for the next showing) and is recorded host side.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> TestDevices { get; private set; }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest { TestDevices = new List<string>(testDevices) };
            }
        }
    }

    public class InterstitialAd
    {
        /// <summary>Host side: the ad unit id of every interstitial shown, in order (clear it between tests).</summary>
        public static readonly List<string> showings = new List<string>();

        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = request != null;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Shows a loaded ad once; an ad not loaded is not shown.</summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            showings.Add(adUnitId);
            Console.WriteLine("[Ads] interstitial shown: " + adUnitId);
        }
    }
}
