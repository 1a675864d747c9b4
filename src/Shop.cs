using System.Collections.Generic;
using UnityEngine;

public class Shop : MonoBehaviour {

	private string[] cars = {"Standart", "cooper", "selvia", "folken"};

	/// <summary>
	/// Draws one of the player's cars: Standart is always the player's, and so is every car that
	/// Lottery.ShowCar has kept.
	/// </summary>
	public string GetRandomCar(){
		List<string> owned = new List<string>();
		foreach (string car in cars){
			if (car == "Standart" || PlayerPrefs.GetInt(car) == 1) owned.Add(car);
		}
		return owned[Random.Range(0, owned.Count)];
	}
}
