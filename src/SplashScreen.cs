/*
 * Plays a sound 0.5 s after start and loads the Headphones scene at 4 s.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	void Start()
	{
		Invoke("PlayAudioEffect", 0.5f);
		Invoke("LoadGame", 4);
	}
		
	void LoadGame()
	{
		Application.LoadLevel("Headphones");
	}

	void PlayAudioEffect()
	{
		AkSoundEngine.PostEvent("Monkeys", gameObject);
	}
}
