// Stand-in for the anti-cheat prefs library (CodeStage.AntiCheat): ObscuredInt, and ObscuredPrefs, which
// keeps its keys and values in Unity's PlayerPrefs, obscured with the crypto key (XOR, then Base64).
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
	public struct ObscuredInt {
		private int value;
		public static implicit operator ObscuredInt(int value){ return new ObscuredInt { value = value }; }
		public static implicit operator int(ObscuredInt obscured){ return obscured.value; }
		public override string ToString(){ return value.ToString(); }
	}

	public static class ObscuredPrefs {
		private static string cryptoKey = "stand-in";

		public static void SetNewCryptoKey(string newKey){ cryptoKey = newKey; }

		private static byte[] Xor(byte[] data){
			byte[] key = Encoding.UTF8.GetBytes(cryptoKey);
			for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
			return data;
		}

		private static string Obscure(string text){ return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text))); }
		private static string Reveal(string text){ return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text))); }

		public static int GetInt(string key, int defaultValue = 0){ int v; return int.TryParse(GetString(key), out v) ? v : defaultValue; }
		public static void SetInt(string key, int value){ SetString(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = ""){ return HasKey(key) ? Reveal(PlayerPrefs.GetString(Obscure(key))) : defaultValue; }
		public static void SetString(string key, string value){ PlayerPrefs.SetString(Obscure(key), Obscure(value)); }
		public static bool HasKey(string key){ return PlayerPrefs.HasKey(Obscure(key)); }
		public static void DeleteAll(){ PlayerPrefs.DeleteAll(); }
		public static void Save(){ PlayerPrefs.Save(); }
	}
}

namespace CodeStage.AntiCheat.Examples {
	/// <summary>Empty: the scripts import this namespace and call nothing in it.</summary>
	public static class ExamplesNamespace {}
}
