/*
 * Drives the in-race HUD and menus through one Animator and the static uiMan instance. It shows
 * distance, speed and coins, offers a power-up when RunPowerWheel is called, and handles pause,
 * restart and return to menu. It also plays the game-over sequence with stars, score and a
 * double-coins offer. Pause, Continue and the scene changes set Time.timeScale,
 * AudioListener.pause and the advert banner together.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public static UIManager uiMan;

	public TouchControls left, right, run;
	public Text distanceText, coinsText, tDist,tCoins, bestScore, speedText;
	public Slider crazySlider;

	public bool powerReady;

	public GameObject pJump, pNos, pFly, pShoot, pCoin;
	public GameObject coin2xButton;
	public GameObject heliFrame;

	public Transform rays;

	public AudioClip ScoreInSound;

	Outline speedOutline;
	Animator anim;
	CarController player;
	public int roundCoins;

	ShareImage sharer;

	public UnityEngine.EventSystems.StandaloneInputModule module;

	// Use this for initialization
	void Awake () {

		// Set in Awake so other scripts can reach it from their Start.
		uiMan = this;

	}
	
	void Start () {

		anim = GetComponent<Animator> ();
		// Unscaled time keeps UI animations running while Time.timeScale is 0 during pause.
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;

		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<CarController> ();

		int nextBest = PlayerPrefs.GetInt ("longestDist");
		// Shows the stored longest distance plus one as the target, e.g. 12 becomes "New BEST: 13
		// KM".
		nextBest++;
		bestScore.text = "New BEST: " + nextBest +" KM";

		sharer = GetComponent<ShareImage> ();

		speedOutline = speedText.GetComponent<Outline> ();

	}

	void Update () {

		RotateRays ();

	}

	void RotateRays(){
		if (rays.gameObject.activeInHierarchy) {
			rays.Rotate (transform.forward * 14 * Time.deltaTime);
		}
	}

	public void Restart(){
		GameManager.gameMan.IsPaused = false;
		GameManager.gameMan.SlowMo (1, 0.1f);
		Time.timeScale = 1;
		FxManager.fxMan.ResetRainbow ();
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		PlayerMaker.pMaker.LoadScene (2);
		AudioListener.pause = false;
		AdvertManager.adMan.HideBanner ();
		// The integer range is 0 to 99, so values below 60 show an interstitial on about 60
		// percent of restarts.
		if (Random.Range (0, 100) < 60) {
			AdvertManager.adMan.ShowInterstitial ();
		}
	}

	public void BackToMenu(){
		GameManager.gameMan.IsPaused = false;
		GameManager.gameMan.SlowMo (1, 0.1f);
		Time.timeScale = 1;
		FxManager.fxMan.ResetRainbow ();
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		PlayerMaker.pMaker.LoadScene (1);
		AudioListener.pause = false;
		AdvertManager.adMan.HideBanner ();
	}

	public void UsePower(){
		if (powerReady) {
			// A power can only be used after it is offered and while the car is not jumping; using
			// it hides the wheel again.
			if (!player.IsJumping) {
				player.UsePowerUp ();
				HidePowerUI ();
			}
		}
	}

	public void UpdateDist(string dist){
		distanceText.text = dist + " km";
	}

	public void UpdateSpeedText(float speed){

		speedText.text = speed.ToString("F0") + " km/h";

		// The outline turns gray below half the car's speed value, e.g. under 60 when speed is
		// 120, and red otherwise.
		if (speed < player.speed/2) {
			speedOutline.effectColor = Color.gray;
		} else {
			speedOutline.effectColor = Color.red;
		}

	}

	public void RunPowerWheel(int powNum){

		anim.SetTrigger ("PowIn");
		powerReady = true;

		// Numbers 1 to 5 pick the icon; any other number still marks a power as ready but shows
		// none.
		switch (powNum) {
		case 1:
			pJump.SetActive (true);
			break;
		case 2:
			pNos.SetActive (true);
			break;
		case 3:
			pShoot.SetActive (true);
			break;
		case 4:
			pFly.SetActive (true);
			break;
		case 5:
			pCoin.SetActive (true);
			break;
		}

	}

	public void HidePowerUI(){

		anim.SetTrigger ("PowOut");

		powerReady = false;

		pJump.SetActive (false);
		pNos.SetActive (false);
		pShoot.SetActive (false);
		pFly.SetActive (false);
		pCoin.SetActive (false);

	}

	public void Pause(){
		anim.SetTrigger ("Pause");
		GameManager.gameMan.IsPaused = true;
		Time.timeScale = 0;
		FxManager.fxMan.PauseMusic (true);
		AudioListener.pause = true;
		AdvertManager.adMan.ShowBanner ();
	}

	public void Continue(){
		anim.SetTrigger ("UnPause");
		GameManager.gameMan.IsPaused = false;
		Time.timeScale = 1;
		FxManager.fxMan.PauseMusic (false);
		AudioListener.pause = false;
		AdvertManager.adMan.HideBanner ();
	}

	public void GameOver(string dist){
		
		tDist.text = dist;
		tCoins.text = coinsText.text;
		anim.SetTrigger ("GameOver");
		anim.SetTrigger ("PowOut");


		// The score panel follows 0.2 seconds after the game-over animation starts.
		Invoke ("ScoreIn", 0.2f);

		sharer.CaptureScreenShot ();

	}

	void ScoreIn(){

		anim.SetTrigger ("ScoreIn");

		// The double-coins offer is withdrawn when fewer than 10 coins were earned this round.
		if (roundCoins < 10) {
			coin2xButton.SetActive (false);
		}

	}

	public void AddStar(int i){

		// Only values below 4 fire a "Star" trigger and sound; the third star also shows
		// heliFrame.
		if (i < 4) {
			anim.SetTrigger ("Star" + i);
			FxManager.fxMan.PlayPopoSound ();
			if (i == 3) {
				heliFrame.SetActive (true);
			}
		}

	}

	public void UpdateCrazySlider(float value_){

		crazySlider.value = value_;
		anim.SetTrigger ("Coin");

	}

	public void UpdateCoinsText(){

		coinsText.text = ProgressManager.progress.collectedCoins.ToString ();

	}

	public void PopoSound(){

		FxManager.fxMan.GlobalAudioPlayer (ScoreInSound);

	}

	public void GetDoubleCoins(){
		
		if (coin2xButton.activeInHierarchy) {
			AdvertManager.adMan.ShowNonSkippableVideo (false, false, true, false);
		}

		Debug.Log (66);

	}

	public void Give2xCoins(){

		coin2xButton.SetActive (false);

		tCoins.text = (roundCoins * 2).ToString ();

		// The label shows double while roundCoins is added to the bank once more, e.g. 15 coins
		// shows 30 and adds 15.
		Bank.myBank.myMoney += roundCoins;

		ProgressManager.progress.SaveCoins ();

	}

	public void ShowGoCrazy () {

		anim.SetTrigger ("GoCrazy");

	}

}
