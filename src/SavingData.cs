/*
 * Reads and writes integers in Unity's PlayerPrefs by key; a key never written reads as
 * defaultValue, which is 0 unless the caller passes one.
 */
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Plain ints in PlayerPrefs.
    /// </summary>
    public static class SavingData
    {
        public static int GetData (string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt (key, defaultValue);
        }

        public static void SetData (string key, int value)
        {
            PlayerPrefs.SetInt (key, value);
        }
    }
}
