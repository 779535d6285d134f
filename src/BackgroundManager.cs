/*
 * Cycles through the background prefabs loaded from the "grounds" resources folder, spawning each
 * at the origin as a child of this object. Setting showNext makes the next Update switch
 * backgrounds once, and the replaced one stays for a second before destroyPrevious removes it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class BackgroundManager : MonoBehaviour 
{
	public GameObject currentBackground;
	private GameObject[] backgrounds;
	private GameObject previousBackground;
	private int index;
	public bool showNext;

	void Start () 
	{
		index = -1;
		showNext = false;
		backgrounds = Resources.LoadAll("grounds", typeof(GameObject)).Cast<GameObject>().ToArray();
	}

	void Update () 
	{
		if (showNext) 
		{
			showNext = false;
			NextBackground ();
		}
	}

	public void NextBackground () 
	{
		// Because index starts at -1, the first call shows element 0; with three prefabs the order
		// is 0, 1, 2, 0.
		index = (index+1)%backgrounds.Length;

		previousBackground = currentBackground;
		StartCoroutine(destroyPrevious(previousBackground));
		currentBackground = Instantiate (backgrounds[index], Vector3.zero, Quaternion.identity) as GameObject;
		currentBackground.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// Each call destroys the background it was handed, so two calls within one second destroy both.
	/// </summary>
	IEnumerator destroyPrevious (GameObject previous) 
	{
		yield return new WaitForSeconds (1f);
		Destroy (previous);
	}
}
