/*
 * Acts as the level controller, reached through a static instance set in Awake, where it also
 * spawns the car at SpawnPos. Start hides loading, places the best-score marker and finds
 * FollowCam on the main camera's parent. Update eases time scale unless paused, toggles pause on
 * Escape while playing, pulses game-over UI and moves the flying hero. SlowMo and NormalTime form
 * a pair that bends time and physics rate for a while.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public static GameManager gameMan;

	public Transform SpawnPos;
	public Transform player;
	
	public Transform hero;
	
	public Transform bestScore;	// bestScore number object
	public Transform doubler;

	public Transform newBest;
	public Transform shareImage;
	float df;



	public GameObject[] allHeroes;	// santa, witch, orc, spaceman, pumpkin
	public float heroSpeed ;

	int heroId = 0;
	bool HeroFlying = false;

	public bool IsPaused;

	public bool GameOver;

	public float timeScaleEasing = 1;

	public int coinPower = 1;

	float targetTimeScale = 1;

	public bool coinMagnet;

	public FollowCam folCam;

	public void SpawnHero(Vector3 pos_){
		// Calls are ignored while a hero is flying. heroId starts at 0 and is advanced before
		// showing, so the first hero shown is index 1, and the last wraps to 0.
		if(!HeroFlying){
			allHeroes[heroId].SetActive(false);
			heroId ++;
			if(heroId == allHeroes.Length)
				heroId = 0;

			hero.position = pos_;
			hero.gameObject.SetActive(true);
			allHeroes[heroId].SetActive(true);

			HeroFlying = true;
		}
	}

	void FlyHero(){
		if(HeroFlying){
			hero.Translate(Vector3.forward * heroSpeed * Time.deltaTime, Space.World);
			
			// Index 4 keeps the root upright and spins only its model about world up, while the
			// other heroes roll the whole root around world forward.
			if(heroId == 4){	// pumpkin
				hero.rotation = new Quaternion();
				allHeroes[heroId].transform.Rotate(Vector3.up * heroSpeed * 15 * Time.deltaTime, Space.World);
			}
			else{
				hero.Rotate(Vector3.forward * heroSpeed * 5 * Time.deltaTime, Space.World);
			}

			// Ends once the hero is more than 20 units ahead of the player in z. Only the model is
			// hidden, and the hero root stays active.
			if(hero.position.z - player.position.z  > 20){
				HeroFlying = false;
				allHeroes[heroId].SetActive(false);
			}
		}
	}

	void Awake(){
		gameMan = this;
		SpawnCar();
	}
	
	void Start () {
		PlayerMaker.pMaker.HideLoading();
		SpawnBestScore();
		folCam = Camera.main.transform.parent.GetComponent<FollowCam>();

		ProgressManager.progress.showMenuAd = true;
	}

	void Update () {
		// Pausing only skips the easing here, and this class never sets time scale to zero.
		if(!IsPaused)
			TimeHandler();

		if( ! GameOver){
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(! IsPaused){
					UIManager.uiMan.Pause ();
					folCam.Blur(true);
				}
				else{
					UIManager.uiMan.Continue ();
					folCam.Blur(false);
					FxManager.fxMan.PlayClick();
				}
			}
		}
		else{	// game over
			df += Time.deltaTime * 10;
			// df advances 10 radians per second, a cycle of about 0.63 seconds. Doubler scale
			// swings between 1.05 and 1.35, newBest between 0.975 and 1.275, and the share image
			// rocks by 10 degrees each way.
			doubler.localScale = new Vector3(1.2f,1.2f,1.2f) + Vector3.one * (Mathf.Sin(df) * 0.15f);
			newBest.localScale= new Vector3(1.2f,1.2f,1.2f) + Vector3.one * ((Mathf.Sin(df) - 0.5f) * 0.15f);
			shareImage.localRotation = Quaternion.Euler(0,0,Mathf.Sin(df) * 10);
		}



		FlyHero();	
	}	

	void SpawnBestScore(){
		float longestDist = PlayerPrefs.GetInt("longestDist");
		// A distance of 30 places the marker at z = 162. A zero or missing key leaves the marker
		// where it is.
		if(longestDist > 0)
			bestScore.position = new Vector3(0,bestScore.position.y,longestDist * 5 + 12);
	}

	void SpawnCar(){
		GameObject go = PlayerMaker.pMaker.GiveRealCar();
		go.transform.position = SpawnPos.position;
	}

	void TimeHandler(){
		// deltaTime is itself scaled, so the easing slows down as time slows.
		Time.timeScale = Mathf.MoveTowards(Time.timeScale,targetTimeScale,Time.deltaTime * timeScaleEasing);
	}

	public void SlowMo(float timeScale, float duration){
		targetTimeScale = timeScale;
		// Keeps physics steps per real second unchanged, so 0.25 gives 0.005.
		Time.fixedDeltaTime = 0.02f * timeScale;

		// Invoke counts scaled time, so 2 seconds at 0.5 becomes 1 scaled second, about 2 real
		// seconds once the scale has eased down.
		duration *= timeScale;
		Invoke("NormalTime",duration);
	}

	void NormalTime(){
		targetTimeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}

	public void GameIsOver(){	
		GameOver = true;

		// Whole seconds since the level loaded are added to the stored running total.
		int driveTime = (int) Time.timeSinceLevelLoad + PlayerPrefs.GetInt("TotalDriveTime",0);
		PlayerPrefs.SetInt("TotalDriveTime",driveTime);
	}
} // class
