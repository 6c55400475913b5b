/*
 * Base component for reacting to TelbetorPromo's static events: subclasses override only the empty
 * virtual handlers they need. Listeners are attached in the constructor and removed in OnDestroy,
 * so the subscription lasts for the component's lifetime.
 */
using UnityEngine;

namespace Telbetor
{
    public abstract class TelbetorCallbackBehaviour : MonoBehaviour
    {
        public TelbetorCallbackBehaviour()
        {
            TelbetorPromo.onErrorRaised.AddListener(OnSDKErrorRaised);
            TelbetorPromo.onGDPRResult.AddListener(OnGDPRResult);
            TelbetorPromo.onPromotionResult.AddListener(OnPromotionLoadResult);
            TelbetorPromo.onPromotionClosed.AddListener(OnPromotionClosed);
            TelbetorPromo.onSquareReady.AddListener(OnSquareReady);
        }

        /// <summary>
        /// Subclasses that override OnDestroy must call base.OnDestroy. Otherwise the static events
        /// keep invoking handlers on the destroyed component.
        /// </summary>
        protected virtual void OnDestroy()
        {
            TelbetorPromo.onErrorRaised.RemoveListener(OnSDKErrorRaised);
            TelbetorPromo.onGDPRResult.RemoveListener(OnGDPRResult);
            TelbetorPromo.onPromotionResult.RemoveListener(OnPromotionLoadResult);
            TelbetorPromo.onPromotionClosed.RemoveListener(OnPromotionClosed);
            TelbetorPromo.onSquareReady.RemoveListener(OnSquareReady);
        }

        public virtual void OnGDPRResult(TelbetorPromo.OnGDPRResultArgs args) { }

        public virtual void OnPromotionLoadResult(TelbetorPromo.OnPromotionResultArgs args) { }

        public virtual void OnPromotionClosed() { }

        public virtual void OnSDKErrorRaised(TelbetorPromo.OnErrorRaisedArgs args) { }

        public virtual void OnSquareReady() { }
    }
}
