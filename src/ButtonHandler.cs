/*
 * Routes named UI button presses to panel toggles, logo and coin-box animations, scene loads,
 * Google Play screens, native share intents and Android dialogs. ButtonHandlerFunc and Share
 * switch on the string a button passes, and any name they don't list only logs or does nothing.
 * The shared GameScript is looked up in Start, and the device language arrives later through a
 * locale callback. ErrorShow is also called from other components on this object to show messages.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class ButtonHandler : MonoBehaviour {
	
	/// <summary>
	/// Found by the "GameScripts" object name in Start, so every case that touches it needs Start
	/// to have run first.
	/// </summary>
	private GameScript Game;
	public GameObject ErrorPanel;
	public Text ErrorText;
	public GameObject ErrorSignInButton;
	public string title = string.Empty;
	/// <summary>
	/// Stays unset until LocaleInfoLoaded runs, so CodeInfo shows the English text until the locale
	/// arrives.
	/// </summary>
	public string language;
	public Text debugText;

	/// <summary>
	/// The string comes from the button and is matched exactly, so a misspelt name only reaches the
	/// default log.
	/// </summary>
	public void ButtonHandlerFunc(string name){
		switch (name){
		// Stores a random car from Shop before the logo plays "Close"; LotteryClose repeats these
		// same two steps.
		case "NewGame":
			PlayerPrefs.SetString("SavedRandomizeCar", gameObject.GetComponent<Shop>().GetRandomCar());
		    Game.Logo.GetComponent<Animator>().Play("Close");
			break;
		case "Exit":
				Application.Quit();
			break;
		case "ExitClose":
			Game.ExitPanel.SetActive(false);
			break;
		case "ExitOpen":
			Game.ExitPanel.SetActive(true);
			break;
		case "Pause":
			Game.PauseFunc();
			break;
		case "ShopOpen":
			// The logo animator moves to "State_Play" while a panel is open and back to "State"
			// when it closes.
			Game.Logo.GetComponent<Animator>().Play("State_Play");
			Game.ShopObject.SetActive(true);
			break;
		case "ShopClose":
			Game.ShopObject.SetActive(false);
			Game.Logo.GetComponent<Animator>().Play("State");
			break;
		case "Demo":
			Application.LoadLevel("PlayServiceExample");
			break;
		case "Demo2":
			Application.LoadLevel("BillingImplementationExample");
			break;
		case "Clear":
			ObscuredPrefs.DeleteAll();
			AndroidNotificationManager.instance.CancelAllLocalNotifications();
			break;
		case "Settings":
			Game.SettingsPanel.SetActive(true);
			break;
		case "SettingsClose":
			Game.SettingsPanel.SetActive(false);
			break;
		case "CodeEnterOpen":
			// The logo is left alone on the game over screen, so only an open code panel during
			// play changes its state.
			if(!gameObject.GetComponent<GameScript>().gameovr) Game.Logo.GetComponent<Animator>().Play("State_Play");
			Game.CodeEnterPanel.SetActive(true);
			break;
		case "CodeEnterClose":
			Game.CodeEnterPanel.SetActive(false);
			if(!gameObject.GetComponent<GameScript>().gameovr) Game.Logo.GetComponent<Animator>().Play("State");
			break;
		case "CoinsGiftClose":
			Game.CoinsGiftPanel.SetActive(false);
			Game.CoinsBox.GetComponent<Animator>().Play("Update");
			break;
		case "NewTopClose":
			Game.NewTopPanel.SetActive(false);
			break;
		case "LotteryClose":
			PlayerPrefs.SetString("SavedRandomizeCar", gameObject.GetComponent<Shop>().GetRandomCar());
			Game.Logo.GetComponent<Animator>().Play("Close");
			break;
		case "ErrorClose":
			ErrorPanel.SetActive(false);
			ErrorSignInButton.SetActive(false);
			break;
		case "Leaderboard":
			// Without a connection, the error panel is shown together with a sign-in button, and
			// ErrorClose hides both again.
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
				GooglePlayManager.instance.ShowLeaderBoardsUI();
			}else{ 
				ErrorShow("Login is not executed.");
				ErrorSignInButton.SetActive(true);
			}
			break;
		case "Achievements":
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
				GooglePlayManager.instance.ShowAchievementsUI();
			}else{ 
				ErrorShow("Login is not executed.");
				ErrorSignInButton.SetActive(true);
			}
			break;
		case "CodeInfo":
			// Only the exact code "ru" picks the Russian text; any other language, or one not yet
			// loaded, gets English.
			if (language == "ru"){
				AndroidMessage.Create("О панели кодов", "Вы вошли в панель ввода кодов. Внизу написан ваш код, который вы можете давать другим пользователям Speed Driver для ввода в эту панель и получения подарка. Вы же в свою очередь можете брать такие-же коды у других пользователей и вводить их в приложение на своем телефоне.");
			}else{
				AndroidMessage.Create("Code panel info", "Welcome to the gift code screen!\nOn this screen you can find your personal gift code as well as exchange gift codes with other Speed Driver players in order to receive some coins.");
			}
			break;
		default:
			Debug.Log("False press!");
			break;
		}
	}

	/// <summary>
	/// Builds a message for the named event and passes the same text as both first arguments of the
	/// share intent; names not listed share nothing.
	/// </summary>
	public void Share(string name){
		string text = string.Empty;
		switch(name){
		case "NewTop":
			text = "I just get a new record in #speeddriver";
			AndroidSocialGate.StartShareIntent(text, text, string.Empty);
			break;
		case "GameOver":
			// Reads the current score from the GameScript on this object when the share button is
			// pressed.
			text = "I scored "+ gameObject.GetComponent<GameScript>().Score.ToString()+" in #speeddriver . How much can u?";
			AndroidSocialGate.StartShareIntent(text, text, string.Empty);
			break;
		case "CodePost":
			text = "Your gift code for #speeddriver is "+ gameObject.GetComponent<CodeGenerator>().PlayerCode.text+", join in and let's play together";
			AndroidSocialGate.StartShareIntent(text, text, string.Empty);
			break;
		case "CarGift":
			text = "Wow! I won "+ gameObject.GetComponent<Lottery>().CarName.text+" in #speeddriver";
			AndroidSocialGate.StartShareIntent(text, text, string.Empty);
			break;
		}
	}

	public void ErrorShow(string error){
		ErrorText.text = error;
		ErrorPanel.SetActive(true);
	}

	/// <summary>
	/// Caps rendering at 60 frames per second.
	/// </summary>
	void Awake(){
		Application.targetFrameRate = 60;
	}

	void Start () {
		// Subscribes before requesting the locale so the callback cannot be missed.
		Game = GameObject.Find("GameScripts").GetComponent<GameScript>();
		AndroidNativeUtility.instance.LocaleInfoLoaded += LocaleInfoLoaded;
		AndroidNativeUtility.instance.LoadLocaleInfo();
	}

	void Update () {
		// Escape, which is the Android back button, toggles pause through the same call as the
		// Pause button.
		if (Input.GetKeyUp (KeyCode.Escape)) Game.PauseFunc();
	}

	void LocaleInfoLoaded(AN_Locale locale) {
		language = locale.LanguageCode;
		// Unsubscribes after the first result, so the language is read once per session.
		AndroidNativeUtility.instance.LocaleInfoLoaded -= LocaleInfoLoaded;
	}
}
