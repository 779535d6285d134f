// Stand-in for the Android native plug-in (dialogs, local notifications, sharing): a dialog prints
// and waits for the host's answer, notifications get ids and print, a share prints its text.
using System;
using UnityEngine;

public enum AndroidDialogResult { YES, NO }

public enum IOSDialogResult { YES, NO }

public class AndroidDialog
{
	/// <summary>The dialog on screen, waiting for the host's answer.</summary>
	public static AndroidDialog Pending { get; private set; }

	public event Action<AndroidDialogResult> OnComplete = delegate { };

	public static AndroidDialog Create (string title, string message)
	{
		Debug.Log ("Dialog: " + title + " " + message + " [yes/no]");
		Pending = new AndroidDialog ();
		return Pending;
	}

	/// <summary>Host-facing: the player answers the pending dialog.</summary>
	public static void Answer (AndroidDialogResult result)
	{
		AndroidDialog d = Pending;
		Pending = null;
		d?.OnComplete (result);
	}
}

public class SA_Singleton<T> where T : new()
{
	static T value;

	public static T instance { get { return value == null ? (value = new T ()) : value; } }
}

public class ISN_Result
{
	public bool IsSucceeded;
}

public class AndroidNotificationManager
{
	int lastId;

	public int ScheduleLocalNotification (string title, string message, int seconds)
	{
		lastId++;
		Debug.Log ("Notification " + lastId + " scheduled in " + seconds + " s: " + title + " " + message);
		return lastId;
	}

	public void CancelLocalNotification (int id, bool clearFromPrefs)
	{
		Debug.Log ("Notification " + id + " cancelled");
	}
}

public static class SPShareUtility
{
	public static void FacebookShare (string text, Texture2D image) { Debug.Log ("Share on Facebook: " + text + " [" + image.width + "x" + image.height + "]"); }
	public static void TwitterShare (string text, Texture2D image) { Debug.Log ("Share on Twitter: " + text + " [" + image.width + "x" + image.height + "]"); }
}
