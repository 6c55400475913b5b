// Stand-in for Fyber FairBid's ad mediation: a requested ad becomes available at once and stays so (always filled);
// banners show and go. Each prints what the screen would show.
using System;
using System.Collections.Generic;

namespace Fyber
{
    public static class FairBid
    {
        public static void Start(string appId)
        {
            Console.WriteLine("[Ads] FairBid started: " + appId);
        }

        public static void ShowTestSuite()
        {
            Console.WriteLine("[Ads] Test suite shown");
        }
    }

    public static class Banner
    {
        private static BannerListener _listener;
        private static readonly HashSet<string> _shown = new HashSet<string>();

        public static void SetBannerListener(BannerListener listener)
        {
            _listener = listener;
        }

        public static void Show(string placementId)
        {
            // Request, load and show all fire within this call, whereas FairBid loads a banner
            // asynchronously and reports it later.
            _listener?.OnRequestStart(placementId);
            _listener?.OnLoad(placementId);
            _shown.Add(placementId);
            Console.WriteLine("[Ads] Banner shown: " + placementId);
            _listener?.OnShow(placementId, new ImpressionData());
        }

        public static void Destroy(string placementId)
        {
            if (_shown.Remove(placementId))
                Console.WriteLine("[Ads] Banner removed: " + placementId);
        }
    }

    // The placements of one ad format: requested ones are available; a show runs the listener's show and hide.
    internal class Placements
    {
        private readonly string _format;
        private readonly HashSet<string> _available = new HashSet<string>();
        internal AdListener Listener;

        internal Placements(string format)
        {
            _format = format;
        }

        internal void Request(string placementId)
        {
            Listener?.OnRequestStart(placementId);
            // Fills every request at once, before Request returns, whereas FairBid answers only
            // after fetching an ad over the network.
            _available.Add(placementId);
            Listener?.OnAvailable(placementId);
        }

        internal bool IsAvailable(string placementId)
        {
            return _available.Contains(placementId);
        }

        internal void Show(string placementId, Action watched = null)
        {
            if (!IsAvailable(placementId))
            {
                Listener?.OnShowFailure(placementId, new ImpressionData());
                return;
            }
            Console.WriteLine("[Ads] " + _format + " shown: " + placementId);
            Listener?.OnShow(placementId, new ImpressionData());
            watched?.Invoke();
            Listener?.OnHide(placementId);
        }
    }

    public static class Interstitial
    {
        private static readonly Placements _ads = new Placements("Interstitial");

        public static void SetInterstitialListener(InterstitialListener listener)
        {
            _ads.Listener = listener;
        }

        public static void Request(string placementId)
        {
            _ads.Request(placementId);
        }

        public static bool IsAvailable(string placementId)
        {
            return _ads.IsAvailable(placementId);
        }

        public static void Show(string placementId)
        {
            _ads.Show(placementId);
        }
    }

    public static class Rewarded
    {
        private static readonly Placements _ads = new Placements("Rewarded video");

        public static void SetRewardedListener(RewardedListener listener)
        {
            _ads.Listener = listener;
        }

        public static void Request(string placementId)
        {
            _ads.Request(placementId);
        }

        public static bool IsAvailable(string placementId)
        {
            return _ads.IsAvailable(placementId);
        }

        public static void Show(string placementId)
        {
            // Always reports the reward as earned, whereas FairBid passes userRewarded as false
            // when the video was not completed.
            _ads.Show(placementId, () => ((RewardedListener)_ads.Listener)?.OnCompletion(placementId, true));
        }
    }
}
