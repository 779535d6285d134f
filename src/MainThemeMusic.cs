using UnityEngine;

public class MainThemeMusic : MonoBehaviour {

	/// <summary>
	/// Sent by MenuDaGame before the Menu scene loads.
	/// </summary>
	void destroy () {
		Destroy (gameObject);
	}
}
