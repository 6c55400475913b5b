/*
 * Lets Java signal a no-argument event through the SimpleCallback interface. OnCallback passes the
 * C# callback to RunInUpdate and skips it when the callback is null.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    internal class AndroidSimpleCallback : AndroidJavaProxy
    {
        private Action callback;
        public AndroidSimpleCallback(Action callback) : base("com.telbetor.promotion.Unity3d.SimpleCallback")
        {
            this.callback = callback;
        }

        public void OnCallback()
        {
            if (callback != null)
            {
                UnityMainThreadExecuter.Instance.RunInUpdate(() =>
                {
                    callback();
                });
            }
        }
    }
}
