/*
 * Works out how many mushrooms a rewarded video pays, from a saved count of rewards already given,
 * and starts that video; the payout shrinks as the count grows.
 */
using UnityEngine;

namespace hophophop
{
    /// <summary>
    /// Mushrooms for a rewarded video: 30, 25, 20, 15, then 10, like Gift's gifts.
    /// </summary>
    public static class Reward
    {
        private const int STEP_REWARD = 5;
        private const int MIN_REWARD = 10;
        private const int MAX_REWARD = 30;

        public static int GivenRewards
        {
            get { return Saving.GetValue ("GivenRewards"); }
            set { Saving.SetValue ("GivenRewards", value); }
        }

        public static int RewardValue
        {
            // Falls by 5 for each reward already given and is clamped to 10..30: 0 given pays 30,
            // 3 given pays 15, and 5 or more pays 10.
            get { return Mathf.Clamp (MAX_REWARD - STEP_REWARD * GivenRewards, MIN_REWARD, MAX_REWARD); }
        }

        public static void ShowReward ()
        {
            AdsController.ShowReward ();
        }
    }
}
