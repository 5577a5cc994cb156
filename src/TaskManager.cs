using UnityEngine;

public class TaskManager : MonoBehaviour {

	public static TaskManager tasker;

	public int TotalTaskTypes = 3;
	public int[] targets = { 300, 100, 10 };	//drive km, collect coins, crash cars

	void Awake () {
		tasker = this;
	}

	public string[] InitTasks () {
		int day = System.DateTime.Now.Day;

		if (day != PlayerPrefs.GetInt ("TaskDay", 0)) {
			int first = Random.Range (0, TotalTaskTypes);
			for (int i = 0; i < 3; i++) {
				PlayerPrefs.SetInt ("DailyTaskType" + i, (first + i) % 3);
				PlayerPrefs.SetInt ("TaskProgress" + i, 0);
				PlayerPrefs.SetInt ("ticketTaken" + i, 0);
			}
			PlayerPrefs.SetInt ("TaskDay", day);
		}

		string[] texts = new string[3];
		for (int i = 0; i < 3; i++) {
			texts [i] = TaskText (PlayerPrefs.GetInt ("DailyTaskType" + i, 0));
		}
		return texts;
	}

	string TaskText (int t) {
		if (t == 0) {
			return "Drive " + targets [0] + " KM";
		} else if (t == 1) {
			return "Collect " + targets [1] + " Coins";
		}
		return "Crash " + targets [2] + " Cars";
	}

	public bool[] CheckTaskProgress () {
		bool[] done = new bool[3];
		for (int i = 0; i < 3; i++) {
			int t = PlayerPrefs.GetInt ("DailyTaskType" + i, 0);
			done [i] = PlayerPrefs.GetInt ("TaskProgress" + i, 0) >= targets [t];
		}
		return done;
	}

	public string GiveTaskProgressText (int i, int type) {
		return PlayerPrefs.GetInt ("TaskProgress" + i, 0) + "/" + targets [type];
	}
}
