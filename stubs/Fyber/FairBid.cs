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
            // a fresh start forgets ads of an earlier scene
            Interstitial.Available.Clear();
            Rewarded.Available.Clear();
            Banner.Shown.Clear();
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
        internal static readonly HashSet<string> Shown = new HashSet<string>();

        public static void SetBannerListener(BannerListener listener)
        {
            _listener = listener;
        }

        public static void Show(string placementId)
        {
            _listener?.OnRequestStart(placementId);
            _listener?.OnLoad(placementId);
            Shown.Add(placementId);
            Console.WriteLine("[Ads] Banner shown: " + placementId);
            _listener?.OnShow(placementId, new ImpressionData());
        }

        public static void Destroy(string placementId)
        {
            if (Shown.Remove(placementId))
                Console.WriteLine("[Ads] Banner removed: " + placementId);
        }
    }

    public static class Interstitial
    {
        internal static readonly HashSet<string> Available = new HashSet<string>();
        private static InterstitialListener _listener;

        public static void SetInterstitialListener(InterstitialListener listener)
        {
            _listener = listener;
        }

        public static void Request(string placementId)
        {
            _listener?.OnRequestStart(placementId);
            Available.Add(placementId);
            _listener?.OnAvailable(placementId);
        }

        public static bool IsAvailable(string placementId)
        {
            return Available.Contains(placementId);
        }

        public static void Show(string placementId)
        {
            if (!Available.Contains(placementId))
            {
                _listener?.OnShowFailure(placementId, new ImpressionData());
                return;
            }
            Console.WriteLine("[Ads] Interstitial shown: " + placementId);
            _listener?.OnShow(placementId, new ImpressionData());
            _listener?.OnHide(placementId);
        }
    }

    public static class Rewarded
    {
        internal static readonly HashSet<string> Available = new HashSet<string>();
        private static RewardedListener _listener;

        public static void SetRewardedListener(RewardedListener listener)
        {
            _listener = listener;
        }

        public static void Request(string placementId)
        {
            _listener?.OnRequestStart(placementId);
            Available.Add(placementId);
            _listener?.OnAvailable(placementId);
        }

        public static bool IsAvailable(string placementId)
        {
            return Available.Contains(placementId);
        }

        public static void Show(string placementId)
        {
            if (!Available.Contains(placementId))
            {
                _listener?.OnShowFailure(placementId, new ImpressionData());
                return;
            }
            Console.WriteLine("[Ads] Rewarded video shown: " + placementId);
            _listener?.OnShow(placementId, new ImpressionData());
            _listener?.OnCompletion(placementId, true);
            _listener?.OnHide(placementId);
        }
    }
}
