/*
 * Makes, stores and redeems gift codes shaped as a three-digit checksum, a type letter and
 * letters. A checksum is the sum of the character codes after its three digits. Friend codes ('F')
 * pay coins or, on certain invite counts, a car. A single fixed 'G' code gives a car. Codes that
 * have been redeemed are kept in an XML file under internal storage, and its path only exists once
 * the storage path callback has run.
 */
using UnityEngine;
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Xml;

public class CodeGenerator : MonoBehaviour {
	private RandomScr Rnd = new RandomScr();
	private const string fileName = "Codes.xml";
	private const string FRIENDLY_ACHIEVEMENT_ID = "YOUR_FRIENDLY_ACHIEVEMENT_ID";
	private const string SFRIENDLY_ACHIEVEMENT_ID = "YOUR_SFRIENDLY_ACHIEVEMENT_ID";
	public Text PlayerCode;
	private string path;

	void Start(){
		AndroidNativeUtility.instance.InternalStoragePathLoaded += InternalStoragePathLoaded;
		AndroidNativeUtility.instance.GetInternalStoragePath();

		if (ObscuredPrefs.HasKey("YourCode")){
			PlayerCode.text = ObscuredPrefs.GetString("YourCode");
		}else{
			// On first run a friend code is made and saved in ObscuredPrefs, so the player keeps
			// the same code after that.
			PlayerCode.text = CodeCreator("friends");
		}
	}

	public void GenerateGiftCode(string type){
		PlayerCode.text = CodeCreator(type);
	}

	public string CodeCreator(string type){
		string text;
		switch (type){
		// Sums the character codes of the fixed name plus 'G', which gives 589, the exact value
		// the 'G' case in CheckCode matches.
		case "gift":
			string name = "RENDELL";
			int y = 0;
			for(int i = 0; i <= name.Length-1; i++){
				y = y + Convert.ToInt32(name[i]);
			}
			y = y + Convert.ToInt32('G');
			text = y.ToString() + "G" + name;
			
			return text;
		default:
			// Draws five values from 65 to 90 until their sum is divisible by 3; adding 'F' (70)
			// then leaves a remainder of 1. Example: "AAABB" sums to 327, plus 70 gives
			// "397FAAABB", which is nine characters long.
			do{
				text = string.Empty;
				int x;
				y = 0;
				for (int i = 1; i <= 5; i++){
					x = Rnd.GetRnd(65,90);
					y = y + x;
					text = text + Convert.ToChar(x);
				}
			}while (y % 3 != 0);
			y = y + Convert.ToInt32('F');
			
			Debug.Log (y);
			Debug.Log (text);
			text = y.ToString() + "F" + text;
			
			ObscuredPrefs.SetString("YourCode", text);
			ObscuredPrefs.Save();

			return text;
		}
	}

	/// <summary>
	/// With create true, it loads the existing file and appends a Code element to its "Codes" root;
	/// with create false, it starts a new document with that root.
	/// </summary>
	void SaveCode(bool create, string code){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		XmlNode docNode;
		if (create){
			xmlDoc.Load (path);
			docNode = xmlDoc.SelectSingleNode("Codes");
		}else{
			docNode = xmlDoc.CreateElement("Codes");
			xmlDoc.AppendChild(docNode);
		}
		
		var codenode = xmlDoc.CreateElement("Code");
		codenode.InnerText = code;
		docNode.AppendChild(codenode);
		
		xmlDoc.Save (path);
	}

	/// <summary>
	/// Returns true while the code is not found in the file. If no file exists, it only compares
	/// the code with the player's own code and then creates the file holding that code, so the
	/// player's own code is rejected on every later check too.
	/// </summary>
	bool CheckCodeXML(string code){
		bool unused = true;
		if (File.Exists(path)){
			XmlTextReader textReader = new XmlTextReader (path);
			textReader.XmlResolver = null;
			// Stops reading as soon as a match clears unused.
			while (textReader.Read () && unused)
			{
				if (textReader.IsStartElement ("Code") && !textReader.IsEmptyElement && textReader.ReadString() == code)
				{
					unused = false;
					Debug.Log("false");
				}
			}
			textReader.Close ();
			Debug.Log("true");
		}else{
			if (code == ObscuredPrefs.GetString("YourCode")){
				unused = false;
			}
			SaveCode(false, ObscuredPrefs.GetString("YourCode"));
		}
		return unused;
	}

