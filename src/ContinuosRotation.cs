/*
 * Spins the object about its z axis in a direction set by the arrow keys or by SxDown and DxDown,
 * easing toward an ever-advancing target angle.
 */
using UnityEngine;

public class ContinuosRotation : MonoBehaviour {

    public int faces;
    public float turnSpeed;
    public float deltaRotation = 0.5f;
    private float targetAngle;
    private Vector3 oldMousePos;
    public int verse;
    private Transform myTransform;

    // Use this for initialization
    void Start ()
    {
        myTransform = transform;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            verse = 1;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            verse = -1;
        }


        // While verse is 0, its default, the target stays put; with turnSpeed 90 it gains 90
        // degrees per second.
        targetAngle = targetAngle + (turnSpeed * Time.deltaTime * verse);
        // A Slerp factor of 1 or more snaps to the target.
        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0f, 0f, targetAngle), turnSpeed * Time.deltaTime);

   

    }

    public void SxDown()
    {
        verse = -1;
    }

    public void DxDown()
    {
        verse = 1;
    }


}
