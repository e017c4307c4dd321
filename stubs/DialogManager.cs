// Stand-in for the native dialog plug-in (DialogManager): the dialog is printed with its title,
// message and labels, and the host answers it (Answer).
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	static DialogManager instance;
	string yes = "YES", no = "NO", close = "CLOSE";
	static Action<bool> pending;

	/// <summary>The plug-in's object, made on first use and kept across scenes.</summary>
	public static DialogManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("DialogManager").AddComponent<DialogManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public void SetLabel(string decide, string cancel, string close)
	{
		yes = decide; no = cancel; this.close = close;
	}

	public int ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		Console.WriteLine("[dialog] " + title + ": " + message + " [" + yes + "] [" + no + "] [" + close + "]");
		pending = callback;
		return 1;
	}

	/// <summary>The host's answer to the open dialog; false when none is open.</summary>
	public static bool Answer(bool ok)
	{
		Action<bool> callback = pending;
		pending = null;
		if (callback == null) return false;
		callback(ok);
		return true;
	}
	internal static void Reset() { pending = null; }
}
