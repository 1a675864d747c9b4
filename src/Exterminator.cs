/*
 * Logs the velocity of any Rigidbody2D that enters this trigger.
 */
using UnityEngine;

public class Exterminator : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		Debug.Log(other.GetComponent<Rigidbody2D>().velocity);
	}
}
