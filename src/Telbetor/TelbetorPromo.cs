/*
 * Static entry point for the promotion SDK. Every public call first runs Initialize, which picks a
 * platform implementation once, stores it in TelbetorPromotion and then delegates to it. Platform
 * results come back through lambdas that are turned into the static UnityEvents, which components
 * such as TelbetorCallbackBehaviour subscribe to. Integer result codes are cast to
 * PromotionResultEnum, and two of those codes also produce a GDPR result.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Telbetor
{
    public static class TelbetorPromo
    {
        internal static bool noAds = false;

        public static OnGDPRResult onGDPRResult = new OnGDPRResult();

        public static OnPromotionResult onPromotionResult = new OnPromotionResult();

        public static UnityEvent onPromotionClosed = new UnityEvent();

        public static OnErrorRaised onErrorRaised = new OnErrorRaised();

        public static UnityEvent onSquareReady = new UnityEvent();

        /// <summary>
        /// Null until the first Initialize succeeds. The null check there makes every later call
        /// reuse the same instance.
        /// </summary>
        internal static TelbetorPromotionInterface TelbetorPromotion { get; private set; }

        internal static void Initialize()
        {
            if (TelbetorPromotion != null)
                return;

            Debug.Log("Telbetor runtime SDK version : " + Assembly.GetExecutingAssembly().GetName().Version.ToString());

            TelbetorPromotion = GetTelbetorPromotionInstance();
            // Runs before the platform layer's Initialize, so the executer that the Android proxy
            // classes post to is initialized before the platform layer starts.
            UnityMainThreadExecuter.Initialize();
            TelbetorPromotion.Initialize();
        }

        /// <summary>
        /// Concrete non-generic subclasses of UnityEvent&lt;T&gt;, so these events can be
        /// serialized and shown in the Inspector.
        /// </summary>
        [Serializable]
        public class OnErrorRaised : UnityEvent<OnErrorRaisedArgs> { }

        public class OnErrorRaisedArgs
        {
            public string Message { get; private set; }

            public OnErrorRaisedArgs(string message)
            {
                Message = message;
            }
        }

        [Serializable]
        public class OnGDPRResult : UnityEvent<OnGDPRResultArgs> { }

        [Serializable]
        public class OnGDPRResultArgs
        {
            public bool HasBeenAccepted { get; private set; }

            public OnGDPRResultArgs(bool accepted)
            {
                HasBeenAccepted = accepted;
            }
        }

        [Serializable]
        public class OnPromotionResult : UnityEvent<OnPromotionResultArgs> { }

        [Serializable]
        public class OnPromotionResultArgs
        {
            public enum PromotionResultEnum
            {
                /// <summary>
                /// RequestTelbetorPromo casts the platform's integer codes straight to this enum,
                /// so renumbering these values changes how the codes are read.
                /// </summary>
                PROMOTION_LOADED = 0,
                PROMOTION_LOADED_WITH_VIDEO = 1,
                PROMOTION_FAILED_UNDEFINED_ERROR = 2,
                /// <summary>
                /// Codes 3 and 4 carry the GDPR answer through the promotion result path.
                /// RequestTelbetorPromo also turns them into an onGDPRResult event.
                /// </summary>
                __PROMOTION_GDPR_ACCEPTED = 3,
                __PROMOTION_GDRP_REFUSED = 4,
                PROMOTION_FAILED_ALREADY_IN_PROGRESS = 5,
            }

            public PromotionResultEnum PromotionResult { get; private set; }

            public OnPromotionResultArgs(PromotionResultEnum result)
            {
                PromotionResult = result;
            }
        }

        public static void RequestTelbetorPromo(bool noAds = false)
        {
            // The parameter hides the static noAds field of the same name. When it is true,
            // nothing is initialized and no event is raised.
            if (noAds) return;
            Initialize();

            // The first lambda reports that the promotion closed, and the second receives the
            // integer result code.
            TelbetorPromotion.ShowTelbetorPromo(() =>
            {
                onPromotionClosed.Invoke();
            }, (i) => {
                // For i = 3, onGDPRResult gets true, and for i = 4 it gets false. For these and
                // every other code, onPromotionResult still fires with i cast to the enum
                // unchecked, so an unknown code such as 9 passes through as an unnamed value.
                if (i == (int)OnPromotionResultArgs.PromotionResultEnum.__PROMOTION_GDPR_ACCEPTED || i == (int)OnPromotionResultArgs.PromotionResultEnum.__PROMOTION_GDRP_REFUSED)
                {
                    if (onGDPRResult != null)
                    {
                        onGDPRResult.Invoke(new OnGDPRResultArgs(i == (int)OnPromotionResultArgs.PromotionResultEnum.__PROMOTION_GDPR_ACCEPTED));
                    }
                }

                onPromotionResult.Invoke(new OnPromotionResultArgs((OnPromotionResultArgs.PromotionResultEnum)i));
            });
        }

        public static void ShowGDPR()
        {
            Initialize();
            TelbetorPromotion.ShowGDPR((result) =>
            {
                if (onGDPRResult != null)
                {
                    onGDPRResult.Invoke(new OnGDPRResultArgs(result));
                }
            });
        }

        public static bool IsInGDPRCountry()
        {
            Initialize();
            return TelbetorPromotion.IsInGDPRCountry();
        }

        public static void FetchSquare()
        {
            Initialize();
        }

        public static void ShowSquare(Vector2 screenSpaceCoordinates)
        {
            Initialize();
        }

        public static void ShowSquare(Vector3 worldSpaceCoordinates, Camera camera)
        {
            Initialize();
            // WorldToScreenPoint returns pixel coordinates with depth in z. The cast drops z, and
            // the Vector2 overload takes over, where Initialize returns at once.
            ShowSquare((Vector2)camera.WorldToScreenPoint(worldSpaceCoordinates));
        }

        public static void RemoveSquare()
        {
            Initialize();
            TelbetorPromotion.RemoveSquare();
        }

        static TelbetorPromotionInterface GetTelbetorPromotionInstance()
        {
            // OSXPlayer goes to the iOS implementation along with IPhonePlayer, and all three
            // editors get the editor implementation.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return new TelbetorPromotionAndroid();

                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.IPhonePlayer:
                    return new TelbetorPromotionIOS();

                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.LinuxEditor:
                    return new TelbetorPromotionEditor();

                // Other platforms, including Windows and Linux players, throw. TelbetorPromotion
                // then stays null, so every later call retries and throws again.
                default:
                    throw new Exception("Build platform not supported by Telbetor's SDK.");
            }
        }
    }
}
