// Stand-in for the Android native and Google Play plug-in: the phone's dialogs, share sheet, locale and
// storage, and Google Play's sign-in, leaderboards and achievements, with no network. What the phone
// would show is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class AndroidMessage {
	public static AndroidMessage Create(string title, string message){
		Engine.Print("dialog \"" + title + "\": " + message);
		return new AndroidMessage();
	}
}

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp {
	/// <summary>The rate dialog on screen, which the example answers.</summary>
	public static AndroidRateUsPopUp open;
	public event Action<AndroidDialogResult> OnComplete = delegate {};

	public static AndroidRateUsPopUp Create(string title, string message, string url){
		Engine.Print("dialog \"" + title + "\": " + message + " [RATED] [REMIND] [DECLINED]");
		return open = new AndroidRateUsPopUp();
	}

	public void Answer(AndroidDialogResult result){
		open = null;
		OnComplete(result);
	}
}

public static class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, string imageUrl){ Engine.Print("share: " + message); }
}

public class AN_Locale {
	public string LanguageCode;
}

public class AndroidNativeUtility {
	public static readonly AndroidNativeUtility instance = new AndroidNativeUtility();
	public event Action<AN_Locale> LocaleInfoLoaded = delegate {};
	public event Action<string> InternalStoragePathLoaded = delegate {};

	/// <summary>The machine's language stands for the phone's: LANG=ru_RU.UTF-8 gives "ru".</summary>
	public void LoadLocaleInfo(){
		string lang = Environment.GetEnvironmentVariable("LANG") ?? "en";
		LocaleInfoLoaded(new AN_Locale { LanguageCode = lang.Split('_', '.')[0] });
	}

	/// <summary>The current directory stands for the phone's internal storage.</summary>
	public void GetInternalStoragePath(){ InternalStoragePathLoaded(Directory.GetCurrentDirectory()); }
}

public class AndroidNotificationManager {
	public static readonly AndroidNotificationManager instance = new AndroidNotificationManager();
	/// <summary>The game schedules no notifications here, so there are none to cancel.</summary>
	public void CancelAllLocalNotifications(){}
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult {
	public int code;
	public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection {
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static readonly GooglePlayConnection instance = new GooglePlayConnection();
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate {};

	public void connect(){
		state = GPConnectionState.STATE_CONNECTED;
		Engine.Print("Google Play: signed in");
		ActionConnectionResultReceived(new GooglePlayConnectionResult());
	}

	public void disconnect(){
		state = GPConnectionState.STATE_DISCONNECTED;
		Engine.Print("Google Play: signed out");
	}
}

public class SA_Singleton<T> where T : class, new() {
	private static T single;
	public static T instance { get { return single ?? (single = new T()); } }
}

/// <summary>Keeps each leaderboard's best score and each achievement's steps, as the service would.</summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	private readonly Dictionary<string, long> best = new Dictionary<string, long>();
	private readonly Dictionary<string, int> steps = new Dictionary<string, int>();
	private readonly HashSet<string> unlocked = new HashSet<string>();

	public void SubmitScoreById(string leaderboardId, long score){
		long old;
		if (!best.TryGetValue(leaderboardId, out old) || score > old) best[leaderboardId] = score;
	}

	public void IncrementAchievementById(string achievementId, int numsteps){
		int old;
		steps.TryGetValue(achievementId, out old);
		steps[achievementId] = old + numsteps;
	}

	public void UnlockAchievementById(string achievementId){ unlocked.Add(achievementId); }

	public void ShowLeaderBoardsUI(){
		Engine.Print("leaderboards: " + string.Join(", ", best.Select(b => b.Key + " " + b.Value)));
	}

	public void ShowAchievementsUI(){
		Engine.Print("achievements unlocked: " + string.Join(", ", unlocked) + "; steps: " + string.Join(", ", steps.Select(s => s.Key + " " + s.Value)));
	}
}
