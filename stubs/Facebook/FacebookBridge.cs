// Stand-in for the Facebook bridge on the "Facebook" prefab (the game's FacebookService talks to it by SendMessage): it signs in the GAME_SOCIAL_USER identity or answers not logged in; no friends, nothing is posted anywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class FacebookBridge : MonoBehaviour
{
	// The objects to call back (FacebookService), registered by the on...Callback messages.
	object loginReceiver;
	object logoutReceiver;
	object friendsReceiver;
	object screenshotReceiver;
	bool loggedIn;
	string userId = "";
	string userName = "";

	void onLoginCallback(object receiver)
	{
		loginReceiver = receiver;
	}

	void onLogOutCallBack(object receiver)
	{
		logoutReceiver = receiver;
	}

	void onFriendsCallback(object receiver)
	{
		friendsReceiver = receiver;
	}

	void onScreenshotPostedCallback(object receiver)
	{
		screenshotReceiver = receiver;
	}

	// Answers authenticateLoginResponse with the receiver's own loginSuccess or loginError code.
	void login(object parameters)
	{
		loggedIn = LocalSignIn.TryGet(out userId, out userName);
		if (!loggedIn)
			userId = userName = "";
		Console.WriteLine("Facebook: " + (loggedIn ? "logged in as " + userId + " (" + userName + ")" : "not logged in (no " + LocalSignIn.Variable + ")"));
		UpdatePermissions();
		object code = ReadMember(loginReceiver, loggedIn ? "loginSuccess" : "loginError");
		if (code == null)
		{
			Console.Error.WriteLine("Facebook: the login receiver has no " + (loggedIn ? "loginSuccess" : "loginError") + " code");
			return;
		}
		Call(loginReceiver, "authenticateLoginResponse", code);
	}

	void LogOut()
	{
		loggedIn = false;
		userId = userName = "";
		UpdatePermissions();
		Call(logoutReceiver, "logoutCallBack", true);
	}

	// Fills the caller's list in place with id, first name, last name and e-mail (empty when unknown).
	void SetPlayerData(object playerDetails)
	{
		List<string> details = playerDetails as List<string>;
		if (details == null)
			return;
		string first = userName, last = "";
		int space = userName.IndexOf(' ');
		if (space > 0)
		{
			first = userName.Substring(0, space);
			last = userName.Substring(space + 1);
		}
		details.Add(userId);
		details.Add(first);
		details.Add(last);
		details.Add("");
	}

	// The friend list is always empty.
	void fetchFriends()
	{
		Call(friendsReceiver, "fetchFriendsResponse", new List<object>());
	}

	void TakeScreenshotAndPost()
	{
		TakeScreenshotAndPost(null);
	}

	// Nothing is posted: a logged-in user gets "done" (no error), otherwise an error.
	void TakeScreenshotAndPost(object data)
	{
		Console.WriteLine("Facebook: screenshot post " + (loggedIn ? "accepted (not sent anywhere)" : "refused (not logged in)"));
		Call(screenshotReceiver, "screenshotPostedResponse", loggedIn ? null : "notLoggedIn");
	}

	void getPermissions()
	{
		UpdatePermissions();
	}

	void requestPublishPermissions()
	{
		UpdatePermissions();
	}

	void requestUserFriendsPermissions()
	{
		UpdatePermissions();
	}

	// A logged-in user has granted every permission; the flags live on the prefab's RequiredFBPermissions component.
	void UpdatePermissions()
	{
		foreach (Component c in GetComponents<Component>())
			if (c != null && c.GetType().Name == "RequiredFBPermissions")
			{
				WriteMember(c, "publishActionsGranted", loggedIn);
				WriteMember(c, "userFriendsGranted", loggedIn);
			}
	}

	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

	static object ReadMember(object target, string member)
	{
		if (target == null)
			return null;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
			if (f != null)
				return f.GetValue(target);
			PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
			if (p != null && p.CanRead)
				return p.GetValue(target);
		}
		return null;
	}

	static void WriteMember(object target, string member, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
			if (f != null && !f.IsInitOnly)
			{
				f.SetValue(target, value);
				return;
			}
			PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
			if (p != null && p.CanWrite)
			{
				p.SetValue(target, value);
				return;
			}
		}
	}

	// The bridge calls its receiver back by method name, as the native plug-in does.
	static void Call(object receiver, string method, object argument)
	{
		if (receiver == null)
		{
			Console.Error.WriteLine("Facebook: no receiver registered for " + method);
			return;
		}
		for (Type t = receiver.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Members | BindingFlags.DeclaredOnly))
				if (m.Name == method && m.GetParameters().Length == 1)
				{
					m.Invoke(receiver, BindingFlags.DoNotWrapExceptions, null, new object[] { argument }, null);
					return;
				}
		Console.Error.WriteLine("Facebook: " + receiver.GetType().Name + " has no " + method);
	}
}
