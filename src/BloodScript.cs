using UnityEngine;

public class BloodScript : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
		// Blood removes itself two seconds after it appears.
		Invoke ("des",2.0f);
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the timed destroy.
	/// </summary>
	void des(){
		Destroy (this.gameObject);
	}
}
