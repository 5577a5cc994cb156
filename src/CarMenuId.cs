/*
 * Holds the menu data for one car, and on Awake copies its speed, turning, acceleration and
 * deceleration from the CarController of the PlayerMaker realCars entry at index id.
 */
using UnityEngine;

public class CarMenuId : MonoBehaviour {

	public string speciality = "lassi piyo gay?";

	public string carName;
	public int price;
	public int id;

	public float speed;
	public float steering;
	public float acceleration;
	public float brakePower;

	public bool bought;
	public bool selected;

	void Awake () {

		speed = PlayerMaker.pMaker.realCars[id].GetComponent<CarController> ().speed;
		steering = PlayerMaker.pMaker.realCars[id].GetComponent<CarController> ().turnSpeed;
		acceleration = PlayerMaker.pMaker.realCars[id].GetComponent<CarController> ().acceleration;
		brakePower = PlayerMaker.pMaker.realCars[id].GetComponent<CarController> ().deceleration;

	}

}
