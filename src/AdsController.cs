/*
 * Runs the game's ads through the FairBid SDK. Start schedules initialization, which starts the
 * SDK with the Android app ID, copies the Android placement IDs into the working fields, registers
 * listeners and requests one interstitial and one rewarded ad. Two counters kept through Saving
 * track games played: OnStartGameplay raises both, OnGameOver shows an interstitial once five
 * games have passed, and RewardCase decides whether a rewarded offer is allowed. Rewarded results
 * come back from the listener through ResultVideoReward, which passes the value on to
 * GUIController. NativeCommon.NoAdsPurchased blocks banners, interstitials and the Telbetor promo
 * request.
 */
using Fyber;
using Telbetor;
using hophophop;
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

public class AdsController : MonoSingleton<AdsController>
{
    [FoldoutGroup("iOS")]
    [LabelText("ИД приложения")]
    [SuffixLabel("_iosAppID", Overlay = true)]
    [SerializeField] string _iosAppID = "EMPTY";

    [FoldoutGroup("iOS")]
    [LabelText("ИД баннера")]
    [SuffixLabel("_iosBannerPlacementId", Overlay = true)]
    [SerializeField] string _iosBannerPlacementId = "1111";

    [FoldoutGroup("iOS")]
    [LabelText("ИД межстранички")]
    [SuffixLabel("_iosInterstitialPlacementId", Overlay = true)]
    [SerializeField] string _iosInterstitialPlacementId = "2222";

    [FoldoutGroup("iOS")]
    [LabelText("ИД реварда")]
    [SuffixLabel("_iosRewardedPlacementId", Overlay = true)]
    [SerializeField] string _iosRewardedPlacementId = "3333";

    [FoldoutGroup("Android")]
    [LabelText("ИД приложения")]
    [SuffixLabel("_androidAppID", Overlay = true)]
    [SerializeField] string _androidAppID = "EMPTY";

    [FoldoutGroup("Android")]
    [LabelText("ИД баннера")]
    [SuffixLabel("_androidBannerPlacementId", Overlay = true)]
    [SerializeField] string _androidBannerPlacementId = "1111";

    [FoldoutGroup("Android")]
    [LabelText("ИД межстранички")]
    [SuffixLabel("_androidInterstitialPlacementId", Overlay = true)]
    [SerializeField] string _androidInterstitialPlacementId = "2222";

    [FoldoutGroup("Android")]
    [LabelText("ИД реварда")]
    [SuffixLabel("_androidRewardedPlacementId", Overlay = true)]
    [SerializeField] string _androidRewardedPlacementId = "3333";


    /// <summary>
    /// These three IDs are null until InitHeyzapAds runs, half a second after Start, and every show
    /// and request method below reads them.
    /// </summary>
    private string _bannerID;
    private string _interstitialID;
    private string _rewardedID;

    private string _titleAdsNoAvailable;
    private string _messageAdsNoAvailable;

    private float xPosTelbetorSquare;
    private float yPosTelbetorSquare;

    [SerializeField] private RectTransform _squareRect;

    private int _telbetorSquareCounter;

    private bool _telbetorSquareIsOn;

    /// <summary>
    /// The countdown length used by TelbetorSquareShow; with 3, the counter returns to 3 on every
    /// third call.
    /// </summary>
    [SerializeField] private int _telbetorSquarePeriod = 3;

    void Start()
    {
        _titleAdsNoAvailable = "";
        _messageAdsNoAvailable = "ADS NO AVAILABLE";

        // Invoke finds the method by its string name, so renaming either method breaks the call
        // silently. The promo starts one second after the ads SDK.
        Invoke("InitHeyzapAds", 0.5f);
        Invoke("TelbetorInitialize", 1.5f);
    }

    /// <summary>
    /// Uses the Android app and placement IDs on every platform. Requesting both full-screen
    /// formats here lets IsAvailable return true on the first show. The banner only gets a listener
    /// here and is first shown by ReloadBanners.
    /// </summary>
    public void InitHeyzapAds()
    {
        Fyber.FairBid.Start(_androidAppID);

        _bannerID = _androidBannerPlacementId;

        _interstitialID = _androidInterstitialPlacementId;

        _rewardedID = _androidRewardedPlacementId;


        Interstitial.SetInterstitialListener(new MyInterstitialListener());
        Interstitial.Request(_interstitialID);

        Rewarded.SetRewardedListener(new MyRewardedListener());
        Rewarded.Request(_rewardedID);

        Banner.SetBannerListener(new MyBannerListener());
    }

    public void MediationTest()
    {
        FairBid.ShowTestSuite();
    }

    #region Banner

    /// <summary>
    /// Stopping by name before starting again means a second call within the one-second wait
    /// restarts the destroy-wait-show sequence. Without it, two overlapping sequences would each
    /// show a banner.
    /// </summary>
    public void ReloadBanners()
    {
        if (NativeCommon.NoAdsPurchased) return;

        StopCoroutine("ReloadBannersCoroutine");
        StartCoroutine("ReloadBannersCoroutine");
    }

    private IEnumerator ReloadBannersCoroutine()
    {
        Fyber.Banner.Destroy(_bannerID);
        yield return new WaitForSeconds(1);

        // The check is repeated after the wait so that a purchase made during that second keeps
        // the banner hidden.
        if (!NativeCommon.NoAdsPurchased)
        {
            Fyber.Banner.Show(_bannerID);
        }
    }

    public void OnNoAds()
    {
        Fyber.Banner.Destroy(_bannerID);
    }

    #endregion

    #region Interstitial

