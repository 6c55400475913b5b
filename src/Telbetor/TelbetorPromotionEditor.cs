using System;
using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// Prints each call and answers as a device that has no promotion to show, outside the GDPR
    /// countries; answers are queued for Update like the Android ones.
    /// </summary>
    internal class TelbetorPromotionEditor : TelbetorPromotionInterface
    {
        public void Initialize()
        {
            Debug.Log("[Telbetor] Initialize");
        }

        public void ShowTelbetorPromo(Action onClosed, Action<int> onResult)
        {
            Debug.Log("[Telbetor] ShowTelbetorPromo: no promotion");
            UnityMainThreadExecuter.Instance.RunInUpdate(() =>
            {
                Debug.Log("[Telbetor] promotion result: PROMOTION_FAILED_UNDEFINED_ERROR");
                onResult((int)TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_FAILED_UNDEFINED_ERROR);
            });
        }

        public void ShowGDPR(Action<bool> onResult)
        {
            Debug.Log("[Telbetor] ShowGDPR");
            UnityMainThreadExecuter.Instance.RunInUpdate(() =>
            {
                Debug.Log("[Telbetor] GDPR result: refused");
                onResult(false);
            });
        }

        public bool IsInGDPRCountry()
        {
            Debug.Log("[Telbetor] IsInGDPRCountry: false");
            return false;
        }

        public void RemoveSquare()
        {
            Debug.Log("[Telbetor] RemoveSquare");
        }
    }
}
