// Rules of the menus and services: gifts, ads, rewards, rating, prices, pages, saved data, promo, language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Telbetor;
using UnityEngine;
using Xunit;
using Result = Telbetor.TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum;

/// <summary>
/// Tests for the gift, ad, reward, rating, skin-price, paging, saved-data, promotion, sign-in and
/// language rules, driven through the game's static services and singletons from the GameTest base.
/// Each test calls the services directly or runs Play scripts of taps, keys and waits, then checks
/// the log lines, saved values and shown objects. The helpers InterstitialsDue and
/// GameOversToDialog reduce a run to the game-over numbers at which an interstitial or the rating
/// dialog appeared. The promotion test swaps in a stand-alone platform through reflection so that
/// callbacks can be raised from another thread.
/// </summary>
public class ServiceRuleTests : GameTest
{
    [Fact]
    public void GiftsFallFromThirtyToTenAndAnUnusedGiftLastsOneGameOver()
    {
        var gifts = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            // Thirty starts are needed before a game over offers a gift; the first round gives 30,
            // and each consumed gift lowers the next by 5, down to 10.
            for (int game = 0; game < 30; game++)
                Gift.OnStartGameplay();
            Gift.OnGameOver();
            gifts.Add(Gift.GiftValue);
            Gift.ConsumeGift(true);
        }
        Assert.Equal(new[] { 30, 25, 20, 15, 10, 10 }, gifts);
        // Every gift was consumed with true, so the balance is their sum: 30+25+20+15+10+10 = 110.
        Assert.Equal(110, Saved("Mushrooms"));
        // Twenty-nine starts are one short of the thirty a gift needs, so the game over below
        // offers nothing.
        for (int game = 0; game < 29; game++)
            Gift.OnStartGameplay();
        Gift.OnGameOver();
        Assert.Equal(0, Gift.GiftValue);
        // The thirtieth start makes the next game over offer the 10 gift.
        Gift.OnStartGameplay();
        Gift.OnGameOver();
        // A gift left unconsumed is still saved after one further game over and is gone after the
        // next.
        Gift.OnGameOver();
        Assert.Equal(10, Saved("GiftValue"));
        Gift.OnGameOver();
        Assert.Equal(0, Saved("GiftValue"));
        // The dropped gift was never consumed, so the balance stays at 110.
        Assert.Equal(110, Saved("Mushrooms"));
    }

    // The game overs (1-based) at which an interstitial was due.
    private List<int> InterstitialsDue(int gameOvers, int rewardAfter = -1)
    {
        var due = new List<int>();
        for (int i = 1; i <= gameOvers; i++)
        {
            ClearOutput();
            AdsController.OnStartGameplay();
            // Showing the rewarded video during game i restarts the five-game count.
            if (i == rewardAfter)
                AdsController.ShowReward();
            AdsController.OnGameOver();
            // Output is cleared each round, so a show line here belongs to this game over alone.
            if (Lines.Any(l => l.StartsWith("[HZInterstitialAd.Show()]")))
                due.Add(i);
        }
        return due;
    }

    [Fact]
    public void InterstitialsAreDueEveryFiveGamesCountedAgainAfterARewardedVideo()
    {
        Play("wait 0.6");
        Assert.Equal(new[] { 5, 10 }, InterstitialsDue(10));
        // A reward during game 3 restarts the count there, so the next interstitial comes at 3 + 5
        // = 8 and not at 5 or 10.
        Assert.Equal(new[] { 8 }, InterstitialsDue(10, rewardAfter: 3));
    }

    [Fact]
    public void BannersReloadOnTheSecondPlayOfEachTwenty()
    {
        Play("wait 0.6");
        var reloads = new List<int>();
        for (int play = 1; play <= 22; play++)
        {
            ClearOutput();
            MonoSingleton<AdsController>.Instance.OnPlayUp();
            Play("wait 1.1");
            // A banner line after a play counts as a reload; across 22 plays the reloads land on
            // plays 2 and 22, twenty apart.
            if (Lines.Contains("[Ads] Banner shown: 1111"))
                reloads.Add(play);
        }
        Assert.Equal(new[] { 2, 22 }, reloads);
    }

    [Fact]
    public void RewardsFallWithGivenRewardsAndAFailedShowGivesNothing()
    {
        var values = new List<int>();
        for (int given = 0; given <= 6; given++)
        {
            hophophop.Reward.GivenRewards = given;
            values.Add(hophophop.Reward.RewardValue);
        }
        // The reward is 30 less 5 per reward already given, never below 10: given 0 gives 30, and
        // given 4 or more gives 10.
        Assert.Equal(new[] { 30, 25, 20, 15, 10, 10, 10 }, values);
        Play("wait 0.6");
        // A failed show reports a result of 0 and leaves the count of six, the balance and hit
        // mode unchanged.
        new MyRewardedListener().OnShowFailure("3333", new Fyber.ImpressionData());
        Assert.Contains("[ResultVideoReward] : 0", Lines);
        Assert.Equal(6, hophophop.Reward.GivenRewards);
        Assert.Equal(0, Saved("Mushrooms"));
        Assert.False(RewardButton.HitMode);
    }

    /// <summary>
    /// Counts every dialog line so far, so a rise after a game over means that game over opened the
    /// dialog.
    /// </summary>
    private int Dialogs => Lines.Count(l => l.StartsWith("[Rating] dialog"));

    // Game overs until the rating dialog opens (at most limit).
    private int GameOversToDialog(int limit)
    {
        int before = Dialogs;
        for (int i = 1; i <= limit; i++)
        {
            Rate.OnGameOver();
            if (Dialogs > before)
                return i;
        }
        // -1 means the dialog never opened within the limit.
        return -1;
    }

    [Fact]
    public void RatingWaitsTwentyGameOversSkipsADueInterstitialAndFollowsTheAnswer()
    {
        Play("wait 0.6");
        // Nineteen game overs are not yet enough to open the dialog.
        Assert.Equal(-1, GameOversToDialog(19));
        // Five starts make an interstitial due at the next ad game over, and the twentieth rating
        // game over gives way to it.
        for (int i = 0; i < 5; i++)
            AdsController.OnStartGameplay();
        Assert.Equal(-1, GameOversToDialog(1));
        AdsController.OnGameOver();
        // Once the ad game over has run, the next rating game over opens the dialog.
        Assert.Equal(1, GameOversToDialog(1));
        Play("answer 1");
        // Answer 1 sets the next dialog 40 game overs away, and answer 2 sets it 150 away.
        Assert.Equal(40, GameOversToDialog(200));
        Play("answer 2");
        Assert.Equal(150, GameOversToDialog(200));
        Play("answer 3"); // no such button: nothing changes
        // The interval from answer 2 stays saved, and no answer tried here opens a link.
        Assert.Equal(150, Saved("RateInterval"));
        Assert.Equal(150, GameOversToDialog(200));
        Assert.DoesNotContain(Lines, l => l.StartsWith("[URL]"));
    }

    [Fact]
    public void SkinPricesCycleAndTheFacebookSlotIsSkipped()
    {
        Saving.SetValue("Mushrooms", 600);
        Saving.SetValue("OpenPlayers", 3);
        Launch();
        var prices = new List<int>();
        var skins = new List<string>();
        GUIController gui = MonoSingleton<GUIController>.Instance;
        // Buys skins one at a time until every slot is open; each price is the drop in the saved
        // balance.
        while (!gui.Players.AllOpen)
        {
            int mushrooms = Saved("Mushrooms");
            gui.OnConsumeSkin();
            prices.Add(mushrooms - Saved("Mushrooms"));
            skins.Add(Sprite("Player(Clone)"));
        }
        // Prices run from 35 to 40, then 25 to 40, then 20 to 40, then 20 to 30, each step adding
        // 5; they total 430.
        Assert.Equal(new[] { 35, 40, 25, 30, 35, 40, 20, 25, 30, 35, 40, 20, 25, 30 }, prices);
        // skin5 is never bought, yet the count still ends at 17 of 18 with skin17 last.
        Assert.DoesNotContain("skin5", skins);
        Assert.Equal("skin17", skins.Last());
        Assert.Equal("17/18", Text("PlayersCount"));
        Assert.False(Shown("Mushrooms"));
        gui.IncreaseValue(GUIController.EGUI.Mushroom, 5);
        // With all skins open the mushroom counter is hidden, and adding 5 leaves the saved
        // balance at 600 - 430 = 170.
        Assert.Equal(600 - prices.Sum(), Saved("Mushrooms"));
    }

    [Fact]
    public void PagingPastEitherEndLeavesTheWindowUsable()
    {
        // Pressing A on the first page pages left past the start; closing must still bring back
        // the play button.
        Play("tap PlayersButton", "wait 1.5", "key A", "wait 0.5", "tap PlayersClose", "wait 1");
        Assert.True(Shown("PlayButton") && !Shown("PlayersClose"));
        Play("tap PlayersButton", "wait 1.5", "key S", "wait 0.5", "key S", "wait 0.5", "swipe -300", "wait 0.5");
        // Two S presses and a swipe past the last page leave the grid at -11.5, within two decimal
        // places.
        Assert.Equal(-11.5f, Obj("PlayersGrid").transform.localPosition.x, 2);
        Play("key A", "wait 0.5", "tap PlayerButton0", "wait 1");
        Assert.True(Shown("PlayButton") && !Shown("PlayersClose"));
    }

    [Fact]
    public void EncryptedPrefsReadTamperedMovedOrForeignValuesAsTheDefault()
    {
        EncryptedPlayerPrefs.SetInt("Record", 42);
        string stored = PlayerPrefs.GetString("Record");
        Assert.DoesNotContain("42", stored);
        Assert.Equal(42, EncryptedPlayerPrefs.GetInt("Record"));
        // A stored value copied under another key reads as the default, so each value is bound to
        // the key it was saved under.
        PlayerPrefs.SetString("Mushrooms", stored);
        Assert.Equal(7, EncryptedPlayerPrefs.GetInt("Mushrooms", 7));
        // Each malformed or cut value falls back to the caller's default of 7.
        foreach (string bad in new[] { "not base64!", "", Convert.ToBase64String(new byte[12]), stored.Substring(4) })
        {
            PlayerPrefs.SetString("Record", bad);
            Assert.Equal(7, EncryptedPlayerPrefs.GetInt("Record", 7));
        }
        PlayerPrefs.SetString("Record", stored);
        EncryptedPlayerPrefs.SetPrivatKey = "another key";
        // Under a different private key the original string no longer reads back, and the default
        // of 0 is returned.
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Record"));
    }

    [Fact]
    public void SafeNumbersKeepTheirValueThroughArithmetic()
    {
        var a = new EncryptedVariables.SafeInt(1000);
        var b = new EncryptedVariables.SafeInt(-2500);
        Assert.Equal(-1500, (a + b).GetValue());
        Assert.Equal(3500, (a - b).GetValue());
        Assert.Equal("-1500", (a + b).ToString());
        // (int.MaxValue - 1000) + 1000 is exactly int.MaxValue, the largest sum a SafeInt can
        // hold.
        Assert.Equal(int.MaxValue, (new EncryptedVariables.SafeInt(int.MaxValue - 1000) + a).GetValue());
        // After Dispose, the value reads as 0.
        a.Dispose();
        Assert.Equal(0, a.GetValue());
        var f = new EncryptedVariables.SafeFloat(1.5f) + new EncryptedVariables.SafeFloat(-0.25f);
        Assert.Equal(1.25f, f.GetValue(), 3);
        f.Dispose();
        Assert.Equal(0f, f.GetValue());
    }

    // The promotion platform a device would have, answering through the Android proxies as the Java side does.
    private sealed class JavaSide : TelbetorPromotionInterface
    {
        /// <summary>
        /// Keeps the proxies that the promotion code hands over, so the test can fire them later
        /// from a worker thread.
        /// </summary>
        public AndroidSimpleCallback Closed;
        public AndroidIntResultProxy Result;
        public void Initialize() { }
        public void ShowTelbetorPromo(Action onClosed, Action<int> onResult)
        {
            Closed = new AndroidSimpleCallback(onClosed);
            Result = new AndroidIntResultProxy(onResult);
        }
        public void ShowGDPR(Action<bool> onResult) { }
        public bool IsInGDPRCountry() => true;
        public void RemoveSquare() { }
    }

    [Fact]
    public void PromoAnswersWaitForTheMainThreadAndConsentCodesReachBothEvents()
    {
        var java = new JavaSide();
        // Sets the non-public static platform property through reflection, so requests reach
        // JavaSide.
        typeof(TelbetorPromo).GetProperty("TelbetorPromotion", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, java);
        var events = new List<string>();
        TelbetorPromo.onGDPRResult.AddListener(a => events.Add("gdpr " + a.HasBeenAccepted));
        TelbetorPromo.onPromotionResult.AddListener(a => events.Add("result " + a.PromotionResult));
        TelbetorPromo.onPromotionClosed.AddListener(() => events.Add("closed"));
        TelbetorPromo.onErrorRaised.AddListener(a => events.Add("error " + a.Message));
        TelbetorPromo.RequestTelbetorPromo(true);
        // A request made with true never reaches ShowTelbetorPromo, so no proxy is kept yet.
        Assert.Null(java.Result);
        TelbetorPromo.RequestTelbetorPromo();
        Task.Run(() =>
        {
            // Code 3 raises GDPR accepted, code 4 raises GDPR refused, and code 1 raises loaded
            // with video, each GDPR code reaching both events.
            java.Result.OnResult(3);
            java.Result.OnResult(4);
            java.Result.OnResult(1);
            java.Closed.OnCallback();
            new AndroidOnErrorProxy(m => TelbetorPromo.onErrorRaised.Invoke(new TelbetorPromo.OnErrorRaisedArgs(m))).OnError("no network");
        }).Wait();
        // Answers raised off the main thread are queued, and no listener runs until the scene
        // advances.
        Assert.Empty(events);
        Play("wait 0.0167");
        Assert.Equal(new[]
        {
            "gdpr True", "result " + Result.__PROMOTION_GDPR_ACCEPTED, "gdpr False", "result " + Result.__PROMOTION_GDRP_REFUSED,
            "result " + Result.PROMOTION_LOADED_WITH_VIDEO, "closed", "error no network",
        }, events);
    }

    [Fact]
    public void AFailedSignInDropsScoresAndIsRetriedOnlyFromTheLeaderboard()
    {
        Launch(() => EasyMobile.GameServices.LoginFailsInTest = true);
        MonoSingleton<NativeCommon>.Instance.SubmitScore(5);
        Launch();
        // After the failed sign-in, the relaunch makes no further sign-in attempt, and score 5 is
        // never reported.
        Assert.DoesNotContain(Lines.Skip(Array.LastIndexOf(Lines, "[GameServices] sign-in failed") + 1), l => l.StartsWith("[GameServices]"));
        MonoSingleton<NativeCommon>.Instance.SubmitScore(6);
        // Scores submitted while signed out are dropped, not queued.
        Assert.DoesNotContain(Lines, l => l.StartsWith("[Leaderboard]"));
        // Only the leaderboard button tries sign-in again; after it succeeds, score 7 is reported.
        Play("tap LeaderboardButton", "wait 0.3");
        Assert.Equal("[GameServices] signed in", Lines.Last(l => l.StartsWith("[GameServices]")));
        MonoSingleton<NativeCommon>.Instance.SubmitScore(7);
        Assert.Contains("[Leaderboard] Score: score 7 reported", Lines);
    }

    [Fact]
    public void AnUnknownSystemLanguageKeepsEnglish()
    {
        CultureInfo ui = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        // The culture is restored even if launch throws, so other tests keep their own culture.
        try { Launch(); }
        finally { CultureInfo.CurrentUICulture = ui; }
        Play("tap PlayButton", "wait 1");
        // German has no text of its own here, so the English tutorial text stays.
        Assert.Equal("TAP TO JUMP", Text("TutorialText"));
    }

    [Fact]
    public void AdsStayWithoutAPaymentOrWithAForeignSavedKey()
    {
        Play("tap PlayButton", "wait 1", "tap NoAdsButton", "wait 0.3", "tap RestoreButton", "wait 0.3");
        Assert.Contains("The purchase of product Remove ads has failed.", Lines);
        // A value saved by another save store does not count as a purchase after relaunch.
        Tetris.SavingData.SetData("CounterSteps", 12345);
        Launch();
        ClearOutput();
        Play("tap PlayButton", "wait 1");
        Assert.True(Shown("NoAdsButton") && Shown("RestoreButton"));
        Play("tap", "wait 3");
        Assert.Contains("[Telbetor] ShowTelbetorPromo: no promotion", Lines);
        Die();
        // Die and four more games make five game overs, enough for an interstitial, with a banner
        // shown as well.
        PlayGames(4);
        Assert.Contains("[Ads] Banner shown: 1111", Lines);
        Assert.Contains("[Ads] Interstitial shown: 2222", Lines);
    }
}
