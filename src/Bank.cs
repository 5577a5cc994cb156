/*
 * Keeps a Bank that holds money and tickets across scene loads, exposes it through a static
 * reference and reads an ad-free flag from saved preferences.
 */
using UnityEngine;

public class Bank : MonoBehaviour {

	public static bool isAdFree;
	public bool SkipScene;	//debugging
	public int myMoney = 1000;
	public int myTickets = 10;
	public int sceneDelay = 3;

	public static Bank myBank = null;


	void Awake ()
	{
		DontDestroyOnLoad(this);

		myBank = this;

		//debugging
		if (SkipScene) {
			Invoke ("LoadMenu", sceneDelay);
		}
	}

	void LoadMenu ()
	{
		Application.LoadLevel (1);
	}

	// Use this for initialization
	void Start () {
		ProgressManager.progress.LoadCoins ();
		int soom = PlayerPrefs.GetInt ("IsAdFree", 0);
		// Any other stored value, including the default 0, leaves isAdFree unchanged.
		if (soom == 9287) {
			isAdFree = true;
		}
	}
}
