/*
 * Implements the promotion interface for iOS without making native calls itself. It keeps the
 * callbacks of the latest ShowTelbetorPromo and ShowGDPR calls, and a receiver object created in
 * Initialize forwards the native side's messages to them. Error and square-ready messages go
 * straight to TelbetorPromo's shared events. Without Initialize no receiver exists, so the stored
 * callbacks never run.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// The native side answers by messages to the receiver object, whose events are forwarded to
    /// the callbacks of the latest calls.
    /// </summary>
    internal class TelbetorPromotionIOS : TelbetorPromotionInterface
    {
        private Action onClosed;
        private Action<int> onResult;
        private Action<bool> onGDPRResult;

        public void Initialize()
        {
            var receiver = new GameObject("TelbetorIOSCallbackReceiver").AddComponent<TelbetorIOSCallbackReceiver>();
            receiver.onPromotionClosed.AddListener(() => { if (onClosed != null) onClosed(); });
            receiver.onPromotionResult.AddListener((args) => { if (onResult != null) onResult((int)args.PromotionResult); });
            receiver.onGDPRResult.AddListener((args) => { if (onGDPRResult != null) onGDPRResult(args.HasBeenAccepted); });
            receiver.onErrorRaised.AddListener((args) => TelbetorPromo.onErrorRaised.Invoke(args));
            receiver.onSquareReady.AddListener(() => TelbetorPromo.onSquareReady.Invoke());
        }

        public void ShowTelbetorPromo(Action onClosed, Action<int> onResult)
        {
            // Only the latest pair is kept, so a second call that comes before the first answer
            // replaces the earlier callbacks, and those never run.
            this.onClosed = onClosed;
            this.onResult = onResult;
        }

        public void ShowGDPR(Action<bool> onResult)
        {
            onGDPRResult = onResult;
        }

        public bool IsInGDPRCountry()
        {
            // Always false here, whatever the device's location.
            return false;
        }

        public void RemoveSquare()
        {
        }
    }
}
