// Stand-in for the Prime31 plug-ins (Facebook for Android, Etcetera): no sign-in service and no
// phone UI here. Each call is printed; the sign-in opens no session unless a test's own call
// (FacebookAndroid.GrantSession) grants one, and without one a login fails.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public class P31Error
	{
		public string message;
		public P31Error(string message) { this.message = message; }
		public override string ToString() { return message; }
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;

		internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void LoginFailed(string why) { if (loginFailedEvent != null) loginFailedEvent(new P31Error(why)); }
		internal static void Reauthorized() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
		internal static void ReauthorizationFailed(string why) { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(new P31Error(why)); }
	}

	public static class FacebookAndroid
	{
		static bool granted, open;
		static readonly List<object> permissions = new List<object>();
		static readonly HashSet<string> grantable = new HashSet<string>();

		/// <summary>For tests only: the service will open a session and grant these permissions when asked.</summary>
		public static void GrantSession(params string[] allowed) { granted = true; grantable.Clear(); grantable.UnionWith(allowed); }
		internal static void Reset() { granted = open = false; permissions.Clear(); grantable.Clear(); }

		public static void init(bool printDebug) { Console.WriteLine("[facebook] init"); }
		public static bool isSessionValid() { return open; }
		public static List<object> getSessionPermissions() { return permissions.ToList(); }
		public static void loginWithReadPermissions(string[] asked)
		{
			Console.WriteLine("[facebook] login " + string.Join(",", asked));
			if (!granted) { FacebookManager.LoginFailed("no session"); return; }
			open = true;
			permissions.AddRange(asked.Where(p => grantable.Contains(p) && !permissions.Contains(p)));
			FacebookManager.SessionOpened();
		}
		public static void reauthorizeWithPublishPermissions(string[] asked, FacebookSessionDefaultAudience audience)
		{
			Console.WriteLine("[facebook] publish permissions " + string.Join(",", asked));
			if (!open || !asked.All(grantable.Contains)) { FacebookManager.ReauthorizationFailed("not granted"); return; }
			permissions.AddRange(asked.Where(p => !permissions.Contains(p)));
			FacebookManager.Reauthorized();
		}
	}

	public class Facebook
	{
		public static Facebook instance { get; } = new Facebook();
		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			Console.WriteLine("[facebook] post image (" + image.Length + " bytes): " + message);
			bool canPost = FacebookAndroid.isSessionValid() && FacebookAndroid.getSessionPermissions().Contains("publish_actions");
			// The handler is called at once, before postImage returns, with "no session" and null
			// or with null and "posted"; the plug-in calls it only when the service answers.
			if (completionHandler != null) completionHandler(canPost ? null : "no session", canPost ? "posted" : null);
		}
	}

	public static class Utils
	{
		public static void logObject(this object obj) { Console.WriteLine(obj); }
	}
}

public static class EtceteraAndroid
{
	public static void showToast(string text, bool useShortDuration) { Console.WriteLine("[toast] " + text); }
	public static void showAlert(string title, string message, string positiveButton)
	{
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
	}
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath = null)
	{
		Console.WriteLine("[email] to " + toAddress + ", subject " + subject + (string.IsNullOrEmpty(attachmentFilePath) ? "" : ", attached " + attachmentFilePath));
	}
}
