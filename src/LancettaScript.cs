/*
 * Drives the roulette's pointer. While the wheel turns faster than 40 degrees per second, the
 * hinge may swing up to 30 degrees. At 40 or below, negative speeds included, its upper limit
 * drops to 0.
 */
using UnityEngine;

public class LancettaScript : MonoBehaviour {

	private Rigidbody2D rigidB;
	private HingeJoint2D hinge;

	public Rigidbody2D roulette;
	public RouletteScript rouletteS;
	public float torque = -10f;
	
	void Start () { 
		rigidB = gameObject.GetComponent<Rigidbody2D>();
		hinge = gameObject.GetComponent <HingeJoint2D>();
	}

	void Update(){
		if (roulette.angularVelocity <= 40)
		{
			JointAngleLimits2D limits = hinge.limits;
			limits.max = 0;
			hinge.limits = limits;
		}
		else
		{
			JointAngleLimits2D limits = hinge.limits;
			limits.max = 30;
			hinge.limits = limits;
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// The tick sound plays only while the wheel reports being touched, but the torque impulse
		// is applied on every hit.
		if (rouletteS.GetTouched ()) {
			AkSoundEngine.PostEvent ("LancettaWheel", gameObject);
		}
		rigidB.AddTorque(torque, ForceMode2D.Impulse);
	}
}
