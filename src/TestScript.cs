/*
 * Five seconds after start, any frame below 20 FPS logs a message and schedules Application.Quit
 * two seconds later.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	public bool b;

	private void Start()
	{
			Invoke ("vai", 5);
	}
	
	private void Update()
	{
		if (b == true)
		{
			if(1 / Time.deltaTime < 20)
			{
				Debug.Log("lowFPS");
				Invoke("quit",2);
			}
		}
		
	}
	
	void vai()
	{
		b = true;
	}

	void quit()
	{
		Application.Quit ();
	}
}
