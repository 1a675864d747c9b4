using UnityEngine;
using UnityEngine.UI;

public class Lottery : MonoBehaviour {

	public Text CarName;
	public GameObject LotteryPanel;
	public SpriteRenderer CarImage;
	private string car;

	/// <summary>
	/// Opens the lottery with its draw fixed to the given car; the draw animation's "ShowCar" event
	/// then shows it.
	/// </summary>
	public void GiftCodeMode(string name){
		car = name;
		LotteryPanel.SetActive(true);
		LotteryPanel.GetComponent<Animator>().Play("Draw");
	}

	/// <summary>
	/// Shows the drawn car and keeps it as the player's, so that Shop.GetRandomCar can draw it.
	/// </summary>
	public void ShowCar(){
		CarImage.sprite = Resources.Load<Sprite>("Cars/" + car);
		CarName.text = car;
		PlayerPrefs.SetInt(car, 1);
	}
}
