// Stand-in for Fyber FairBid's listener interfaces and impression data, with the methods the game implements.
namespace Fyber
{
    public class ImpressionData
    {
    }

    public interface BannerListener
    {
        void OnError(string placementId, string error);
        void OnLoad(string placementId);
        void OnShow(string placementId, ImpressionData impressionData);
        void OnClick(string placementId);
        void OnRequestStart(string placementId);
    }

    public interface InterstitialListener
    {
        void OnShow(string placementId, ImpressionData impressionData);
        void OnClick(string placementId);
        void OnHide(string placementId);
        void OnShowFailure(string placementId, ImpressionData impressionData);
        void OnAvailable(string placementId);
        void OnUnavailable(string placementId);
        void OnRequestStart(string placementId);
    }

    public interface RewardedListener
    {
        void OnShow(string placementId, ImpressionData impressionData);
        void OnClick(string placementId);
        void OnHide(string placementId);
        void OnShowFailure(string placementId, ImpressionData impressionData);
        void OnAvailable(string placementId);
        void OnUnavailable(string placementId);
        void OnCompletion(string placementId, bool userRewarded);
        void OnRequestStart(string placementId);
    }
}
