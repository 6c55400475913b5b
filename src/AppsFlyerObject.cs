using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class AppsFlyerObject : MonoSingleton<AppsFlyerObject>
{
    [SerializeField] string _appsFlyerAppIDiOS = "EMPTY";
    [SerializeField] string _appsFlyerAppIDiAndroid = "EMPTY";
    [SerializeField] string _appsFlyerKey = "EMPTY";

    private string _appID;

    Dictionary<string, string> dataEvent;

    // Use this for initialization
    void Start()
    {
        AppsFlyer.setAppsFlyerKey(_appsFlyerKey);

#if UNITY_IOS
        _appID = _appsFlyerAppIDiOS;
#else
        _appID = _appsFlyerAppIDiAndroid;
#endif
        AppsFlyer.setAppID(_appID);
        AppsFlyer.init(_appsFlyerKey, "AppsFlyerTrackerCallbacks");

        if (Tetris.SavingData.GetData("Install") == 0)
        {
            AppsFlyer.trackRichEvent("af_install", new Dictionary<string, string>());
            Tetris.SavingData.SetData("Install", 1);
        }        
        AppsFlyer.setCurrencyCode("ZZZ");

        AFAppSession();
    }

    public void AFAppSession()
    {
        dataEvent = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent("af_app_session", dataEvent);
    }

    public void AFPurchase(string price)
    {
        dataEvent = new Dictionary<string, string>();
        dataEvent.Add("Item", "Remove ads");
        dataEvent.Add("currency", "USD");
        dataEvent.Add("value", price);
        AppsFlyer.trackRichEvent("af_purchase", dataEvent);
    }

    public void AFAdsWatch(string adsFormat)
    {
        dataEvent = new Dictionary<string, string>();
        dataEvent.Add("af_placement", adsFormat);
        AppsFlyer.trackRichEvent("af_ads_watched", dataEvent);
    }
}
