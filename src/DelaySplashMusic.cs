/*
 * Plays this object's AudioSource 0.2 seconds after Start, using a coroutine that is started by
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelaySplashMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine("Delay");
	}

	IEnumerator Delay(){
		yield return new WaitForSeconds(0.2f);
		GetComponent<AudioSource> ().Play ();
	}
}
