using UnityEngine;


public class OnDiskDetector : MonoBehaviour
{
    public GameObject diskOne;
    public GameObject diskTwo;
    /// <summary>
    /// Cleared on first diskTwo contact; afterwards diskOne contacts never reparent this object.
    /// </summary>
    bool b = true;
	void OnTriggerEnter2D(Collider2D collider) {


        if (collider.gameObject == diskTwo){
            b = false;
            transform.parent = diskTwo.transform;
		} else if (collider.gameObject == diskOne && b){
            transform.parent = diskOne.transform;
        }

    }


	}
