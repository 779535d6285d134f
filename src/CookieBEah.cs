/*
 * Destroys its own object once its trigger touches CookieDestroyer.
 */
using UnityEngine;

public class CookieBEah : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D coll) {
		if(coll.gameObject.name == "CookieDestroyer") {
			des();
		}
	}

	void des () {
		Destroy(gameObject);
	}
}
