/*
 * Two seconds after Start, lowers the sprite sorting order of each direct child by 10, so they
 * draw further back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Transition : MonoBehaviour {

	void Start () {
		StartCoroutine (changeOrder ());
	}

	IEnumerator changeOrder(){
		yield return new WaitForSeconds (2);
		foreach (Transform child in transform) {
			SpriteRenderer curRenderer = child.gameObject.GetComponent<SpriteRenderer> ();
			curRenderer.sortingOrder = curRenderer.sortingOrder - 10;
		}
	}
}
