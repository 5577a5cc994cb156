/*
 * Keeps the persistent progress and round figures, with coins and cars saved through PlayerPrefs.
 * Coin loading falls back to the bank's current amounts when no key is stored. UpdateProgressPrefs
 * keeps the longest distance and adds this round's figures to each daily task slot.
 */
using UnityEngine;

public class ProgressManager : MonoBehaviour {

	public static ProgressManager progress;

	public bool showMenuAd;
	public CarMenuId[] cars;

	public bool IsMusicOn = true;
	public bool IsShadowOn = true;

	public Vector2[] screenReses = { new Vector2 (640, 360), new Vector2 (960, 540), new Vector2 (1280, 720) };

	//this round
	public int collectedCoins;
	public int crashes;
	public int distance;

	void Awake () {
		progress = this;
	}

	public void LoadCoins () {
		Bank.myBank.myMoney = PlayerPrefs.GetInt ("Coins", Bank.myBank.myMoney);
		Bank.myBank.myTickets = PlayerPrefs.GetInt ("Tickets", Bank.myBank.myTickets);
	}

	public void SaveCoins () {
		PlayerPrefs.SetInt ("Coins", Bank.myBank.myMoney);
		PlayerPrefs.SetInt ("Tickets", Bank.myBank.myTickets);
	}

	public void LoadData () {
		foreach (CarMenuId car in cars) {
			// Loading only ever sets bought to true, so a car already marked bought stays bought.
			car.bought = car.bought || PlayerPrefs.GetInt ("CarBought" + car.id, 0) == 1;
		}
	}

	public void SaveData () {
		foreach (CarMenuId car in cars) {
			PlayerPrefs.SetInt ("CarBought" + car.id, car.bought ? 1 : 0);
		}
	}

	public void UpdateProgressPrefs () {
		if (distance > PlayerPrefs.GetInt ("longestDist", 0)) {
			PlayerPrefs.SetInt ("longestDist", distance);
		}

		int[] figures = { distance, collectedCoins, crashes };

		for (int i = 0; i < 3; i++) {
			int t = PlayerPrefs.GetInt ("DailyTaskType" + i, 0);
			// Each slot's stored type picks its figure: 0 distance, 1 coins, 2 crashes. For
			// example, type 1 after 40 coins adds 40 to that slot.
			PlayerPrefs.SetInt ("TaskProgress" + i, PlayerPrefs.GetInt ("TaskProgress" + i, 0) + figures [t]);
		}

		// Coins and crashes are reset for the next round, but distance is not.
		collectedCoins = 0;
		crashes = 0;
	}
}
