/*
 * Posts the StartupAnimation sound event on this object when it starts.
 */
using UnityEngine;

public class IntroMusic : MonoBehaviour {
	
	void Start () {
		AkSoundEngine.PostEvent ("StartupAnimation", gameObject);
	}

}
