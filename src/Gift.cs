/*
 * Manages a persisted mushroom gift. After 30 started games, a game over grants a gift that
 * shrinks with each earlier gift. A pending gift survives one game over. The next game over
 * discards it, unless the user consumed it first through ConsumeGift(true). Counters load from
 * Saving on first use and are saved after each change.
 */
using UnityEngine;

/// <summary>
/// Подарочные грибочки
/// </summary>
public static class Gift
{
    private const int GAMES_COUNT = 30;
    private const int STEP_GIFT = 5;
    private const int MIN_GIFT = 10;
    private const int MAX_GIFT = 30;
        
    public static int GiftValue = Saving.GetValue("GiftValue");

    private static int
        _games = Saving.GetValue("GiftGames"),
        _gameovers = Saving.GetValue("GiftGameovers"),
        _givenGifts = Saving.GetValue("GivenGifts");


    public static void OnStartGameplay()
    {
        _games++;

        Saving.SetValue("GiftGames", _games);
    }

    public static void OnGameOver()
    {
        if (GiftValue > 0)
        {
            if (_gameovers > 0)
            {
                ConsumeGift(false);
            }
            else
            {
                _gameovers++;

                Saving.SetValue("GiftGameovers", _gameovers);
            }
        }

        // Runs after the pending-gift check, so a gift granted here is not consumed by this same
        // game over.
        if (_games >= GAMES_COUNT)
        {
            GiftValue = GiveGift();

            Saving.SetValue("GiftValue", GiftValue);            
        }
    }

    /// <summary>
    /// Даём подарок
    /// </summary>
    /// <returns>Размер подарка в грибочках</returns>
    private static int GiveGift()
    {
        // Examples: no earlier gifts gives 30, one gives 25, and four or more give the floor of
        // 10.
        int giftValue = Mathf.Clamp(MAX_GIFT - STEP_GIFT * _givenGifts, MIN_GIFT, MAX_GIFT);
        
        _games = 0;
        _givenGifts++;

        Saving.SetValue("GiftGames", _games);
        Saving.SetValue("GivenGifts", _givenGifts);

        return giftValue;
    }

    /// <summary>
    /// Используем подарок
    /// </summary>
    /// <param name="byUser">Если подарочек задействовал пользователь</param>
    public static void ConsumeGift(bool byUser)
    {
        if (byUser)
            MonoSingleton<GUIController>.Instance.IncreaseValue(GUIController.EGUI.Mushroom, GiftValue);

        _gameovers = 0;

        GiftValue = 0;

        // Reads the stored size before it is overwritten with zero below, so the GUI receives the
        // amount just consumed.
        MonoSingleton<GUIController>.Instance.OnConsumeGift(byUser, Saving.GetValue("GiftValue"));

        Saving.SetValue("GiftGameovers", _gameovers);
        Saving.SetValue("GiftValue", GiftValue);
    }
}
