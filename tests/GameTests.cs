// The game's jobs, played through the scene that the example builds. Static state is shared, so the
// tests of this one class run one at a time, each from cleared prefs and storage.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	/// <summary>
	/// Catches every Engine.Print and Debug.Log line, and Program's help and scene messages, since
	/// all of them go through Console.
	/// </summary>
	readonly StringWriter screen = new StringWriter();

	public GameTests(){
		Console.SetOut(screen);
		// Also clears ObscuredPrefs, whose keys live in PlayerPrefs.
		PlayerPrefs.DeleteAll();
		// Deleting a file that does not exist is no error.
		File.Delete("Codes.xml");
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		// A dialog left open would otherwise take this test's "rate" command.
		AndroidRateUsPopUp.open = null;
		Program.Load();
	}

	/// <summary>
	/// Run also reloads the scene when a script asked for "Game", so later commands in the list act
	/// on the new scene.
	/// </summary>
	static void Play(params string[] commands){ foreach (string c in commands) Program.Run(c); }
	static T Script<T>(string name = "GameScripts") where T : class { return GameObject.Find(name).GetComponent<T>(); }
	static bool Shown(string name){ return GameObject.Find(name).activeSelf; }
	static string Label(string name){ return Script<Text>(name).text; }
	string Printed(){ string s = screen.ToString(); screen.GetStringBuilder().Clear(); return s; }

	/// <summary>
	/// Reads an achievement's steps from ShowAchievementsUI's line:
	/// "YOUR_PROFESSIONAL_ACHIEVEMENT_ID 3" gives 3, and no entry gives 0. GooglePlayManager is a
	/// singleton, so a test compares before and after rather than absolute counts.
	/// </summary>
	static int Steps(string shown, string achievement){
		Match m = Regex.Match(shown, "YOUR_" + achievement + "_ACHIEVEMENT_ID ([0-9]+)");
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	/// <summary>
	/// Each row is a boot or a truck at random, so this hits whichever is on the road.
	/// </summary>
	static void Crash(){
		Play(GameObject.Find("Boot(Clone)") != null ? "hit Boot" : "hit Truck");
	}

	/// <summary>
	/// Load reruns Awake and Start so the saved coins are read. "wait 1.3" runs 78 frames of 1/60
	/// s, and BootCreator's timer passes SpawnTime 1.2 at about the 72nd, so one row is on the
	/// road.
	/// </summary>
	static void StartRunWithCoins(int coins){
		ObscuredPrefs.SetInt("Coins", coins);
		PlayerPrefs.SetInt("GameCount", 0);
		Program.Load();
		Play("click GameStart", "wait 1.3");
	}

	[Fact]
	public void SceneStartShowsSavedBestAndCoinsAndSignsInOnlyAtFirstStart(){
		// With cleared prefs, the constructor's Load alone has signed in.
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Equal("Sign out", Label("SignInText"));
		ObscuredPrefs.SetInt("MaxScore", 7);
		ObscuredPrefs.SetInt("Coins", 12);
		PlayerPrefs.SetInt("GameCount", 1);
		PlayerPrefs.SetString("GPG", "disconnect");
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		// Best, coins and sign-in state can now come only from the saved prefs.
		Program.Load();
		Assert.Equal("Top: 7", Label("Top"));
		Assert.Equal("12", Label("CoinsText"));
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
		Assert.True(Shown("TapToPlay") && !Shown("ScoreBox") && !Shown("PausePanel"));
	}

	[Fact]
	public void RunSpawnsTrafficScoresRowsSpeedsUpAndCountsCoins(){
		// Nothing has spawned before GameStart, so Meet finds no clone.
		Play("hit ScoreCounter");
		Assert.Contains("no ScoreCounter on the road", Printed());
		Play("click GameStart", "wait 1.3");
		Assert.True(Shown("ScoreBox"));
		Assert.NotNull(GameObject.Find("ScoreCounter(Clone)"));
		Assert.True(GameObject.Find("Boot(Clone)") != null || GameObject.Find("Truck(Clone)") != null);
		Printed();
		Play("hit ScoreCounter");
		Assert.Contains("CoinsAudio sounds bonusclip", Printed());
		Assert.Equal("1", Label("ScoreBoxLabel"));
		Assert.Equal("Top: 1", Label("Top"));
		// One scored row must give a time scale of 1.05, compared to three decimals.
		Assert.Equal(1.05f, Time.timeScale, 3);
		while (GameObject.Find("Coin(Clone)") == null) Play("wait 1");
		Play("hit Coin");
		Assert.Equal("1", Label("CoinsText"));
		Play("pass ScoreCounter");
		// The log line is the counter's velocity, which Spawn set to (0, -Speed) with Speed 4.
		Assert.Contains("log: (0.0, -4.0)", Printed());
		// Thirty more scores, thirty-one in all, must leave the speed-up between 1.9 and 1.95.
		for (int i = 0; i < 30; i++) Script<GameScript>().AddScore();
		Assert.InRange(Time.timeScale, 1.9f, 1.95f);
	}

	[Fact]
	public void CrashEndsRunSavesAndOffersLotteryVideoNewBestRatingAndGift(){
		GooglePlayManager.instance.ShowAchievementsUI();
		string steps = Printed();
		StartRunWithCoins(100);
		// Set both in prefs and on the script, because the script's field was read at Load.
		PlayerPrefs.SetInt("GameCount", 2);
		Script<GameScript>().GameCount = 2;
		Play("hit ScoreCounter");
		Printed();
		Crash();
		Assert.Equal(1, ObscuredPrefs.GetInt("MaxScore"));
		// No coin was collected, so the saved 100 stays.
		Assert.Equal(100, ObscuredPrefs.GetInt("Coins"));
		Assert.True(Shown("GameOver_Lottery") && !Shown("GameOver_Friends"));
		Assert.True(Shown("GameOver_AdShow") && Shown("BPOver") && Shown("GameOver_Gift"));
		Assert.True(Shown("NewTopPanel"));
		Assert.Equal("1", Label("NewTopText"));
		Assert.Contains("dialog \"Rate Us\"", Printed());
		Play("rate DECLINED", "hit ScoreCounter");
		// Meet prints "no car" only when no object named Player is live, so the crash removed the
		// car.
		Assert.Contains("no car on the road", Printed());
		GooglePlayManager.instance.ShowLeaderBoardsUI();
		Assert.Contains("YOUR_COINS_LEADERBOARD_ID 100", Printed());
		GooglePlayManager.instance.ShowAchievementsUI();
		Assert.Equal(Steps(steps, "PROFESSIONAL") + 1, Steps(Printed(), "PROFESSIONAL"));

		StartRunWithCoins(99);
		PlayerPrefs.SetInt("GameCount", 5);
		Script<GameScript>().GameCount = 5;
		Crash();
		Assert.True(Shown("GameOver_Friends") && !Shown("GameOver_Lottery") && !Shown("NewTopPanel"));
		Assert.DoesNotContain("Rate Us", Printed());
		// Gift.Check keeps today's date in PlayerPrefs, so a second check on the same day finds no
		// gift.
		Assert.False(Script<Gift>().GiftAvailable);
	}

	[Fact]
	public void PauseStopsTheGameAndTheTimerResumesAtTheRunsSpeed(){
		// "back" releases Escape for one frame; with no run it opens the exit panel, and again it
		// closes it.
		Play("back");
		Assert.True(Shown("ExitPanel"));
		Play("back");
		Assert.False(Shown("ExitPanel"));
		Play("click GameStart", "wait 1.3", "hit ScoreCounter", "click ButtonHandlerFunc Pause");
		Assert.True(Shown("PausePanel"));
		Assert.Equal(0, Time.timeScale);
		// At time scale 0, deltaTime is 0, so BootCreator's timer stands still and nothing spawns.
		int spawned = GameObject.live.Count;
		// PauseScripts counts 3 s of unscaled time, 180 frames; from the back key 2.9 s is 174
		// frames and 0.2 s more makes 186, so the panel is up after this wait and gone after the
		// next.
		Play("wait 2", "back", "wait 2.9");
		Assert.Equal(spawned, GameObject.live.Count);
		Assert.True(Shown("PausePanel"));
		Play("wait 0.2");
		Assert.False(Shown("PausePanel") || Script<GameScript>().pause);
		// The resume restores the speed Pause kept, 1.05 from the one score.
		Assert.Equal(1.05f, Time.timeScale, 3);
		Play("back");
		Assert.True(Shown("PausePanel"));
	}

	[Fact]
	public void MenuButtonsOpenAndClosePanelsClearAndShowSignInError(){
		foreach (string[] b in new[] { new[] { "ShopOpen", "ShopObject" }, new[] { "Settings", "SettingsPanel" },
			new[] { "CodeEnterOpen", "CodeEnterPanel" }, new[] { "ExitOpen", "ExitPanel" } }){
			Play("click ButtonHandlerFunc " + b[0]);
			Assert.True(Shown(b[1]));
		}
		Play("click ButtonHandlerFunc ShopClose", "click ButtonHandlerFunc SettingsClose", "click ButtonHandlerFunc CodeEnterClose", "click ButtonHandlerFunc ExitClose");
		Assert.False(Shown("ShopObject") || Shown("SettingsPanel") || Shown("CodeEnterPanel") || Shown("ExitPanel"));
		Play("click ButtonHandlerFunc Clear");
		Assert.False(PlayerPrefs.HasKey("SelectCarPath") || ObscuredPrefs.HasKey("YourCode"));
		// The first Connect signs out of the constructor's sign-in, so the leaderboard button
		// finds no login.
		Play("click Connect", "click ButtonHandlerFunc Leaderboard");
		Assert.Equal("Login is not executed.", Label("ErrorText"));
		Assert.True(Shown("ErrorPanel") && Shown("ErrorSignInButton"));
		Play("click ButtonHandlerFunc ErrorClose", "click ButtonHandlerFunc Demo");
		Assert.False(Shown("ErrorPanel") || Shown("ErrorSignInButton"));
		Assert.Contains("scene PlayServiceExample is not in this build", Printed());
		Play("click ButtonHandlerFunc Exit");
		Assert.True(Application.quitRequested);
		// quitRequested is static and would stop Main's loop, so it is reset.
		Application.quitRequested = false;
	}

	[Fact]
	public void CodeInfoSpeaksThePhonesLanguage(){
		string lang = Environment.GetEnvironmentVariable("LANG");
		foreach (string[] c in new[] { new[] { "en_US.UTF-8", "Code panel info" }, new[] { "ru_RU.UTF-8", "О панели кодов" } }){
			// LoadLocaleInfo reads LANG at each Load: "ru_RU.UTF-8" gives "ru".
			Environment.SetEnvironmentVariable("LANG", c[0]);
			Program.Load();
			Play("click ButtonHandlerFunc CodeInfo");
			Assert.Contains("dialog \"" + c[1] + "\"", Printed());
		}
		// Setting it back to null, when LANG was unset, removes it again.
		Environment.SetEnvironmentVariable("LANG", lang);
	}

	[Fact]
	public void ShareSendsItsFourTexts(){
		// The gift code fixes the lottery's draw, and the anim command fires ShowCar to keep the
		// car; the run then scores one for the score texts.
		Play("code 589GRENDELL", "anim LotteryPanel ShowCar", "click GameStart", "wait 1.3", "hit ScoreCounter");
		Printed();
		Play("click Share NewTop", "click Share GameOver", "click Share CodePost", "click Share CarGift");
		Assert.Equal(new[] { "share: I just get a new record in #speeddriver", "share: I scored 1 in #speeddriver . How much can u?",
			"share: Your gift code for #speeddriver is " + Label("PlayerCode") + ", join in and let's play together",
			"share: Wow! I won cooper in #speeddriver" }, Printed().Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void CodesFollowTheirRulesAndRewardOnce(){
		string own = Label("PlayerCode");
		Assert.Matches("^[0-9]{3}F[A-Z]{5}$", own);
		// The digits equal the sum of the remaining characters' codes: for 397FAAAAC, 70 + 4 × 65
		// + 67 = 397.
		Assert.Equal(int.Parse(own.Substring(0, 3)), own.Skip(3).Sum(c => (int)c));
		Play("code " + own);
		Assert.Equal("Invalid code.", Label("ErrorText"));
		Play("click ButtonHandlerFunc ErrorClose", "code 397FAAAAC");
		Assert.Equal(35, ObscuredPrefs.GetInt("Coins"));
		Assert.True(Shown("CoinsGiftPanel") && !Shown("ErrorPanel"));
		Assert.Equal("35", Label("Coins"));
		// A code already used keeps the coins at 35 and shows the error.
		Play("code 397FAAAAC");
		Assert.Equal(35, ObscuredPrefs.GetInt("Coins"));
		Assert.True(Shown("ErrorPanel"));
		Play("click ButtonHandlerFunc ErrorClose", "code 12F");
		Assert.True(Shown("ErrorPanel"));
		// With no argument the field is set to the empty string.
		Play("code");
		Assert.Equal("Code is not entered.", Label("ErrorText"));

		PlayerPrefs.SetInt("invitecount", 2);
		// With two invites saved, this valid code (70 + 260 + 70 = 400) draws selvia and adds no
		// coins.
		Play("code 400FAAAAF", "anim LotteryPanel ShowCar");
		Assert.Equal("selvia", Label("CarName"));
		Assert.Equal(35, ObscuredPrefs.GetInt("Coins"));
		Play("click ButtonHandlerFunc CodeEnterOpen", "click GenerateGiftCode gift");
		Assert.Equal("589GRENDELL", Label("PlayerCode"));
		Play("code 589GRENDELL", "anim LotteryPanel ShowCar");
		Assert.Equal(own, ObscuredPrefs.GetString("YourCode"));
		Assert.Equal("cooper", Label("CarName"));
		Assert.False(Shown("CodeEnterPanel"));
	}

	[Fact]
	public void RewardedVideoAddsTwentySavedCoins(){
		StartRunWithCoins(35);
		Crash();
		// A video that did not finish adds nothing.
		AdColony.OnVideoFinished(false);
		Assert.Equal(35, ObscuredPrefs.GetInt("Coins"));
		Assert.False(Shown("CoinsGiftPanel"));
		Play("click ShowVideo");
		Assert.Equal(55, ObscuredPrefs.GetInt("Coins"));
		Assert.True(Shown("CoinsGiftPanel") && !Shown("GameOver_AdShow"));
		Assert.Equal("20", Label("Coins"));
	}

	[Fact]
	public void AnimationEventsShowCarUpdateCoinsReloadOrHide(){
		Play("code 589GRENDELL", "anim LotteryPanel ShowCar");
		// Resources.Load returns null without Cars/cooper.png under Resources beside the build,
		// and sprite.name would then throw.
		Assert.Equal("cooper", Script<SpriteRenderer>("CarImage").sprite.name);
		Assert.Equal(1, PlayerPrefs.GetInt("cooper"));
		Play("code 397FAAAAC", "click ButtonHandlerFunc CoinsGiftClose", "anim CoinsBox CoinsUpdate");
		Assert.Equal("35", Label("CoinsText"));
		Assert.Equal(35, (int)Script<GameScript>().Coins);
		Play("anim BPStart Closed");
		Assert.False(Shown("BPStart"));
		GameScript before = Script<GameScript>();
		Play("anim Logo GameLoad");
		// GameLoad reloads the scene, so GameScripts holds a new script and BPStart is shown
		// again.
		Assert.NotSame(before, Script<GameScript>());
		Assert.True(Shown("BPStart"));
	}

	[Fact]
	public void SignInTogglesReconnectsAtStartAndLabelsItsButton(){
		Play("click Connect");
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
		Assert.Equal("Sign in", Label("SignInText"));
		Assert.Equal("disconnect", PlayerPrefs.GetString("GPG"));
		Play("click Connect");
		Assert.Equal("Sign out", Label("SignInText"));
		Assert.Equal("connect", PlayerPrefs.GetString("GPG"));
		PlayerPrefs.SetInt("GameCount", 1);
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		Program.Load();
		// Unlike the first test, the saved "connect" signs in again at Load though GameCount is 1.
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Equal("Sign out", Label("SignInText"));
	}

	[Fact]
	public void EasterEggShowsOnceAfterThirtyTouches(){
		for (int i = 0; i < 29; i++) Play("click Touch");
		Assert.DoesNotContain("Easter Eggs", Printed());
		// Thirty-nine touches in all must show the egg exactly once.
		for (int i = 0; i < 10; i++) Play("click Touch");
		Assert.Single(Regex.Matches(Printed(), "Easter Eggs"));
	}

	[Fact]
	public void CarIsStandartFirstThenTheKeptRandomCar(){
		Assert.Equal("Standart", Script<SpriteRenderer>("Player").sprite.name);
		PlayerPrefs.SetInt("cooper", 1);
		// GetRandomCar picks Standart or cooper with even chance, so a hundred tries almost never
		// miss cooper.
		for (int i = 0; i < 100 && PlayerPrefs.GetString("SavedRandomizeCar") != "cooper"; i++)
			Play(i % 2 == 0 ? "click ButtonHandlerFunc NewGame" : "click ButtonHandlerFunc LotteryClose");
		Assert.Equal("cooper", PlayerPrefs.GetString("SavedRandomizeCar"));
		PlayerPrefs.SetString("SelectCarPath", "random");
		Play("anim Logo GameLoad");
		Assert.Equal("cooper", Script<SpriteRenderer>("Player").sprite.name);
	}
}
