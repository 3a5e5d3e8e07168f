// Stand-in for EncryptedPlayerPrefs (a community script, not in the repository): each value is kept in
// PlayerPrefs with an MD5 checksum of the key, the value and a secret made from keys; a value whose
// checksum does not match (changed outside, or saved under other keys) reads as missing.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys = new string[0];

    static EncryptedPlayerPrefs() { Engine.Resetting += () => keys = new string[0]; }

    public static bool HasKey(string key) =>
        PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + "_md5") == Checksum(key, PlayerPrefs.GetString(key));

    public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

    public static int GetInt(string key) =>
        HasKey(key) && int.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.SetString(key + "_md5", Checksum(key, value));
    }

    public static string GetString(string key) => HasKey(key) ? PlayerPrefs.GetString(key) : "";

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.DeleteKey(key + "_md5");
    }

    static string Checksum(string key, string value) =>
        Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(key + "\n" + value + "\n" + string.Join("\n", keys))));
}
