// Stand-in for the PlayerPrefsX helper script: int arrays kept in PlayerPrefs as comma-separated text.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static int[] GetIntArray(string key)
	{
		string text = PlayerPrefs.GetString(key, "");
		return text.Length == 0 ? new int[0] : Array.ConvertAll(text.Split(','), int.Parse);
	}

	public static bool SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
		return true;
	}
}
