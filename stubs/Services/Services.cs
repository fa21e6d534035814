// Stand-in for the analytics, ads, push and Facebook services, which cannot be had here: each call prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum EventCategory { UserFeedback, Facebook, GooglePlus, Tweeter }

public class GoogleAnalyticManager
{
	public static readonly GoogleAnalyticManager Instance = new GoogleAnalyticManager();
	public void Init() { Host.Print("analytics: Init"); }
	public void ReportEvent(EventCategory category, string action) { ReportEvent(category.ToString(), action); }
	public void ReportEvent(string category, string action) { Host.Print("analytics: " + category + " " + action); }
}

namespace MyCrossAdPlugin
{
	public enum FloatAdPos { TOP_RIGHT }

	public class CrossAdsManager
	{
		public static readonly CrossAdsManager Instance = new CrossAdsManager();
		public void ShowFloatAds(FloatAdPos pos) { Host.Print("ads: ShowFloatAds " + pos); }
		public void ShowUpdate(string message, string url) { Host.Print("ads: ShowUpdate " + message + " " + url); }
		public void ShowMoreAds(string placement) { Host.Print("ads: ShowMoreAds " + placement); }
		public void ShowQuitGame() { Host.Print("ads: ShowQuitGame"); }
	}
}

namespace MoneyAd
{
	public class AdManager
	{
		public static readonly AdManager Instance = new AdManager();
		public void Init(int a, bool b, bool c, bool d) { Host.Print("ads: Init " + a + " " + b + " " + c + " " + d); }
		public void ShowBannerAd() { Host.Print("ads: ShowBannerAd"); }
	}
}

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	/// <summary>
	/// The handler is never called, so no notification reaches the game, whereas OneSignal calls it
	/// for each notification received.
	/// </summary>
	public static void Init(string appId, string googleProjectNumber, NotificationReceived handler) { Host.Print("push: Init " + appId + " " + googleProjectNumber); }
	public static void EnableInAppAlertNotification(bool enable) { Host.Print("push: EnableInAppAlertNotification " + enable); }
}

public enum FacebookAction { Login, Share, Invite }

public enum TaskState { Success, Failed }

public static class FB
{
	/// <summary>
	/// Always false here, where the Facebook SDK reports whether a user is logged in.
	/// </summary>
	public static bool IsLoggedIn { get { return false; } }
}

public class BPFacebook
{
	public const string NoAccount = "no Facebook account here";
	public static readonly BPFacebook Instance = new BPFacebook();
	Action<FacebookAction, TaskState, string> loginEvent;

	public void RegisterLoginEvent(Action<FacebookAction, TaskState, string> callback) { loginEvent = callback; }

	public IEnumerator Login()
	{
		Host.Print("facebook: Login");
		yield return null;
		loginEvent?.Invoke(FacebookAction.Login, TaskState.Failed, NoAccount);
	}

	public void PostScreenShot(string message, Action<FacebookAction, TaskState, string> callback)
	{
		Host.Print("facebook: PostScreenShot " + message);
		callback?.Invoke(FacebookAction.Share, TaskState.Failed, NoAccount);
	}
}

public class BPInviteFacebook
{
	public static readonly BPInviteFacebook Instance = new BPInviteFacebook();

	public void CheckInvite(GameConfig config, Action<FacebookAction, TaskState, string> callback)
	{
		Host.Print("facebook: CheckInvite");
		callback?.Invoke(FacebookAction.Invite, TaskState.Failed, BPFacebook.NoAccount);
	}

	public void InviteFriend(GameConfig config, Action<FacebookAction, TaskState, string> callback)
	{
		Host.Print("facebook: InviteFriend");
		callback?.Invoke(FacebookAction.Invite, TaskState.Failed, BPFacebook.NoAccount);
	}
}

public static class ApplicationChrome
{
	public enum States { Visible, Hidden }
	public static States statusBarState;
}