	void InternalStoragePathLoaded(string andPath) {
		path = andPath + "/" + fileName;
		AndroidNativeUtility.instance.InternalStoragePathLoaded -= InternalStoragePathLoaded;
	}

	public void CheckCode(InputField code){
		if (code.text != string.Empty){
			// Nine is the length of a friend code; shorter input is rejected before any parsing.
			if (code.text.Length >= 9){
				int checksum = 0;
				int sum = 0;
				string part = string.Empty;
				// The first three characters are read as the checksum; a non-numeric prefix leaves
				// checksum at 0.
				part = part + code.text[0] + code.text[1] + code.text[2];
				int.TryParse(part, out checksum);
				part = string.Empty;
				for(int i = 3; i <= code.text.Length-1; i++){
					sum = sum + Convert.ToInt32(code.text[i]);
					part = part + code.text[i];
				}
				Debug.Log(checksum);
				Debug.Log(sum);
				Debug.Log(part);

				bool check = CheckCodeXML(code.text);

				// Checksum 589 is not divisible by 3, so both code kinds pass this test, while a
				// made-up code whose sum is divisible by 3 fails.
				if ((checksum == sum) && (checksum % 3 != 0) && check){
					switch (code.text[3]){
					case 'F':
						// The invite count is stored even when a milestone gives a car in place of
						// coins.
						int invfr = PlayerPrefs.GetInt("invitecount");
						invfr++;
						Debug.Log("Invite count = " + invfr);
						if (AchivmentsCheck(invfr)){
							ObscuredInt coins = ObscuredPrefs.GetInt("Coins");
							coins = coins + 35; 
							ObscuredPrefs.SetInt("Coins", coins);
							ObscuredPrefs.Save();
							if (gameObject.GetComponent<GameScript>().gameovr){
								// Once the balance reaches 100, the game over screen shows the
								// lottery option in place of the friends option.
								if (coins >= 100)
								{
									gameObject.GetComponent<GameScript>().GameOver_Friends.SetActive(false);
									gameObject.GetComponent<GameScript>().GameOver_Lottery.SetActive(true);
								}else{
									gameObject.GetComponent<GameScript>().GameOver_Lottery.SetActive(false);
									gameObject.GetComponent<GameScript>().GameOver_Friends.SetActive(true);
								}
							}
							gameObject.GetComponent<AdShowScript>().Coins.text = 35.ToString();
							gameObject.GetComponent<AdShowScript>().CoinsGiftPanel.SetActive(true);
						}
						PlayerPrefs.SetInt("invitecount", invfr);
						SaveCode(true, code.text);
						break;
					case 'G':
						// Other 'G' codes with a valid checksum give no reward, but the input
						// field is still cleared.
						switch (code.text){
						case "589GRENDELL":
							gameObject.GetComponent<Lottery>().GiftCodeMode("cooper");
							gameObject.GetComponent<GameScript>().CodeEnterPanel.SetActive(false);
							SaveCode(true, code.text);
							break;
						}
						break;
					}
					code.text = string.Empty;
				}else{
					gameObject.GetComponent<ButtonHandler>().ErrorShow("Invalid code.");
				} 
			}else{
				gameObject.GetComponent<ButtonHandler>().ErrorShow("Invalid code.");
			}
		}else{
			gameObject.GetComponent<ButtonHandler>().ErrorShow("Code is not entered.");
		}
	}

	/// <summary>
	/// Increments both friend achievements on every accepted friend code. At 3 and 10 invites it
	/// gives a car and returns false, which skips the 35-coin reward.
	/// </summary>
	bool AchivmentsCheck(int invfr){
		GooglePlayManager.instance.IncrementAchievementById(FRIENDLY_ACHIEVEMENT_ID, 1);
		GooglePlayManager.instance.IncrementAchievementById(SFRIENDLY_ACHIEVEMENT_ID, 1);
		switch (invfr){
		case 3:
			Debug.Log("CAR PRESENT BEACH");
			gameObject.GetComponent<Lottery>().GiftCodeMode("selvia");
			return false;
		case 10:
			gameObject.GetComponent<Lottery>().GiftCodeMode("folken");
			return false;
		default:
			return true;
		}
	}
}
