using UnityEngine;

public class ShareImage : MonoBehaviour {

	public static ShareImage sharer;

	void Awake () {
		sharer = this;
	}

	public void CaptureScreenShot () {
		Application.CaptureScreenshot ("score.png");
	}
}
