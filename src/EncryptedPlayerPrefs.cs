using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Ints kept in PlayerPrefs encrypted: the value is XORed with a pad and signed, both derived by
/// HMAC-SHA256 from the private key, the keys and the pref's own name. A value that is missing,
/// tampered with or moved to another name reads as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
    public static string SetPrivatKey;

    /// <summary>
    /// Extra secrets mixed into the encryption key.
    /// </summary>
    public static string[] keys = new string[0];

    public static int GetInt (string key, int defaultValue = 0)
    {
        byte[] data;
        try { data = Convert.FromBase64String (PlayerPrefs.GetString (key, "")); }
        catch (FormatException) { return defaultValue; }

        if (data.Length != 12 || !data.Skip (4).SequenceEqual (Hash (key, data.Take (4).ToArray ()).Take (8)))
            return defaultValue;

        return BitConverter.ToInt32 (Xor (key, data), 0);
    }

    public static void SetInt (string key, int value)
    {
        byte[] cipher = Xor (key, BitConverter.GetBytes (value));
        PlayerPrefs.SetString (key, Convert.ToBase64String (cipher.Concat (Hash (key, cipher).Take (8)).ToArray ()));
    }

    private static byte[] Xor (string key, byte[] data)
    {
        byte[] pad = Hash (key, Encoding.UTF8.GetBytes ("pad"));
        return data.Take (4).Select ((b, i) => (byte)(b ^ pad[i])).ToArray ();
    }

    private static byte[] Hash (string key, byte[] data)
    {
        string secret = SetPrivatKey + "|" + string.Join ("|", keys) + "|" + key;
        return HMACSHA256.HashData (Encoding.UTF8.GetBytes (secret), data);
    }
}
