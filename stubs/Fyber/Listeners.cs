// Stand-in for Fyber FairBid's listener interfaces and impression data, with the methods the stand-in calls.
namespace Fyber
{
    /// <summary>
    /// Empty here, unlike FairBid's ImpressionData, which carries the impression's revenue and
    /// network details.
    /// </summary>
    public class ImpressionData
    {
    }

    public interface BannerListener
    {
        void OnRequestStart(string placementId);
        void OnLoad(string placementId);
        void OnShow(string placementId, ImpressionData impressionData);
    }

    public interface AdListener
    {
        void OnRequestStart(string placementId);
        void OnAvailable(string placementId);
        void OnShow(string placementId, ImpressionData impressionData);
        void OnShowFailure(string placementId, ImpressionData impressionData);
        void OnHide(string placementId);
    }

    public interface InterstitialListener : AdListener
    {
    }

    public interface RewardedListener : AdListener
    {
        void OnCompletion(string placementId, bool userRewarded);
    }
}
