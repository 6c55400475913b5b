/*
 * Singleton that connects the game to store purchases, sharing, external links, rating and game
 * services. Start wires the purchase handlers and starts purchasing, then subscribes to login
 * events and decides from a persisted state whether to sign in. The remove-ads purchase is
 * recorded by storing _noadsKey under "CounterSteps", and NoAdsPurchased compares against that
 * same key, so Init must copy it into the static field before either is used. Login results are
 * kept in _gameServiceAuthenticationState and saved under "GameServiceState"; they gate score
 * submission and the leaderboard.
 */
using EasyMobile;
using Tetris;
using UnityEngine;

using SmartLocalization;


public class NativeCommon : MonoSingleton<NativeCommon>
{
    [SerializeField] private int _noadsKey;
    /// <summary>
    /// Static copy of _noadsKey so the static NoAdsPurchased can read it; it is unset until Init
    /// has run.
    /// </summary>
    public static int _staticNoadsKey;

    [SerializeField] private string _shareMessage;
    private const string MAIL_SUBJECT = "HopHopHop game!";
    private const string LOCALIZATION_KEY = "SHARING";

    /// <summary>
    /// 0 means no login result yet, 1 a successful login and 2 a failed one, as set by the login
    /// handlers.
    /// </summary>
    private int _gameServiceAuthenticationState;

    public static bool NoAdsPurchased
    {
        get { return SavingData.GetData("CounterSteps") == _staticNoadsKey; }
    }

    public override void Init ()
    {
        base.Init ();
        _staticNoadsKey = _noadsKey;
    }

    private void Start ()
    {
        InAppOnStart();
        GameServiceOnStart();
    }

#region In-App
    /// <summary>
    /// Purchase buttons are shown only when the stored value does not match the key; handlers are
    /// attached before InitializePurchasing is called.
    /// </summary>
    private void InAppOnStart(){
        if(!NoAdsPurchased)
        {
            GUIController.Instance.SetPurchaseButtons (true);
        }
        
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
        InAppPurchasing.RestoreCompleted += RestoreCompletedHandler;
        InAppPurchasing.RestoreFailed += RestoreFailedHandler;
        InAppInitialize();
    }

    private void InAppInitialize(){
        InAppPurchasing.InitializePurchasing();  
        // Products are logged only if initialization has already finished when the call returns.
        if(InAppPurchasing.IsInitialized())
        {
            foreach (IAPProduct product in InAppPurchasing.GetAllIAPProducts()){
                Debug.Log("Product name: " + product.Name);
            }
        }
    }

    public void OnPurchase(){
        Debug.Log("OnPurchase");
        // If purchasing is not ready, this tap only retries initialization; the user has to tap
        // again to buy.
        if(InAppPurchasing.IsInitialized())
        {
            InAppPurchasing.Purchase("Remove ads"); 
        }
        else
        {
            InAppInitialize();
        }
    }

    private void PurchaseCompletedHandler(IAPProduct product)
    {
        string productName  = product.Name;
        // Only the "Remove ads" product is granted: buttons hide, ads are turned off, the key is
        // saved so NoAdsPurchased is true on later runs, and the price is reported.
        if (productName == "Remove ads")
        {
            Debug.Log("Sample_Product was purchased. The user should be granted it now.");
            GUIController.Instance.SetPurchaseButtons (false);
            AdsController.Instance.OnNoAds();

            SavingData.SetData("CounterSteps", _staticNoadsKey);

            AppsFlyerObject.Instance.AFPurchase(product.Price);
        }
    }

    private void PurchaseFailedHandler(IAPProduct product)
    {
        Debug.Log("The purchase of product " + product.Name + " has failed.");
    }

    public void RestorePurchase(){
        InAppPurchasing.RestorePurchases();
    }

    private void RestoreCompletedHandler()
    {
        Debug.Log("All purchases have been restored successfully.");
    }

    private void RestoreFailedHandler()
    {
        Debug.Log("The purchase restoration has failed.");
    }
        
#endregion In-App

#region Share

    public void ShareMedia (Texture2D shareTexture, bool hiScore)
    {
        // The localized SHARING text is a format string whose {0} receives the current score; the
        // store link is appended after a space.
        string message = string.Format (LanguageManager.Instance.GetTextValue (LOCALIZATION_KEY), GUIController.Instance.Score);
        message = message + " " + URLS.Instance.GOOGLE_PLAY;

        Sharing.ShareTexture2D(shareTexture, MAIL_SUBJECT, message, "");
    }
#endregion Share

#region ExternalApp
    public delegate void Callback (bool result);
    public void RunExternalApp (Callback callback, string url)
    {
        Application.OpenURL (url);
        // The callback gets true straight after OpenURL, whether or not an app opened.
        if (callback != null) callback.Invoke (true);
    }
#endregion ExternalApp

#region Google Play

    private void GameServiceOnStart(){
        GameServices.UserLoginSucceeded += OnUserLoginSucceeded;
        GameServices.UserLoginFailed += OnUserLoginFailed;

        _gameServiceAuthenticationState = SavingData.GetData ("GameServiceState", 0);
        // Sign-in is attempted when no result is stored (0) or the last login succeeded (1); after
        // a stored failure (2), it waits for ShowLeaderboard.
        switch (_gameServiceAuthenticationState) {
            case 0:
            case 1:
                GameServiceSignIn ();
                break;
        }
    }

    public void GameServiceSignIn(){
        GameServices.ManagedInit();

    }

    private void OnUserLoginSucceeded()
    {
        Debug.Log("User logged in successfully.");
        SavingData.SetData ("GameServiceState", 1);
        _gameServiceAuthenticationState = 1;
    }

    private void OnUserLoginFailed()
    {
        Debug.Log("User login failed.");
        SavingData.SetData ("GameServiceState", 2);
        _gameServiceAuthenticationState = 2;
    }
   
    public void SubmitScore (int score)
    {
        // Scores are dropped only after a recorded failure; in state 0 they are still reported
        // before any login succeeds.
        if (_gameServiceAuthenticationState == 2)
            return;

        GameServices.ReportScore(score, "Score");
    }

    public void ShowLeaderboard(){

        // After a failed login, the leaderboard button retries sign-in instead of opening the UI;
        // a later success sets the state to 1 and the next tap opens it.
        if (_gameServiceAuthenticationState == 2) { 
            GameServiceSignIn ();
        } else {
            GameServices.ShowLeaderboardUI ();
        }
    }

    public void RateDialog(){
        // The dialog's pressed-button index goes to Rate.OnAlertButton, which picks the next
        // prompt interval.
        StoreReview.RequestRating(Rate.OnAlertButton);
    }

    public void OpenOtherAppsHop ()
    {
        // The same link is passed for both store arguments.
        AppstoreHandler.Instance.openAppInStore (URLS.Instance.OTHER_APP_GOOGLE_HOP, URLS.Instance.OTHER_APP_GOOGLE_HOP);
    }

    public void OpenOtherAppsTurn ()
    {
        AppstoreHandler.Instance.openAppInStore (URLS.Instance.OTHER_APP_GOOGLE_TURN, URLS.Instance.OTHER_APP_GOOGLE_TURN);
    }
#endregion Google Play
}
