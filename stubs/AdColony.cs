// Stand-in for the AdColony ad SDK: a configured zone always has a video, which plays by printing so
// and then reports that it was shown to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony {
	public static Action<bool> OnVideoFinished;
	private static readonly HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, string[] zoneIds){ zones.UnionWith(zoneIds); }

	public static bool IsVideoAvailable(string zoneId){ return zones.Contains(zoneId); }

	public static bool ShowVideoAd(string zoneId){
		if (!IsVideoAvailable(zoneId)) return false;
		Engine.Print("a video ad plays to its end");
		if (OnVideoFinished != null) OnVideoFinished(true);
		return true;
	}
}
