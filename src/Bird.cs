/*
 * Drives the bird of the Floopy minigame: a click gives it an upward impulse and tilts it nose-up,
 * and a delayed call tilts it back down. Trigger hits report coins and crashes to the parent
 * Floopy, which owns the dead or alive state.
 */
using UnityEngine;

public class Bird : MonoBehaviour {

	public float jumpForce = 1;

	float iniDrag;

	Rigidbody rig;

	Vector3 tarRot;

	Floopy game;

	// Use this for initialization
	void Start () {

		game = transform.parent.GetComponent<Floopy> ();

		rig = GetComponent<Rigidbody> ();

		iniDrag = rig.drag;

	}
	
	// Update is called once per frame
	void Update () {

		if (!rig.isKinematic) {
			if (Input.GetMouseButtonDown (0) && !game.IsDead) {
				// Clicks are ignored once the bird is above local y 0.25, which caps how high it
				// can fly.
				if (transform.localPosition.y < 0.25f) {
					Jump ();
				}
			}

			Rotation ();

			// Drag eases to zero at 10 units per second, and each Jump resets it to the starting
			// value.
			rig.drag = Mathf.MoveTowards (rig.drag, 0, Time.deltaTime * 10);
		}

	}

	void Jump(){
		
		rig.AddForce (Vector3.up * jumpForce, ForceMode.Impulse);

		tarRot = new Vector3 (0, 0, -60);

		rig.drag = iniDrag;

		// Cancels a LookDown still pending from an earlier jump, so rapid taps keep the nose up.
		CancelInvoke ();
		Invoke ("LookDown", 0.25f);

		game.menuUI.JumpSound ();

	}

	void LookDown(){

		tarRot = new Vector3 (0, 0, 60);

	}

	void Rotation(){

		transform.localRotation = Quaternion.Lerp (transform.localRotation, Quaternion.Euler (tarRot), Time.deltaTime * 4);

	}

	void OnTriggerEnter(Collider c){

		if (!game.IsDead) {

			if (c.tag == "Coin") {
				game.AddScore ();
			} else if (c.tag == "Finish") {
				game.GameOver ();
			}

		}

	}

}
