/*
 * Runs the car selection menu, showing one car of allCars at a time; currentCar is the car on
 * display and selectedCar the one chosen for play. LoadCar gives each CarMenuId its array index,
 * hands the array to ProgressManager and restores the saved choice. ChangeCar steps through the
 * cars and refreshes the button label and stat bars on MenuUIManager. BuyCar either spends Bank
 * money to unlock the shown car or selects a bought one, then saves.
 */
using UnityEngine;

public class CarsManager : MonoBehaviour {

	public float maxSpeed, maxSteer, maxAcc, maxBrake;

	public GameObject[] allCars;
	public GameObject nextBut, prevBut;

	public CarMenuId[] carIds;

	int currentCar;
	public int selectedCar;

	public int totalBoughtCars;

	MenuUIManager menuUi;

	// Use this for initialization
	void Start () {

		menuUi = GameObject.FindGameObjectWithTag ("UI").GetComponent<MenuUIManager> ();

		LoadCar ();
		UpdateSelectButton ();
		UpdatePropertiesUI ();

	}

	void LoadCar(){

		carIds = new CarMenuId[allCars.Length];

		for (int i = 0; i < allCars.Length; i++) {
			carIds [i] = allCars [i].GetComponent<CarMenuId> ();
			carIds [i].id = i;
		}

		// The array is handed over before LoadData runs, and the bought flags are only read after
		// it.
		ProgressManager.progress.cars = carIds;
		ProgressManager.progress.LoadData ();

		int selCar = PlayerPrefs.GetInt ("SelectedCar", 0);

		// The saved choice is only shown and applied when that car is bought; otherwise
		// selectedCar and currentCar keep their defaults.
		if (carIds [selCar].bought) {
			carIds [selCar].selected = true;
			allCars [selCar].SetActive (true);
			selectedCar = selCar;
			currentCar = selCar;
			PlayerMaker.pMaker.selectedCarId = selCar;
		}

		//deselect others
		foreach (CarMenuId ids in carIds) {
			if (ids != carIds [selectedCar]) {
				ids.selected = false;
			}

			if (ids.bought) {
				totalBoughtCars++;
			}
		}

		menuUi.ShowRatingsButton ();

	}

	public void ChangeCar(bool next){

		if (next) {
			NextCar ();
		} else {
			PreviousCar ();
		}

		UpdateSelectButton ();
		UpdatePropertiesUI ();

	}

	void NextCar(){

		allCars [currentCar].SetActive (false);

		currentCar++;

		// Reaching the last index hides the next button, and the previous button returns because a
		// step back is now possible.
		if (currentCar == allCars.Length - 1) {
			nextBut.SetActive (false);
		}
		if(!prevBut.activeInHierarchy){
			prevBut.SetActive (true);
		}

		allCars [currentCar].SetActive (true);

	}

	void PreviousCar(){

		allCars [currentCar].SetActive (false);

		currentCar--;

		if (currentCar == 0) {
			prevBut.SetActive (false);
		}
		if(!nextBut.activeInHierarchy){
			nextBut.SetActive (true);
		}

		allCars [currentCar].SetActive (true);

	}

	public void DisableUnWantedButtons(){

		if (currentCar == allCars.Length - 1) {
			nextBut.SetActive (false);
		} else if (currentCar == 0) {
			prevBut.SetActive (false);
		}

	}

	void UpdatePropertiesUI(){

		// Stats are shown as percentages of the inspector maxima, e.g. speed 30 with maxSpeed 40
		// gives 75.
		menuUi.speed = (carIds [currentCar].speed / maxSpeed) * 100;
		menuUi.steer = (carIds [currentCar].steering / maxSteer) * 100;
		menuUi.acc = (carIds [currentCar].acceleration / maxAcc) * 100;
		menuUi.brake = (carIds [currentCar].brakePower / maxBrake) * 100;

		menuUi.carNameText.text = carIds [currentCar].carName;
		menuUi.carSpecialtyText.text = carIds [currentCar].speciality;

	}

	void UpdateSelectButton(){

		// The label is "Buy " plus the price for a locked car, "Select" for a bought one and
		// "Selected" for the current choice.
		if (!carIds[currentCar].bought) {
			menuUi.UpdateSelectButton ("Buy " + carIds[currentCar].price);
		} else {

			if (!carIds [currentCar].selected) {

				menuUi.UpdateSelectButton ("Select");

			} else {

				menuUi.UpdateSelectButton ("Selected");

			}

		}

		if (currentCar == allCars.Length - 1) {
			nextBut.SetActive (false);
		} else if (currentCar == 0) {
			prevBut.SetActive (false);
		}

	}

	public void BuyCar(){

		CarMenuId id = allCars [currentCar].GetComponent<CarMenuId> ();

		if (id.bought) {

			//car is already bought, its select time
			id.selected = true;
			menuUi.SelectSound ();
			//deselect others
			foreach (CarMenuId ids in carIds) {
				if (ids != id) {
					ids.selected = false;
				}
			}

			selectedCar = currentCar;

			PlayerPrefs.SetInt ("SelectedCar", currentCar);
			PlayerMaker.pMaker.selectedCarId = currentCar;

		} else {

			//car is not bought
			if (Bank.myBank.myMoney >= id.price) {
				Bank.myBank.myMoney -= id.price;
				id.bought = true;
				menuUi.BuySound ();
			}

		}

		UpdateSelectButton ();
		ProgressManager.progress.SaveData ();
		ProgressManager.progress.SaveCoins ();
		menuUi.UpdateCoinsText ();

	}

	public void ShowSelectedCar(){

		// Hides every other car, shows the selected one, then re-enables the navigation buttons
		// that fit its position.
		foreach (GameObject car in allCars) {
			if (car != allCars[selectedCar]) {
				car.SetActive (false);
			}

			allCars [selectedCar].SetActive (true);
			currentCar = selectedCar;
			menuUi.UpdateSelectButton ("Selected");

		}

		if (currentCar < allCars.Length-1) {
			nextBut.SetActive (true);
		}

		if (currentCar > 0) {
			prevBut.SetActive (true);
		}

	}

}
