/*
 * Implements the promotion interface on Android by calling static methods of one Java helper class
 * through Unity's JNI bridge. C# callbacks are wrapped in proxy objects passed as arguments, so
 * results arrive when the Java side calls them and not as return values; only IsInGDPRCountry
 * answers directly. Errors sent to the proxy given in Initialize are raised on the shared
 * TelbetorPromo.onErrorRaised event.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// Calls the Java helper; its answers come back through the proxies, queued for Update.
    /// </summary>
    internal class TelbetorPromotionAndroid : TelbetorPromotionInterface
    {
        /// <summary>
        /// Bound once per instance to the Java class by its full name, and every method here calls
        /// one of its statics.
        /// </summary>
        private readonly AndroidJavaClass helper = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper");

        public void Initialize()
        {
            helper.CallStatic("Initialize", new AndroidOnErrorProxy((message) =>
            {
                TelbetorPromo.onErrorRaised.Invoke(new TelbetorPromo.OnErrorRaisedArgs(message));
            }));
        }

        public void ShowTelbetorPromo(Action onClosed, Action<int> onResult)
        {
            helper.CallStatic("ShowTelbetorPromo", new AndroidSimpleCallback(onClosed), new AndroidIntResultProxy(onResult));
        }

        public void ShowGDPR(Action<bool> onResult)
        {
            helper.CallStatic("ShowGDPR", new AndroidBoolResultProxy(onResult));
        }

        public bool IsInGDPRCountry()
        {
            return helper.CallStatic<bool>("IsInGDPRCountry");
        }

        public void RemoveSquare()
        {
            helper.CallStatic("RemoveSquare");
        }
    }
}
