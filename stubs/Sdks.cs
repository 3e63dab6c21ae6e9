// Stand-ins for the outside SDKs that the scripts call and that no registry here serves:
// GameAnalytics (analytics events), ConsoliAds (ads) and the Android runtime-permissions plugin.
// Each prints what it would send, show or ask for; the device grants what is asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start }

	public static class GameAnalytics
	{
		public static void NewProgressionEvent(GAProgressionStatus status, string progression, int score) => Debug.Log("analytics: progression " + status + " " + progression + " (" + score + ")");
		public static void NewDesignEvent(string eventName) => Debug.Log("analytics: design " + eventName);
	}
}

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();
	public void ShowInterstitial(int sceneIndex) => Debug.Log("ad: interstitial " + sceneIndex);
	public void HideBanner() => Debug.Log("ad: banner hidden");
}

public class AndroidPermissionCallback
{
	public readonly Action<string> granted, denied;
	public AndroidPermissionCallback(Action<string> granted, Action<string> denied) { this.granted = granted; this.denied = denied; }
}

public static class AndroidPermissionsManager
{
	static readonly HashSet<string> grantedPermissions = new();

	public static bool IsPermissionGranted(string permission) => grantedPermissions.Contains(permission);

	public static void RequestPermission(string[] permissions, AndroidPermissionCallback callback)
	{
		Debug.Log("asks for " + string.Join(", ", permissions));
		foreach (var p in permissions)
		{
			grantedPermissions.Add(p);
			callback.granted(p);
		}
	}
}
