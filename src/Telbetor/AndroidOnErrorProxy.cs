/*
 * Lets Java code report an error through the OnErrorCallback interface named in the base
 * constructor. OnError hands the message to the C# callback through UnityMainThreadExecuter's
 * RunInUpdate, and a null callback drops it.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    internal class AndroidOnErrorProxy : AndroidJavaProxy
    {
        private Action<string> callback;
        public AndroidOnErrorProxy(Action<string> callback) : base("com.telbetor.promotion.Unity3d.Unity3dHelper.OnErrorCallback")
        {
            this.callback = callback;
        }

        public void OnError(string message)
        {
            if (callback != null)
            {
                UnityMainThreadExecuter.Instance.RunInUpdate(() =>
                {
                    callback(message);
                });
            }
        }
    }
}
