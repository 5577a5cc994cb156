/*
 * Runs the Floopy minigame. StartHowTo freezes time on an instruction screen, and the next click
 * starts a round that costs one Bank ticket. During play, pooled pipes slide along +x while the
 * ground scrolls and loops. The Bird reports coins to AddScore, which narrows the pipe gap at set
 * scores, and crashes to GameOver, which pays the score out as money, stores the best score and
 * schedules ResetGame two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Floopy : MonoBehaviour {

	public Transform[] pipes, Upipe, Lpipe;
	public Transform ground;

	public float spawnDelay = 2;
	public float pipeSpeed;

	public int score;

	public bool IsDead, gameOn;

	public GameObject bird;
	public GameObject playButton, backButton, hideSprites, howTo;

	Rigidbody birdRig;

	public MenuUIManager menuUI;

	public MenuManager menuMan;

	public ParticleSystem coinPs;
	public new Light light;

	float h;

	// Use this for initialization
	void Start () {

		birdRig = bird.GetComponent<Rigidbody> ();

	}

	public void StartHowTo(){

		if (menuMan.AtFlappy) {
			if (Bank.myBank.myTickets > 0) {
				howTo.SetActive (true);
				playButton.SetActive (false);
				// Time stops here and Update restarts it on the next click before calling
				// StartGame; 0.78 is the widest gap, restored for each new round.
				Time.timeScale = 0;
				SetPipes (0.78f);
			}
		}

	}

	public void StartGame(){

		if (menuMan.AtFlappy) {
			if (Bank.myBank.myTickets > 0) {
				
				PlayGame ();
				Bank.myBank.myTickets--;
				menuUI.UpdateTicketText ();
				menuUI.FloopyStartSound ();

			}
		}

	}

	void PlayGame(){

		// The first pipe comes after three seconds, then one every spawnDelay seconds until
		// GameOver cancels it.
		InvokeRepeating ("SpawnAPipe", 3, spawnDelay);

		birdRig.isKinematic = false;

		gameOn = true;
		IsDead = false;

		h = 0;

		backButton.SetActive (false);
		hideSprites.SetActive (true);

		light.shadows = LightShadows.None;

	}
	
	// Update is called once per frame
	void Update () {

		if (howTo.activeInHierarchy) {
			if (Input.GetMouseButtonDown (0)) {
				howTo.SetActive (false);
				Time.timeScale = 1;
				StartGame ();
			}
		}

		if (!IsDead && gameOn) {
			ControlPipes ();
			MoveGround ();
		} else {

			// h restarts at 0 in PlayGame and grows by 2 per second only outside play, so bobbing
			// starts 2.5 seconds after a crash, after ResetGame has moved the bird;
			// sin(h)*0.03+0.03 swings between 0 and 0.06 above the rest height.
			if (h > 5) {
				bird.transform.localPosition = new Vector3 (0.155f, 0.184f, 0) + new Vector3 (0, (Mathf.Sin (h)*0.03f) + 0.03f, 0);
			}
			h += 2 * Time.deltaTime;

		}
			
	}

	void ControlPipes(){

		for (int i = 0; i < pipes.Length; i++) {

			if (pipes [i].gameObject.activeInHierarchy) {

				pipes [i].localPosition += new Vector3 (pipeSpeed, 0, 0) * Time.deltaTime;

				if (pipes [i].localPosition.x > 0.4f) {
					pipes [i].gameObject.SetActive (false);
				}

			}

		}

	}

	void MoveGround(){

		ground.localPosition += new Vector3 (pipeSpeed, 0, 0) * Time.deltaTime;

		// The ground loops by jumping back to -1.135 whenever it passes x 0.
		if (ground.localPosition.x > 0) {
			ground.localPosition = new Vector3 (-1.135f, 0, 0);
		}

	}

	void SpawnAPipe(){

		// Reuses the first inactive pipe at x -0.3 with a random height within ±0.15; when all are
		// active, nothing spawns this time.
		foreach (Transform pipe in pipes) {

			if (!pipe.gameObject.activeInHierarchy) {
				float rand = Random.Range (-0.15f, 0.15f);
				pipe.localPosition = new Vector3 (-0.3f, rand, 0);
				pipe.gameObject.SetActive (true);
				return;
			}

		}

		return;

	}

	public void GameOver(){

		IsDead = true;
		CancelInvoke ("SpawnAPipe");
		hideSprites.SetActive (false);
		Invoke ("ResetGame", 2);

		// Particles and money use the round's score before it is zeroed, so the text update after
		// that shows 0.
		coinPs.Emit (score);

		if (score > PlayerPrefs.GetInt ("FlippyScore")) {
			PlayerPrefs.SetInt ("FlippyScore", score);
		}

		Bank.myBank.myMoney += score;
		score = 0;
		menuUI.UpdateCoinsText ();
		menuUI.UpdateFloopyText (score);
		menuUI.FloopyDieSound ();
		menuUI.CoinRainSound ();
		backButton.SetActive (true);

		if (!menuMan.IsZoomedOut) {
			menuMan.GoToIdle ();
			menuUI.All_UI_In ();
		}

		ProgressManager.progress.SaveCoins ();

		if (ProgressManager.progress.IsShadowOn) {
			light.shadows = LightShadows.Hard;
		}
	}

	void ResetGame(){

		foreach (Transform pipe in pipes) {
			pipe.localPosition = new Vector3 (-0.3f, 0, 0);
			pipe.gameObject.SetActive (false);
		}

		ground.localPosition = new Vector3 (-1.135f, 0, 0);
		bird.transform.localPosition = new Vector3 (0.155f, 0.184f, 0);
		bird.transform.localRotation = Quaternion.identity;
		birdRig.isKinematic = true;
		birdRig.velocity = Vector3.zero;
		birdRig.drag = 10;
		playButton.SetActive (true);

	}

	public void AddScore(){

		score += 10;
		menuUI.UpdateFloopyText (score);
		menuUI.PipeSound ();

		ManageDifficulty (score);

	}

	void ManageDifficulty(int score){

		// Score rises by 10 per coin, so each exact threshold is hit once; the gap shrinks from
		// 0.76 at 100 to 0.625 at 500 and stays there.
		if (score == 100) {
			SetPipes (0.76f);
		} else if (score == 200) {
			SetPipes (0.72f);
		} else if (score == 300) {
			SetPipes (0.68f);
		} else if (score == 400) {
			SetPipes (0.65f);
		} else if (score == 500) {
			SetPipes (0.625f);
		}

	}

	void SetPipes(float gap){

		// Only the first three entries of Upipe and Lpipe are moved, so both arrays need at least
		// three.
		for (int i = 0; i < 3; i++) {
			Upipe [i].localPosition = new Vector3 (0, gap, 0);
			Lpipe [i].localPosition = new Vector3 (0, -gap, 0);
		}

	}

}
