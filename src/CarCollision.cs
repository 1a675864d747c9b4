/*
 * Handles the player car's trigger contacts by their spawned names. Hitting a "Boot" or "Truck"
 * clone spawns the burn effect, ends the game and destroys the car, while score triggers and coins
 * add to the totals and play a sound.
 */
using UnityEngine;

public class CarCollision : MonoBehaviour {

	public GameObject BurnAnim;
	private GameScript Game;
	public AudioClip bonusclip;
	public AudioClip coinclip;
	public AudioSource CoinsAudio;

	void OnTriggerEnter2D(Collider2D other){
		if(other.name == "Boot(Clone)" | other.name == "Truck(Clone)"){
			if (other.name == "Boot(Clone)"){
				// Only the boot is moved away to (10,8) before the car is destroyed; the truck
				// stays in place.
				other.transform.position = new Vector2(10,8);
			}
			Instantiate(BurnAnim, gameObject.transform.localPosition, Quaternion.identity);
			Game.GameOver();
			Destroy(gameObject);
		}else if(other.name == "ScoreCounter(Clone)"){
			Game.AddScore();
			CoinsAudio.clip = bonusclip;
			CoinsAudio.Play();
		}else if(other.name == "Coin(Clone)"){
			Game.AddCoin();
			// The coin is moved to (10,8) instead of being destroyed, which takes it out of play
			// for this pass.
			other.transform.position = new Vector2(10,8);
			CoinsAudio.clip = coinclip;
			CoinsAudio.Play();
		}
	}

	void Start(){
		Game = GameObject.Find("GameScripts").GetComponent("GameScript") as GameScript;
	}
}
