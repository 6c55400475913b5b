/// <summary>
/// Persists integer settings and progress through EncryptedPlayerPrefs under string keys. The
/// constants name the keys used across the game, but several callers in this code pass the same
/// strings as literals, such as "CurrentPlayer", "RateGames" and "MuteSFX". Changing a constant's
/// value therefore does not move those callers. The one-argument GetValue leaves the result for a
/// missing key to EncryptedPlayerPrefs; pass a default when absence must be told apart.
/// </summary>
public static class Saving
{
    public const string TOTAL_GAMES = "TotalGames";
    public const string RECORD = "Record";
    public const string MUSHROOMS = "Mushrooms";
    public const string TOTAL_PLAYERS = "TotalPlayers";
    public const string OPEN_PLAYERS = "OpenPlayers";
    public const string CURRENT_PLAYER = "CurrentPlayer";
    public const string GIFT_GAMES = "GiftGames";
    public const string GIFT_GAMEOVERS = "GiftGameovers";
    public const string GIFT_VALUE = "GiftValue";
    public const string GIVEN_GIFTS = "GivenGifts";
    public const string SKIN_UNLOCK_CASE = "SkinUnlockCase";
    public const string COLOR_NUMBER = "ColorNumber";
    public const string ADS_INTERSTITIALS_GAMES = "AdsInterstitialsGames";
    public const string ADS_REWARD_GAMES = "AdsRewardGames";
    public const string GIVEN_REWARDS = "GivenRewards";
    public const string RATE_GAMES = "RateGames";
    public const string RATE_INTERVAL = "RateInterval";
    public const string MUTE_SFX = "MuteSFX";
    public const string MUTE_MUSIC = "MuteMusic";
    public const string TOOLTIP_NEW_PLAYERS = "NewPlayers";
    public const string TOOLTIP_SCROLLING = "Scrolling";

    public static int GetValue (string key)
    {
        return EncryptedPlayerPrefs.GetInt (key);
    }

    public static int GetValue (string key, int defaultValue)
    {
        return EncryptedPlayerPrefs.GetInt (key, defaultValue);
    }

    public static void SetValue (string key, int value)
    {
        EncryptedPlayerPrefs.SetInt (key, value);
    }
}
