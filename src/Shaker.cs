/*
 * Shakes this object around the pose it had at Start. While shake_intensity is positive, Update
 * jitters position and rotation by that amount and lowers it by shake_decay each frame. Once it
 * reaches zero, the saved pose is restored.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{

    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
	public float shake_intensity;
    private Transform myTransform;

    private void Start()
    {
        myTransform = transform;
        originRotation.x = myTransform.rotation.x;
        originRotation.y = myTransform.rotation.y;
        originRotation.z = myTransform.rotation.z;
        originRotation.w = myTransform.rotation.w;
        originPosition.x = myTransform.position.x;
        originPosition.y = myTransform.position.y;
        originPosition.z = myTransform.position.z;
    }

    private void Update()
    {
        if ( shake_intensity > 0 )
        {
            myTransform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            myTransform.rotation = new Quaternion(
                originRotation.x + Random.Range( -shake_intensity, shake_intensity ) * .2f,
                originRotation.y + Random.Range( -shake_intensity, shake_intensity ) * .2f,
                originRotation.z + Random.Range( -shake_intensity, shake_intensity ) * .2f,
                originRotation.w + Random.Range( -shake_intensity, shake_intensity ) * .2f );
            // Decay is per frame, not per second. Shake starts at 0.3 and falls 0.002 a frame,
            // lasting about 150 frames. Shake2 falls 0.02 a frame, lasting about 15 frames.
            shake_intensity -= shake_decay;
        }

        // This runs every idle frame, so the transform stays pinned to the saved pose even when no
        // shake is active.
        if ( shake_intensity <= 0 )
        {
            myTransform.position = originPosition;
            myTransform.rotation = originRotation;
        }
    }

	private void Shake2()
	{
		shake_intensity = .3f;
		shake_decay = 0.02f;
	}

	private void Shake()
	{
		shake_intensity = .3f;
		shake_decay = 0.002f;
	}
}
