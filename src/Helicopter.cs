/*
 * Trails the player from 4.5 units up and 4 ahead, turns toward it with eased rotation and spins
 * its rotor. Starting 3 seconds after Start and then every 3 seconds, it relaunches one Rocket at
 * the player's position at that moment, until FxManager.StopShooting cancels the repeat.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour {

	Transform player;
	public float speed = 2;
	public Transform wings;
	public float wingSpeed = 4;

	public Rocket bomb;
	public float bombSpeed = 10;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		InvokeRepeating ("FireBomb",3,3);
	}

	void Update () {
		RotateWings();
		FollowCar();
	}

	void FireBomb(){
		// The same Rocket is reset every time, so a new shot replaces one still in flight.
		bomb.transform.localPosition = new Vector3(0,0.2f,0.9f);
		bomb.transform.LookAt(player);
		bomb.gameObject.SetActive(true);

		bomb.SetTarget(player.position,bombSpeed);
	}

	void FollowCar(){
		Vector3 tarPos = player.position + new Vector3(0,4.5f,4);

		transform.position = Vector3.Lerp(transform.position,tarPos,Time.deltaTime * speed);
		Rotation();
	}

	void Rotation(){
		Quaternion tarRot = Quaternion.LookRotation(player.position - transform.position);
		Vector3 angs = tarRot.eulerAngles;
		// Euler x lies between 0 and 360, so any value above 20, including near-360 upward tilts,
		// becomes 20.
		angs.x = Mathf.Clamp(angs.x,0,20);	// look forwards
		tarRot.eulerAngles = angs;
		transform.rotation = Quaternion.Lerp(transform.rotation,tarRot,Time.deltaTime * 0.5f);
	}

	void RotateWings(){
		wings.Rotate(Vector3.up * Time.deltaTime * wingSpeed);
	}
}
