using System;
using UnityEngine;

public class Gift : MonoBehaviour {

	public bool GiftAvailable;

	/// <summary>
	/// The first check of each day finds the gift, later ones that day don't; the day is kept in
	/// PlayerPrefs.
	/// </summary>
	public void Check(){
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		GiftAvailable = PlayerPrefs.GetString("GiftDay") != today;
		PlayerPrefs.SetString("GiftDay", today);
	}
}
