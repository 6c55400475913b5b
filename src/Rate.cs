/*
 * Decides when to show the rating prompt. Games counts finished games and CurrentInterval is the
 * threshold; both are persisted. On first use, the static constructor replaces the default message
 * and two button captions with localized text. After the dialog, the pressed button sets how many
 * games pass before the next prompt.
 */
using SmartLocalization;
using UnityEngine;

public static class Rate
{
    private static string _title = "Rate HopHopHop!";
    private static string _message = "Please, support us and review our game on the AppStore! Thank you!";
    private static string _okButton = "Ok!";
    private static string _remindButton = "Not now. Remind me later";
    private static string _dontLikeButton = "No. I don't like the game";

    private const string TITLE_LOCALIZATION_KEY = "";
    private const string MESSAGE_LOCALIZATION_KEY = "RATE";
    private const string OK_BUTTON_LOCALIZATION_KEY = "";
    private const string REMIND_LOCALIZATION_KEY = "RATE_REMIND";
    private const string DONT_LIKE_LOCALIZATION_KEY = "RATE_DONT_LIKE";

    /// <summary>
    /// Next interval per dialog button index: 0 gives 200 games, 1 gives 40 and 2 gives 150.
    /// </summary>
    private static int[] _intervals = new int[] { 200, 40, 150 };
    private const int OK_BUTTON_NUMBER = 0;
    private const int FIRST_INTERVAL = 20;

    private static int CurrentInterval
    {
        // Defaults to 20 games before the first prompt.
        get { return Saving.GetValue ("RateInterval", FIRST_INTERVAL); }
        set { Saving.SetValue ("RateInterval", value); }
    }
    private static int Games
    {
        get { return Saving.GetValue ("RateGames"); }
        set { Saving.SetValue ("RateGames", value); }
    }

    static Rate ()
    {
        LanguageManager manager = LanguageManager.Instance;
        _message = manager.GetTextValue (MESSAGE_LOCALIZATION_KEY);
        _remindButton = manager.GetTextValue (REMIND_LOCALIZATION_KEY);
        _dontLikeButton = manager.GetTextValue (DONT_LIKE_LOCALIZATION_KEY);
    }

    public static void OnGameOver ()
    {
        Games ++;

        // Skipped when an interstitial case is flagged; Games keeps counting, so the prompt
        // appears at the next eligible game over. Example: with interval 20, the prompt shows at
        // game 20 and the counter returns to 0.
        if (Games >= CurrentInterval && !AdsController.InterstitialCase) {
            NativeCommon.Instance.RateDialog ();
            Games = 0;
        }
    }

    public static void OnAlertButton (int number)
    {
        // Indices outside the table change nothing; button 0 also opens the store page.
        if (number < _intervals.Length) {
            CurrentInterval = _intervals [number];
            Games = 0;
            if (number == OK_BUTTON_NUMBER)
                Application.OpenURL ("https://play.google.com/store/apps/details?id=com.telbetor.hophophop");
        }
    }
}
