/*
 * Turns vsync off at start so the inspector's frameRate sets the target frame rate.
 */
using UnityEngine;

public class TargetFramerate : MonoBehaviour
{
	public int frameRate;

	void Start()
	{
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = frameRate;
	}
}
