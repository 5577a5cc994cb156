/*
 * Holds the car prefabs and the selected index on a static instance. LoadScene shows the loading
 * object before loading, and GiveRealCar copies the selected prefab.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMaker : MonoBehaviour {

	public static PlayerMaker pMaker;

	public GameObject[] realCars;
	public int selectedCarId;
	public GameObject loading;

	void Awake () {
		pMaker = this;
	}

	public void LoadScene (int i) {
		loading.SetActive (true);
		SceneManager.LoadScene (i);
	}

	public void HideLoading () {
		loading.SetActive (false);
	}

	public GameObject GiveRealCar () {
		// selectedCarId must be a valid index into realCars.
		return Instantiate (realCars [selectedCarId]);
	}

	public void PlayGlobalSound (AudioClip clip) {
		GetComponent<AudioSource> ().PlayOneShot (clip);
	}
}
