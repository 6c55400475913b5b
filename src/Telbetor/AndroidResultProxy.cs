/*
 * Generic bridge for Java result callbacks. The Java interface name goes to AndroidJavaProxy, and
 * OnResult hands the value to the C# callback through UnityMainThreadExecuter's RunInUpdate. The
 * bool and int subclasses only bind fixed interface names.
 */
using System;
using UnityEngine;

namespace Telbetor
{
    internal class AndroidResultProxy<T> : AndroidJavaProxy
    {
        private Action<T> callback;
        public AndroidResultProxy(string javaClassName, Action<T> callback) : base(javaClassName)
        {
            this.callback = callback;
        }

        /// <summary>
        /// AndroidJavaProxy dispatches Java calls by method name, so OnResult must keep the same
        /// name as the Java interface's method.
        /// </summary>
        public void OnResult(T result)
        {
            if (callback != null)
            {
                UnityMainThreadExecuter.Instance.RunInUpdate(() =>
                {
                    callback(result);
                });
            }
        }
    }

    internal class AndroidBoolResultProxy : AndroidResultProxy<bool>
    {
        public AndroidBoolResultProxy(Action<bool> callback) : base("com.telbetor.promotion.Unity3d.BoolResultCallback", callback) { }
    }

    internal class AndroidIntResultProxy : AndroidResultProxy<int>
    {
        public AndroidIntResultProxy(Action<int> callback) : base("com.telbetor.promotion.Unity3d.IntResultCallback", callback) { }
    }
}