    /// <summary>
    /// If no interstitial is loaded, this call only requests one and shows nothing; a later call
    /// may then show it.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!NativeCommon.NoAdsPurchased)
        {
            Debug.Log("[HZInterstitialAd.Show()] " + Interstitial.IsAvailable(_interstitialID));
            if (Interstitial.IsAvailable(_interstitialID))
            {
                Interstitial.Show(_interstitialID);
            }
            else
            {
                Interstitial.Request(_interstitialID);
            }
        }
    }

    #endregion

    #region Reward

    /// <summary>
    /// Has a side effect: when it returns false, it also starts loading a rewarded ad for the next
    /// check.
    /// </summary>
    public bool CheckVideoReward()
    {
        if (Rewarded.IsAvailable(_rewardedID))
        {
            return true;
        }
        else
        {
            Rewarded.Request(_rewardedID);
            return false;
        }
    }

    public void ShowVideoReward()
    {
        Debug.Log("[ShowReward] :: " + Rewarded.IsAvailable(_rewardedID));
        if (Rewarded.IsAvailable(_rewardedID))
        {
            Rewarded.Show(_rewardedID);
        }
        else
        {
            Rewarded.Request(_rewardedID);
        }
    }

    /// <summary>
    /// A true result becomes Reward.RewardValue and a false result becomes 0. ConsumeReward counts
    /// only positive values.
    /// </summary>
    public void ResultVideoReward(bool reward)
    {
        Debug.Log("[ResultVideoReward] : " + reward);
        ConsumeReward(reward ? Reward.RewardValue : 0);
    }

    #endregion

    #region Telbetor

    public void TelbetorInitialize()
    {
        if (NativeCommon.NoAdsPurchased)
            return;

        GetSquarePosition();
        TelbetorPromo.RequestTelbetorPromo(false);

        // Counts down from the period; TelbetorSquareShow wraps it back to the period on every
        // third call with the default of 3.
        _telbetorSquareCounter = _telbetorSquarePeriod;
    }

    public void TelbetorSquareShow()
    {
        _telbetorSquareCounter--;
        if (_telbetorSquareCounter <= 0)
        {
            _telbetorSquareCounter = _telbetorSquarePeriod;
        }
    }

    public void TelbetorSquareHide()
    {
    }

    private void GetSquarePosition()
    {
    }

    #endregion

    public delegate void Callback(bool reward);

    /// <summary>
    /// Stored through Saving, so the count since the last interstitial survives app restarts.
    /// </summary>
    private static int InterstitialsGames
    {
        get { return Saving.GetValue("AdsInterstitialsGames"); }
        set { Saving.SetValue("AdsInterstitialsGames", value); }
    }

    /// <summary>
    /// For example, five OnStartGameplay calls after a reset give 5 &gt;= 5, and OnGameOver then
    /// shows an interstitial.
    /// </summary>
    public static bool InterstitialCase
    {
        get { return InterstitialsGames >= INTERSTITIALS_GAMES_COUNT; }
    }

    private static int RewardGames
    {
        get { return Saving.GetValue("AdsRewardGames"); }
        set { Saving.SetValue("AdsRewardGames", value); }
    }

    private const int INTERSTITIALS_GAMES_COUNT = 5;
    private const int REWARD_GAME_NUMBER = 4;

    private const int GAMEOVERS_COUNT = 20;
    private const float DELAY_FOR_INITIAL_BANNER_LOAD = 20f;

    /// <summary>
    /// Not persisted, so it starts at 0 on every launch, unlike the two Saving-backed counters.
    /// </summary>
    private static int _gameovers;

    /// <summary>
    /// Trace from 0: call 1 raises the counter to 1, and call 2 sees 1, reloads banners and raises
    /// it to 2. Call 21 sees 20, wraps to 0 and ends at 1, so call 22 reloads again. Banners reload
    /// on calls 2, 22, 42 and so on.
    /// </summary>
    public void OnPlayUp()
    {
        if (_gameovers >= GAMEOVERS_COUNT)
        {
            _gameovers = 0;
        }

        if (_gameovers == 1)
        {
            ReloadBanners();
        }

        _gameovers++;
    }

    public static void OnStartGameplay()
    {
        InterstitialsGames++;
        RewardGames++;
    }

    /// <summary>
    /// The counter resets even when ShowInterstitial only requested an ad or did nothing because
    /// NoAds was bought.
    /// </summary>
    public static void OnGameOver()
    {
        if (InterstitialCase)
        {
            MonoSingleton<AdsController>.Instance.ShowInterstitial();

            ResetInterstitialsGames();
        }
    }

    /// <summary>
    /// Resets the interstitial counter, not RewardGames. RewardGames goes back to zero only through
    /// ResetRewardGames.
    /// </summary>
    public static void ShowReward()
    {
        MonoSingleton<AdsController>.Instance.ShowVideoReward();

        ResetInterstitialsGames();
    }

    /// <summary>
    /// GUIController is notified even for 0, so a failed video still reaches the GUI; only positive
    /// values raise GivenRewards.
    /// </summary>
    private static void ConsumeReward(int value)
    {
        if (value > 0)
        {
            Reward.GivenRewards++;
        }

        Debug.Log("[ResultVideoReward] : " + value);
        MonoSingleton<GUIController>.Instance.OnConsumeReward(value);
    }

    /// <summary>
    /// Because &amp;&amp; short-circuits, CheckVideoReward, and the ad request it can trigger, runs
    /// only once RewardGames reaches 4.
    /// </summary>
    public static bool RewardCase()
    {
        return RewardGames >= REWARD_GAME_NUMBER &&
               MonoSingleton<AdsController>.Instance.CheckVideoReward();
    }

    private static void ResetInterstitialsGames()
    {
        InterstitialsGames = 0;
    }

    public static void ResetRewardGames()
    {
        RewardGames = 0;
    }
}
