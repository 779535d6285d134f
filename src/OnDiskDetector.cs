/*
 * Reparents this object onto whichever disk its 2D trigger touches, sticking with disk two once
 * touched.
 */
using UnityEngine;


public class OnDiskDetector : MonoBehaviour
{
    public GameObject diskOne;
    public GameObject diskTwo;
    bool followDiskOne = true;
	void OnTriggerEnter2D(Collider2D collider) {


        if (collider.gameObject == diskTwo){
            // Once cleared, later contact with disk one no longer reparents it.
            followDiskOne = false;
            transform.parent = diskTwo.transform;
		} else if (collider.gameObject == diskOne && followDiskOne){
            transform.parent = diskOne.transform;
        }

    }


	}
