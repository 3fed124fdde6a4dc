// Stands in for EncryptedPlayerPrefs: strings kept in PlayerPrefs beside a check value derived from keys,
// so a value edited outside the game reads as missing.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	const string CHECK = "#check";
	public static string[] keys;

	static EncryptedPlayerPrefs()
	{
		Engine.OnReset += () => keys = null;
	}

	public static void SetString(string key, string value)
	{
		value = value ?? "";
		PlayerPrefs.SetString(key + CHECK, Check(key, value));
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>The stored value, or "" when it is missing or its check value does not match.</summary>
	public static string GetString(string key)
	{
		return HasKey(key) ? PlayerPrefs.GetString(key) : "";
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + CHECK) == Check(key, PlayerPrefs.GetString(key));
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + CHECK);
	}

	static string Check(string key, string value)
	{
		string all = string.Join("\n", keys ?? new string[0]) + "\n" + key + "\n" + value;
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(all)));
	}
}
