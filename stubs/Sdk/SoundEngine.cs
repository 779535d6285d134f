// Stand-in for the sound engine's API (AkSoundEngine, AkBank, AkCallbackType, AkCallbackManager):
// prints each posted event; an event posted for music user cues reports a cue to its callback at
// every bar while its object lives.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AkCallbackType : uint
{
	AK_EndOfEvent = 0x1,
	AK_MusicSyncUserCue = 0x10000
}

public class AkCallbackManager
{
	public delegate void EventCallback (object in_cookie, AkCallbackType in_type, object in_callbackInfo);
}

public static class AkSoundEngine
{
	/// <summary>Seconds between two user cues of the music.</summary>
	const float barSeconds = 2f;
	static uint lastId;
	public static readonly Dictionary<string, float> rtpc = new Dictionary<string, float> ();

	public static uint PostEvent (string eventName, GameObject gameObject)
	{
		Debug.Log ("Sound: " + eventName + (gameObject != null ? " on " + gameObject.name : ""));
		return ++lastId;
	}

	public static uint PostEvent (string eventName, GameObject gameObject, uint flags, AkCallbackManager.EventCallback callback, object cookie)
	{
		uint id = PostEvent (eventName, gameObject);
		if ((flags & (uint)AkCallbackType.AK_MusicSyncUserCue) != 0 && callback != null && gameObject != null)
			Engine.Schedule (gameObject, barSeconds, () => callback (cookie, AkCallbackType.AK_MusicSyncUserCue, null), barSeconds);
		return id;
	}

	public static void SetRTPCValue (string name, float value) { rtpc[name] = value; }
}

public class AkBank : MonoBehaviour
{
	public string bankName;

	void Start ()
	{
		Debug.Log ("Sound: bank " + bankName + " loaded");
	}
}
