/*
 * Spins the object about its Y axis from one-finger swipes through a ConstantForce. Dragging sets
 * torque from the finger's horizontal movement, and holding still damps the spin. Releasing leaves
 * a small steady relative torque while FixedUpdate fades the main torque.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour {

	ConstantForce cForce;
	Rigidbody rig;
	float deltaX;
	public float dragSensitivity = 3;

	// Use this for initialization
	void Start () {

		cForce = GetComponent<ConstantForce> ();
		rig = GetComponent<Rigidbody> ();

	}

	// Update is called once per frame
	void Update () {

		PanCamera ();

	}

	void FixedUpdate () {

		StopRotation ();

	}

	void PanCamera(){

		Touch[] touch = Input.touches;

		if (touch.Length > 0) {
			
			if (touch [0].phase == TouchPhase.Began) {
				rig.angularVelocity = Vector3.zero;
				cForce.torque = Vector3.zero;
				cForce.relativeTorque = Vector3.zero;
			} else if (touch [0].phase == TouchPhase.Moved) {
				deltaX = touch [0].deltaPosition.x;
				cForce.torque = new Vector3 (0, deltaX, 0);
			} else if (touch [0].phase == TouchPhase.Stationary) {
				// Divides angular velocity by 10 on every frame the finger rests, so the spin dies
				// within a few frames.
				rig.angularVelocity /= 10;
				cForce.torque = Vector3.zero;
			} else if (touch [0].phase == TouchPhase.Ended) {
				// On release a third of the last drag is kept, e.g. deltaX -12 gives torque -4,
				// plus a 0.04 relative torque in the same direction that StopRotation never fades.
				cForce.torque = new Vector3 (0, deltaX / 3, 0);
				if (deltaX < 0) {
					cForce.relativeTorque = new Vector3 (0, -0.04f, 0);
				} else {
					cForce.relativeTorque = new Vector3 (0, 0.04f, 0);
				}
			}

		} else {
			//NOT MOVING
		}

	}

	void StopRotation(){
		cForce.torque = Vector3.Lerp (cForce.torque, Vector3.zero, Time.deltaTime * 5);

	}

}
