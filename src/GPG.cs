/*
 * Manages the Google Play Games sign-in and remembers the player's choice under the "GPG"
 * PlayerPrefs key. At start it reconnects when the saved choice is "connect". Connect works as a
 * toggle: disconnecting saves "disconnect" right away, while "connect" is only saved once a
 * successful result arrives.
 */
using UnityEngine;

public class GPG : MonoBehaviour {

	void Start () {
		if ((PlayerPrefs.HasKey ("GPG")) && (PlayerPrefs.GetString ("GPG") == "connect") && (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)){
			GooglePlayConnection.instance.connect ();
		}
	}

	public void Connect () {
		// Removing before adding keeps repeated presses from subscribing the handler more than
		// once.
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			GooglePlayConnection.instance.disconnect();
			PlayerPrefs.SetString("GPG", "disconnect");
		} else GooglePlayConnection.instance.connect();
		// Runs before any connection result arrives, and runs again from the handler when a
		// connection succeeds.
		gameObject.GetComponent<Settings>().ButtonUpdate();
	}

	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		// The random four-digit prefix changes the debug text even when two results carry the same
		// code.
		gameObject.GetComponent<ButtonHandler>().debugText.text = Random.Range(1000, 9999).ToString() + result.code.ToString();
		if (result.IsSuccess) {
			PlayerPrefs.SetString("GPG", "connect");
			gameObject.GetComponent<Settings>().ButtonUpdate();
			// The handler stays subscribed after a failed result and only detaches after a
			// success.
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}
	}
}
