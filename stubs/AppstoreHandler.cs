// Stand-in for the AppstoreHandler plugin (opens another app's store page): the game passes the store link,
// which is opened as a URL.
using UnityEngine;

public class AppstoreHandler
{
    public static readonly AppstoreHandler Instance = new AppstoreHandler();

    public void openAppInStore(string appId, string storeUrl)
    {
        Application.OpenURL(storeUrl);
    }
}
