using UnityEngine;

public class SecondRun : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Posts the Wwise event once, when this object starts.
		AkSoundEngine.PostEvent("harderfaster",this.gameObject);
		
	}
	

}
