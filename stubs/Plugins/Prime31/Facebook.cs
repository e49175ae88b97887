// Stand-in for the Prime31 Facebook plug-in (Facebook, FacebookCombo, FacebookManager): a plain
// sign-in for one local test user, with no network. Log-in opens a session for that user and
// hands out TestAccessToken (an empty one makes log-in fail). The session's permissions are those
// asked for since; the user's friends are those a test adds. Profile pictures are not fetched
// (the callback gets null); posted images are kept in postedImages. Answers come on the next
// frame (see AbstractManager). As src names them, the plug-in's classes stand
// outside the Prime31 namespace, which holds Utils and P31Error.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public readonly List<FacebookFriend> friends = new List<FacebookFriend>();
	public readonly List<byte[]> postedImages = new List<byte[]>();

	public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
	{
		AbstractManager.post(() => completionHandler(null));
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		if (!FacebookCombo.sessionOpen)
		{
			AbstractManager.post(() => completionHandler("no open session", null));
			return;
		}
		postedImages.Add(image);
		AbstractManager.post(() => completionHandler(null, null));
	}

	public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
	{
		FacebookFriendsResult result = new FacebookFriendsResult { data = new List<FacebookFriend>(friends) };
		AbstractManager.post(() => completionHandler(FacebookCombo.sessionOpen ? null : "no open session", result));
	}

	public void getSessionPermissionsOnServer(Action<string, List<string>> completionHandler)
	{
		List<string> result = new List<string>(FacebookCombo.permissions);
		AbstractManager.post(() => completionHandler(FacebookCombo.sessionOpen ? null : "no open session", result));
	}
}

public class FacebookFriendsResult
{
	public List<FacebookFriend> data;
}

public class FacebookFriend
{
	public string id;
}

public enum FacebookSessionDefaultAudience
{
	onlyMe,
}

public class FacebookCombo
{
	// Set by tests only.
	public static string TestAccessToken = "local-test-user";
	// The link the game was opened with (the phone hands it to the game): the host's argument, or a test's.
	public static string AppLaunchUrl = string.Empty;

	internal static bool sessionOpen;
	internal static readonly List<string> permissions = new List<string>();
	public static readonly List<string> shownDialogs = new List<string>();

	public static void init()
	{
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (string.IsNullOrEmpty(TestAccessToken))
		{
			AbstractManager.post(() => FacebookManager.loginFailedEvent?.Invoke(new P31Error { message = "log-in failed" }));
			return;
		}
		sessionOpen = true;
		FacebookCombo.permissions.AddRange(permissions);
		AbstractManager.post(() => FacebookManager.sessionOpenedEvent?.Invoke());
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		if (!sessionOpen)
		{
			AbstractManager.post(() => FacebookManager.reauthorizationFailedEvent?.Invoke(new P31Error { message = "no open session" }));
			return;
		}
		FacebookCombo.permissions.AddRange(permissions);
		AbstractManager.post(() => FacebookManager.reauthorizationSucceededEvent?.Invoke());
	}

	public static string getAccessToken()
	{
		return sessionOpen ? TestAccessToken : string.Empty;
	}

	public static string getAppLaunchUrl()
	{
		return AppLaunchUrl;
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		shownDialogs.Add(dialogType);
	}
}

public class FacebookManager
{
	public static Action sessionOpenedEvent;
	public static Action preLoginSucceededEvent;
	public static Action<P31Error> loginFailedEvent;
	public static Action reauthorizationSucceededEvent;
	public static Action<P31Error> reauthorizationFailedEvent;
}
