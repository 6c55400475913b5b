// Stand-in for the AppsFlyer analytics SDK: setup calls are kept quiet, each tracked event prints with its values.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void init(string key, string callbackObject)
    {
    }

    public static void setCurrencyCode(string currencyCode)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Console.WriteLine("[Analytics] " + eventName + " {" + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)) + "}");
    }
}
