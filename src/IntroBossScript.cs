using UnityEngine;

/// <summary>
/// Intro animations destroy themselves by calling die from the end of their clip.
/// </summary>
public class IntroBossScript : MonoBehaviour {
 
	public void die (){
		Destroy (this.gameObject);
	}
}
