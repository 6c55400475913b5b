// One test a job of GAME.md section 8, each played from the example's scene with typed commands.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays each job end to end through the GameTest helpers: typed commands such as tap, wait, key,
/// swipe and answer drive the scene. Assertions read object visibility, texts, sprite names, saved
/// values and the printed lines for audio, ads, billing, analytics, URLs and game services.
/// Progress from earlier sessions is seeded with Saving.SetValue before Launch. Test hooks such as
/// CompletePurchaseInTest and LoginFailsInTest are set at the point in the flow where they are
/// needed.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// This is the store link expected at the end of the share message in Job13.
    /// </summary>
    private const string Store = "https://play.google.com/store/apps/details?id=com.example.game";

    private int Score => int.Parse(Text("Score"));

    [Fact]
    public void Job01_LaunchShowsTheMenuTheLevelAndTheSystemLanguage()
    {
        // The UI culture is swapped only around Launch and restored in finally, so the language is
        // picked at launch and later tests keep their culture even if Launch throws.
        CultureInfo ui = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try { Launch(); }
        finally { CultureInfo.CurrentUICulture = ui; }
        Assert.True(Shown("Logo") && Shown("PlayButton") && !Shown("MenuRecord"));
        Assert.Equal("1/18", Text("PlayersCount"));
        Assert.Equal("0/25", Text("Mushrooms"));
        var sprites = new HashSet<string>();
        // Forty samples 0.1 s apart cover four seconds, long enough to catch both the blink frame
        // and another skin0 frame.
        for (int i = 0; i < 40; i++)
        {
            Play("wait 0.1");
            sprites.Add(Sprite("Player(Clone)"));
        }
        Assert.Contains("skin0_blink", sprites);
        Assert.Contains(sprites, s => s.StartsWith("skin0_") && s != "skin0_blink");
        // At launch there are 3 rings, 2 floors, 3 clouds and 2 hills.
        Assert.Equal(new[] { 3, 2, 3, 2 }, new[] { "Ring(Clone)", "Floor(Clone)", "Cloud(Clone)", "Hill(Clone)" }.Select(n => All(n).Count()));
        Play("tap PlayButton", "wait 1");
        Assert.Equal("НАЖМИ, ЧТОБЫ ПРЫГНУТЬ", Text("TutorialText"));
    }

    [Fact]
    public void Job02_ARunScoresRingsSpeedsUpAndChangesColours()
    {
        SpriteRenderer logo = Obj("Logo").GetComponent<SpriteRenderer>();
        Color colour = logo.color;
        Play("tap PlayButton", "wait 1");
        Assert.True(Shown("TutorialPicture"));
        Play("tap");
        Assert.False(Shown("TutorialPicture"));
        Assert.Equal(GameController.EState.Gameplay, GameController.State);
        var steps = new List<int>();
        int last = 0;
        // Every change of score is recorded as a step, until six OpenDoor sounds have played.
        PlayUntil(() =>
        {
            if (Score != last)
                steps.Add(Score - last);
            last = Score;
            return Count("[Audio] play OpenDoor") == 6;
        });
        Assert.False(InMenu);
        // If any mushroom was taken, every 1-point step is dropped, because a mushroom adds one
        // point; the six steps that remain are rings, each worth 2 or 3.
        steps.RemoveAll(step => step == 1 && Count("[Audio] play Mushroom") > 0); // a mushroom on the way
        Assert.Equal(6, steps.Count);
        Assert.All(steps, step => Assert.InRange(step, 2, 3));
        Assert.True(Count("[Audio] play Jump") > 6);
        // Six hits make three speed changes, one for every two hits.
        Assert.Equal(new[] { "-3.3", "-3.4", "-3.5" }, Lines.Where(l => l.StartsWith("-3.")));
        Assert.NotEqual(colour, logo.color);
        Assert.Equal(3, All("Ring(Clone)").Count()); // six rings passed: the same three came back
    }

    [Fact]
    public void Job03_TakingAMushroomAddsAMushroomAndAPointAndMarksAnUnlock()
    {
        Saving.SetValue("Mushrooms", 24);
        Launch();
        Assert.Equal("24/25", Text("Mushrooms"));
        StartRun();
        int before = 0;
        PlayUntil(() =>
        {
            bool taken = Count("[Audio] play Mushroom") > 0;
            // before keeps the score seen on each check until the Mushroom sound is heard and then
            // freezes, so the final Score is compared with the score just before the pickup.
            before = taken ? before : Score;
            return taken;
        }, mushrooms: true);
        // At 25, the text shows the count alone, without a target after the slash.
        Assert.Equal("25", Text("Mushrooms"));
        Assert.Equal(before + 1, Score);
        Assert.Equal(25, Saved("Mushrooms"));
        Assert.Equal(1, Saved("SkinUnlockCase"));
    }

    [Fact]
    public void Job04_DeathEndsTheRunWithARecord()
    {
        StartRun();
        PlayUntil(() => Score >= 4);
        int score = Score;
        Assert.True(Shown("Flag"));
        // Over the death, these track the camera's highest y, whether PlayerDeath ever showed, and
        // the smallest RingFront scale. They are sampled every 1/60 s for up to 300 frames, until
        // the menu is back.
        float cameraY = 0, ringScale = 1;
        bool flicker = false;
        for (int i = 0; i < 300 && !InMenu; i++)
        {
            Play("wait 0.0167");
            cameraY = System.Math.Max(cameraY, Obj("Main Camera").transform.position.y);
            flicker |= Shown("PlayerDeath");
            ringScale = System.Math.Min(ringScale, Obj("RingFront").transform.localScale.x);
        }
        Play("wait 0.5");
        Assert.Equal(1, Count("[Audio] play Death"));
        Assert.True(cameraY > 0.1f);
        Assert.True(flicker);
        Assert.True(ringScale < 0.5f);
        Assert.True(Shown("PlayButton") && !Shown("Flag"));
        Assert.Equal("NEW RECORD: " + score + "!", Text("MenuRecord"));
        Assert.Equal(score, Saved("Record"));
        Assert.Contains("[Leaderboard] Score: score " + score + " reported", Lines);
        var blink = new HashSet<bool>();
        // Ten samples 0.1 s apart must see MenuRecord both enabled and disabled, so it is
        // blinking.
        for (int i = 0; i < 10; i++, Play("wait 0.1"))
            blink.Add(Obj("MenuRecord").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(2, blink.Count);
        // After the run the rings are laid out again, with the leftmost near x 7.45, to one
        // decimal.
        Assert.Equal(7.45f, All("Ring(Clone)").Min(r => r.transform.position.x), 1);
    }

    [Fact]
    public void Job05_PlayersWindowPagesAndChoosesSkins()
    {
        Saving.SetValue("Record", 5);
        Saving.SetValue("TotalPlayers", 12); // an update brought new players
        Saving.SetValue("OpenPlayers", 2);
        Launch();
        Assert.True(Shown("NewPlayersArrow"));
        Play("tap PlayersButton", "wait 1.5");
        Assert.False(Shown("NewPlayersArrow") || Shown("PlayButton"));
        // The grid holds 18 buttons over two pages, counting ordinary and Facebook ones together.
        Assert.Equal(18, Engine.Objects.Count(g => g.name.StartsWith("PlayerButton") || g.name.StartsWith("FacebookButton")));
        Assert.Equal(2, All("PageMarker(Clone)").Count());
        Assert.True(Shown("ScrollArrow"));
        float marker = Obj("CurrentPageMarker").transform.position.x;
        // key S moves the grid to local x -11.5, the page marker moves right and the scroll hint
        // hides, and Scrolling is saved as 1.
        Play("key S", "wait 0.5");
        Assert.Equal(-11.5f, Obj("PlayersGrid").transform.localPosition.x, 2);
        Assert.True(Obj("CurrentPageMarker").transform.position.x > marker && !Shown("ScrollArrow"));
        Assert.Equal(1, Saved("Scrolling"));
        // key A goes back a page and the -300 swipe goes forward again, so the grid ends on the
        // second page.
        Play("key A", "wait 0.5", "swipe -300", "wait 0.5");
        Assert.Equal(-11.5f, Obj("PlayersGrid").transform.localPosition.x, 2);
        // Back on the first page, PlayerButton7 is locked: the locked sound plays and the window
        // stays open.
        Play("swipe 300", "wait 0.5", "tap PlayerButton7", "wait 0.3");
        Assert.Contains("[Audio] play LockedCharacter", Lines);
        Assert.True(Shown("PlayersClose"));
        // The Facebook button opens the page, unlocks and selects skin 5 and closes the window,
        // which raises the count from 2 to 3.
        Play("tap FacebookButton5", "wait 1");
        Assert.Contains("[URL] https://facebook.com/examplestudio", Lines);
        Assert.Equal(1, Saved("SkinUnlockFacebook5"));
        Assert.Equal(5, Saved("CurrentPlayer"));
        Assert.True(Shown("PlayButton"));
        Assert.Equal("3/18", Text("PlayersCount"));
        Play("tap PlayersButton", "wait 1.5", "tap PlayerButton1", "wait 1");
        Assert.Equal(1, Saved("CurrentPlayer"));
        Assert.Equal("skin1", Sprite("Player(Clone)"));
    }

    [Fact]
    public void Job06_TheSkinButtonSpendsThePriceOnTheNextSkin()
    {
        // With 27 mushrooms and the case unlocked, the button buys skin1 for 25, leaving 2, and
        // the next target becomes 30.
        Saving.SetValue("Mushrooms", 27);
        Saving.SetValue("SkinUnlockCase", 1);
        Launch();
        Assert.True(Shown("SkinButton"));
        Assert.Equal("skin1", Sprite("SkinPicture"));
        Play("tap SkinButton", "wait 1");
        Assert.False(Shown("SkinButton"));
        Assert.Equal(2, Saved("Mushrooms"));
        Assert.Equal("2/30", Text("Mushrooms"));
        Assert.Equal("2/18", Text("PlayersCount"));
        Assert.Equal(1, Saved("CurrentPlayer"));
        Assert.StartsWith("skin1", Sprite("Player(Clone)"));
        Assert.Contains("[Audio] play NewCharacter", Lines);
    }

    [Fact]
    public void Job07_AGiftAfterThirtyGamesAddsItsMushrooms()
    {
        // The gift appears on the 30th game and not before.
        PlayGames(29);
        Assert.False(Shown("GiftButton"));
        PlayGames(1);
        Assert.True(Shown("GiftButton"));
        Play("tap GiftButton", "wait 1.5");
        Assert.Contains("[Audio] play Gift", Lines);
        Assert.Equal("+30", Text("MushroomBonus"));
        // After two more seconds the 30 mushrooms are saved and the gift button is gone.
        Play("wait 2");
        Assert.Equal(30, Saved("Mushrooms"));
        Assert.False(Shown("GiftButton"));
    }

    [Fact]
    public void Job08_TheRewardButtonPlaysAVideoForMushrooms()
    {
        // The reward button appears on the fourth game, not the third.
        PlayGames(3);
        Assert.False(Shown("RewardButton"));
        PlayGames(1);
        Assert.True(Shown("RewardButton"));
        Assert.Equal("+30", Text("RewardValue"));
        Play("tap RewardButton", "wait 2");
        Assert.Contains("[Ads] Rewarded video shown: 3333", Lines);
        Assert.Equal(30, Saved("Mushrooms"));
        Assert.Equal(1, Saved("GivenRewards"));
        Assert.Equal("+30", Text("MushroomBonus"));
    }

    [Fact]
    public void Job09_AnInterstitialEveryFiveGamesSilencesTheMusic()
    {
        AudioSource music = Obj("SoundMusic").GetComponent<AudioSource>();
        float during = -1;
        // OnLine runs for every output line, so the music volume is captured at the moment the
        // interstitial is reported as watched.
        OnLine = line => { if (line.Contains("af_ads_watched {af_placement=INTERSTITIAL}")) during = music.volume; };
        PlayGames(2);
        Assert.Contains("[Ads] Banner shown: 1111", Lines);
        PlayGames(2);
        Assert.DoesNotContain(Lines, l => l.StartsWith("[Ads] Interstitial"));
        // The fifth game brings exactly one interstitial; the music is at 0 during it and back at
        // 1 afterwards.
        PlayGames(1);
        Assert.Equal(1, Count("[Ads] Interstitial shown: 2222"));
        Assert.Equal(0, during);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void Job10_ANoAdsPaymentDropsAdsForGood()
    {
        // Before payment, the purchase reports unpaid and restore finds nothing, so both buttons
        // stay.
        Play("tap PlayButton", "wait 1", "tap NoAdsButton", "wait 0.3", "tap RestoreButton", "wait 0.3");
        Assert.Contains("[Billing] Purchase of Remove ads: unpaid", Lines);
        Assert.Contains("[Billing] Restore: nothing to restore", Lines);
        Assert.True(Shown("NoAdsButton") && Shown("RestoreButton"));
        Play("tap", "wait 3");
        // Completing the purchase hides both buttons and sends the purchase analytics event.
        EasyMobile.InAppPurchasing.CompletePurchaseInTest("Remove ads");
        Assert.False(Shown("NoAdsButton") || Shown("RestoreButton"));
        Assert.Contains("[Analytics] af_purchase {Item=Remove ads, currency=USD, value=0.99}", Lines);
        // A relaunch and five more games show that the purchase is kept: no interstitial, banner
        // or promo lines are printed.
        Launch();
        ClearOutput();
        PlayGames(5);
        Play("tap PlayButton", "wait 1");
        Assert.False(Shown("NoAdsButton"));
        Assert.DoesNotContain(Lines, l => l.StartsWith("[Ads] Interstitial") || l.StartsWith("[Ads] Banner shown") || l.StartsWith("[Telbetor]"));
    }

    [Fact]
    public void Job11_MuteButtonsSilenceSoundAndMusicAndAreKept()
    {
        // Both mute taps are saved, so after Launch the sound stays off and the music stays at
        // volume 0 until they are tapped again.
        Play("tap PlayButton", "wait 1", "tap SoundButton", "tap MusicButton", "wait 0.3");
        Assert.Equal("sound_off", Sprite("SoundButton"));
        Assert.Equal("music_off", Sprite("MusicButton"));
        Assert.Equal(0, Obj("SoundMusic").GetComponent<AudioSource>().volume);
        ClearOutput();
        Play("tap", "wait 0.5");
        Assert.DoesNotContain(Lines, l => l.StartsWith("[Audio]"));
        Launch();
        Play("tap PlayButton", "wait 1");
        Assert.Equal("sound_off", Sprite("SoundButton"));
        Assert.Equal(0, Obj("SoundMusic").GetComponent<AudioSource>().volume);
        Play("tap SoundButton", "wait 0.3");
        Assert.Equal("sound_on", Sprite("SoundButton"));
        // Turning sound back on saves MuteSFX as 0.
        Assert.Equal(0, Saved("MuteSFX"));
    }

    [Fact]
    public void Job12_TheRatingPromptComesAfterTwentyGameOversOutsideAnInterstitial()
    {
        PlayGames(20); // the 20th game over has its interstitial
        Assert.DoesNotContain(Lines, l => l.StartsWith("[Rating]"));
        PlayGames(1);
        Assert.Single(Lines, l => l.StartsWith("[Rating]"));
        // Answering 0 opens the store page and saves 200 as RateInterval.
        Play("answer 0");
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=com.telbetor.hophophop", Lines);
        Assert.Equal(200, Saved("RateInterval"));
    }

    [Fact]
    public void Job13_ShareSendsTheScoreAndTheStoreLink()
    {
        StartRun();
        PlayUntil(() => Score >= 4);
        int score = Score;
        Die();
        Play("tap ShareButton", "wait 0.5");
        // The message carries the score of the run and the Store link.
        Assert.Contains("[Share] subject: HopHopHop game! message: I scored " + score + " points! Can you beat me? " + Store, Lines);
    }

    [Fact]
    public void Job14_LinksLeaderboardAndMediationTest()
    {
        // The failure flag is set through Launch's argument, and the next assert shows that the
        // launch sign-in already fails.
        Launch(() => EasyMobile.GameServices.LoginFailsInTest = true);
        Assert.Contains("[GameServices] sign-in failed", Lines);
        Play("tap LikeButton", "tap TwitterButton", "tap MediationTestButton", "tap LeaderboardButton", "wait 0.3");
        Assert.Contains("[URL] https://facebook.com/telbetorgames?fref=ts", Lines);
        Assert.Contains("[URL] https://twitter.com/telbetorgames", Lines);
        Assert.Contains("[Ads] Test suite shown", Lines);
        // A leaderboard tap while signed out tries to sign in again and fails, making two failures
        // in all.
        Assert.Equal(2, Count("[GameServices] sign-in failed"));
        EasyMobile.GameServices.LoginFailsInTest = false;
        // Once the flag is cleared, the two leaderboard taps lead to signing in and to the empty
        // board being shown.
        Play("tap LeaderboardButton", "wait 0.3", "tap LeaderboardButton", "wait 0.3");
        Assert.Contains("[GameServices] signed in", Lines);
        Assert.Contains("[Leaderboard] shown: no scores", Lines);
        Play("tap InfoButton", "wait 1", "tap OtherAppHop", "tap OtherAppTurn");
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=com.example.firstgame", Lines);
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=com.example.turngame", Lines);
    }

    [Fact]
    public void Job15_InfoWindowOpensAndCloses()
    {
        Play("tap InfoButton", "wait 1");
        Assert.StartsWith("Tap to jump through the rings.", Text("InfoText"));
        // The info window hides the play button, the character and the score, and closing it
        // brings them back.
        Assert.False(Shown("PlayButton") || Shown("Player(Clone)") || Shown("Score"));
        Play("tap InfoClose", "wait 1");
        Assert.False(Shown("InfoText") || Shown("InfoClose"));
        Assert.True(Shown("PlayButton") && Shown("Player(Clone)") && Shown("Score"));
    }

    [Fact]
    public void Job16_DebugValuesApplySaveAndComeBack()
    {
        Play("tap DebugButton", "wait 1");
        // The debug window shows 11 active DebugItem objects.
        Assert.Equal(11, Engine.Objects.Count(g => g.GetComponent<DebugItem>() != null && g.activeInHierarchy));
        Assert.Equal("PlayerJumpForce: 500", Text("PlayerJumpForce"));
        // Two plus taps raise the jump force by 50 in all, from 500 to 550, and one minus tap
        // lowers the minimum ring gap to 4.22.
        Play("tap DebugPlayerJumpForcePlus", "tap DebugPlayerJumpForcePlus", "tap DebugRingGapMinMinus", "wait 0.3");
        Assert.Equal("PlayerJumpForce: 550", Text("PlayerJumpForce"));
        Play("tap DebugClose", "wait 1");
        Launch();
        Play("tap DebugButton", "wait 1");
        Assert.Equal("PlayerJumpForce: 550", Text("PlayerJumpForce"));
        Assert.StartsWith("RingGapMin: 4.22", Text("RingGapMin"));
        Play("tap DebugClose", "wait 1");
        StartRun();
        // The saved values survive Launch: the run starts with an upward velocity of 11, rounded
        // to whole units, and the generator uses the new gap.
        Assert.Equal(11f, Player.GetComponent<Rigidbody2D>().velocity.y, 0);
        Assert.Equal(4.22f, GeneratorValues.RING_MIN_GAP_X, 3);
    }

    [Fact]
    public void Job17_ResetAllDataForgetsProgress()
    {
        StartRun();
        PlayUntil(() => Score >= 2);
        Die();
        Assert.True(Saved("Record") > 0);
        // Reset clears Record, and the next launch logs af_install again and shows no record.
        Play("tap ResetButton", "wait 0.3");
        Assert.Equal(0, Saved("Record"));
        ClearOutput();
        Launch();
        Assert.Contains("[Analytics] af_install {}", Lines);
        Assert.False(Shown("MenuRecord"));
    }

    [Fact]
    public void Job18_PromoIsRequestedAndAnalyticsAreSent()
    {
        // Results are collected only from the moment the listener is added.
        var results = new List<Telbetor.TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum>();
        Telbetor.TelbetorPromo.onPromotionResult.AddListener(a => results.Add(a.PromotionResult));
        Assert.Equal(1, Count("[Analytics] af_install {}"));
        Assert.Equal(1, Count("[Analytics] af_app_session {}"));
        // The promo request is reported between 1.4 s and 1.6 s in.
        Play("wait 1.4");
        Assert.DoesNotContain("[Telbetor] ShowTelbetorPromo: no promotion", Lines);
        Play("wait 0.2");
        Assert.Contains("[Telbetor] ShowTelbetorPromo: no promotion", Lines);
        // The one request gives exactly one result, a failure.
        Assert.Equal(new[] { Telbetor.TelbetorPromo.OnPromotionResultArgs.PromotionResultEnum.PROMOTION_FAILED_UNDEFINED_ERROR }, results);
        PlayGames(5);
        Assert.Contains("[Analytics] af_ads_watched {af_placement=INTERSTITIAL}", Lines);
        Assert.Contains("[Analytics] af_ads_watched {af_placement=BANNER}", Lines);
        // A relaunch counts a new session but no new install.
        Launch();
        Assert.Equal(1, Count("[Analytics] af_install {}"));
        Assert.Equal(2, Count("[Analytics] af_app_session {}"));
    }

    [Fact]
    public void Job19_SavedNumbersAreEncryptedAndChecked()
    {
        StartRun();
        PlayUntil(() => Score >= 4);
        int score = Score;
        Die();
        // GAME_PREFS names the prefs file, whose lines hold a type, a key and a value separated by
        // tabs.
        string prefs = System.Environment.GetEnvironmentVariable("GAME_PREFS");
        string line = File.ReadAllLines(prefs).Single(l => l.Contains("\tRecord\t"));
        // The stored Record value is not the plain score.
        Assert.DoesNotContain("\t" + score, line);
        Launch();
        Assert.Equal("RECORD: " + score, Text("MenuRecord"));
        char[] value = line.Split('\t')[2].ToCharArray();
        // Flipping the value's second character between A and B makes the stored number fail its
        // check, so the next Launch reads Record as 0; this needs a value of at least two
        // characters.
        value[1] = value[1] == 'A' ? 'B' : 'A';
        // Only the Record line is rewritten, with s as its first field; every other line is
        // written back unchanged.
        File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l == line ? "s\tRecord\t" + new string(value) : l));
        Launch();
        Assert.Equal(0, Saved("Record"));
        Assert.False(Shown("MenuRecord"));
    }

    [Fact]
    public void Job20_TheFpsLabelIsDrawnEachFrame()
    {
        // The show command prints the labels drawn; a 16.7 ms frame is 60 fps.
        Play("wait 2", "show");
        Assert.Contains("  label \"16.7 ms (60 fps)\"", Lines);
        // After two seconds there is only one label, so Engine.Labels holds just the last frame's
        // labels.
        Assert.Equal(new[] { "16.7 ms (60 fps)" }, Engine.Labels);
    }
}
