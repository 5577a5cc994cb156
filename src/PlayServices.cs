/*
 * Keeps the last-awakened instance in serv and opens the platform leaderboard UI.
 */
using UnityEngine;

public class PlayServices : MonoBehaviour {

	public static PlayServices serv;

	void Awake () {
		serv = this;
	}

	public void OpenLeaderBoard () {
		Social.ShowLeaderboardUI ();
	}
}
