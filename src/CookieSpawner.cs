using UnityEngine;

public class CookieSpawner : MonoBehaviour {

	public GameObject cookie;

	// Use this for initialization
	void Start () {
		// Start delay and repeat interval are each picked once in the 1 to 5 second range. The
		// interval then stays fixed.
		InvokeRepeating("spawn", Random.Range(1.0f, 5f), Random.Range(1.0f, 5f));
	}

	void spawn () {
		GameObject cookie1 = Instantiate(cookie, transform.position, transform.rotation) as GameObject;
		// Spawned cookies are parented to the spawner, so they move with it and are destroyed with
		// it.
		cookie1.transform.parent = transform;
	}

	// Update is called once per frame
	void Update () {

	}
}
