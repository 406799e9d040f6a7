// Replacement for the PlayerPrefsX helper that MainProcessCode calls: a bool array kept in
// PlayerPrefs as one string of '0' and '1', one character a value.
using UnityEngine;

public static class PlayerPrefsX {
	public static bool SetBoolArray(string key, bool[] boolArray){
		char[] chars = new char[boolArray.Length];
		for(int i = 0; i < boolArray.Length; i++) chars[i] = boolArray[i] ? '1' : '0';
		PlayerPrefs.SetString(key, new string(chars));
		return true;
	}

	// A missing key gives an empty array.
	public static bool[] GetBoolArray(string key){
		string stored = PlayerPrefs.GetString(key);
		bool[] boolArray = new bool[stored.Length];
		for(int i = 0; i < stored.Length; i++) boolArray[i] = stored[i] == '1';
		return boolArray;
	}
}
