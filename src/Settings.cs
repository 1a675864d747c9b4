using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	public Text SignInText;

	void Start(){
		// GPG.Start may have signed in again without calling ButtonUpdate.
		ButtonUpdate();
	}

	public void ButtonUpdate(){
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			SignInText.text = "Sign out";
		}else{
			SignInText.text = "Sign in";
		}
	}
}
