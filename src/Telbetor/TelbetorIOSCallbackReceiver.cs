/*
 * Turns string messages into typed events. Each public method takes one string, the shape that
 * Unity's UnitySendMessage delivers, and raises the matching event on this component. These events
 * are the component's own instances, separate from TelbetorPromo's static fields of the same
 * names.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Telbetor
{
    internal class TelbetorIOSCallbackReceiver : MonoBehaviour
    {
        public TelbetorPromo.OnGDPRResult onGDPRResult = new TelbetorPromo.OnGDPRResult();
        public TelbetorPromo.OnPromotionResult onPromotionResult = new TelbetorPromo.OnPromotionResult();
        public UnityEvent onPromotionClosed = new UnityEvent();
        public TelbetorPromo.OnErrorRaised onErrorRaised = new TelbetorPromo.OnErrorRaised();
        public UnityEvent onSquareReady = new UnityEvent();

        public void InterstitielDidLoad(string value)
        {
            if (onPromotionResult != null)
            {
                // bool.Parse accepts "true" or "false" in any letter case, so "True" yields
                // PROMOTION_LOADED_WITH_VIDEO. Any other text throws before the event is raised.
                var withVideo = bool.Parse(value);
                onPromotionResult.Invoke(new TelbetorPromo.OnPromotionResultArgs(withVideo ? TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_LOADED_WITH_VIDEO : TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_LOADED));
            }
        }

        public void InterstitielDidFailToLoad(string value)
        {
            // The message text is ignored, and every load failure reports
            // PROMOTION_FAILED_UNDEFINED_ERROR.
            if (onPromotionResult != null)
            {
                onPromotionResult.Invoke(new TelbetorPromo.OnPromotionResultArgs(TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_FAILED_UNDEFINED_ERROR));
            }
        }

        public void InterstitielDidClose(string value)
        {
            if (onPromotionClosed != null)
            {
                onPromotionClosed.Invoke();
            }
        }

        public void IsGdpr(string value)
        {
            if (onGDPRResult != null)
            {
                // Parses the text the same way as InterstitielDidLoad: "false" gives
                // HasBeenAccepted false, and text that can't be parsed throws.
                onGDPRResult.Invoke(new TelbetorPromo.OnGDPRResultArgs(bool.Parse(value)));
            }
        }

        public void SquareIsReady(string value)
        {
            if (onSquareReady != null)
            {
                onSquareReady.Invoke();
            }
        }
    }
}
