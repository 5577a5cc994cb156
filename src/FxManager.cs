/*
 * Acts as a shared audio and effects hub, reached through a static instance set in Awake. Callers
 * pass a world position, and the matching particle system is moved there and played, or a clip is
 * played one-shot. Each Update raises and grows a released power-up, scrolls the rainbow texture
 * when enabled, advances the coin timer and fades the skid sound with the car's drift state. Start
 * reads ProgressManager settings to drop light shadows and disable music. ActivateHelicopter
 * places the helicopter and reaches through GameManager into FollowCam.
 */
using UnityEngine;


public class FxManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one every caller reaches.
	/// </summary>
	public static FxManager fxMan;
	public Color primarySkidColor;

	AudioSource aud;
	public AudioSource musicPlayer;
	public AudioSource coinPlayer;
	public AudioSource skidPlayer;
	public AudioClip coinSound;
	public AudioClip pow;
	public AudioClip boing;
	public AudioClip horn;
	public AudioClip popoUp;
	public AudioClip whip;
	public AudioClip click;
	public AudioClip newbestSound;
	public AudioClip bomb;
	public AudioClip shutter;
	public AudioClip bell;

	public AudioClip[] explosions;
	public AudioClip[] ouches;
	public AudioClip[] peopleVoices;

	public ParticleSystem coinPs;
	public ParticleSystem treePs;
	public ParticleSystem explodePs;
	public ParticleSystem FirePs;
	public ParticleSystem wallFire;
	public ParticleSystem dustPs;

	public Transform powerUp;
	public GameObject helicopter;

	public Light bulb;
	public Material mainTex;
	bool ActivateRainbow = false;

	Animator anim;
	public float trafficSpeed = 30;

	public GameObject GetFirePS(){
		// Each call creates a new copy that the caller owns.
		return Instantiate(FirePs.gameObject);
	}
	
	// player must hit at least one coin per 0.5 sec to keep it high
	float timeSinceLastCoin;
	CarController car;

	void Awake(){
		fxMan = this;
	}

	void Start () {
		aud = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();

		car = GameObject.FindGameObjectWithTag("Player").GetComponent<CarController>();

		// Start depends on ProgressManager.progress already being set.
		if(!ProgressManager.progress.IsShadowOn)
			bulb.shadows = LightShadows.None;

		if( ! ProgressManager.progress.IsMusicOn)
			musicPlayer.gameObject.SetActive(false);
	}

	/// <summary>
	/// Scroll timer and texture offset for RainbowEffect.
	/// </summary>
	float timer;
	float offset;


	void Update(){
		LiftPowerUp();

		if(ActivateRainbow)
			RainbowEffect();

		timeSinceLastCoin += Time.deltaTime;

		Skidder();
	}

	void Skidder(){
		if(car.IsDrifting){
			// Moves at 4 volume units per second, so fading from 0 to 0.6 takes 0.15 seconds.
			skidPlayer.volume = Mathf.MoveTowards(skidPlayer.volume,0.6f,Time.deltaTime * 4);
		}
		else{
			skidPlayer.volume = Mathf.MoveTowards(skidPlayer.volume,0,Time.deltaTime * 4);
		}
	}

	public void PauseMusic(bool pause){
		// If Start disabled the music object, both pause and resume do nothing.
		if(musicPlayer.gameObject.activeInHierarchy){
			if(pause){
				musicPlayer.Pause();
			}
			else{
				musicPlayer.Play();
			}
		}
	}

	void RainbowEffect(){
		timer += Time.deltaTime;
		// Every 0.2 seconds the offset drops by 0.01. Once it is below -0.3 it jumps to 0.2, so
		// one pass from 0.2 takes about fifty steps, roughly ten seconds. The offset is set on the
		// shared material, so every renderer using mainTex scrolls.
		if(timer > 0.2f){
			offset -= 0.01f;
			mainTex.SetTextureOffset("_MainTex",new Vector2(offset,0));
			if(offset < -0.3f)
				offset = 0.2f;
			timer = 0;
		}
	}

	public void ResetRainbow(){
		ActivateRainbow = false;
		// Only the material is zeroed and the offset field keeps its value, so the next scroll
		// resumes from that value.
		mainTex.SetTextureOffset("_MainTex",Vector2.zero);
	}

	public void CoinParticle(Vector3 pos){
		coinPs.transform.position = pos;
		coinPs.Play();

		coinPlayer.PlayOneShot(coinSound);
		// Pitch climbs by 0.1 for each coin. The check 0.55 seconds later drops it back to 0.9
		// only if no coin came in the last 0.5 seconds, so coins 0.3 seconds apart keep raising
		// it.
		coinPlayer.pitch += 0.1f;
		timeSinceLastCoin = 0;
		Invoke ("ResetCoinPlayer",0.55f);
	}

	void ResetCoinPlayer(){
		if(timeSinceLastCoin > 0.5f)
			coinPlayer.pitch = 0.9f;
	}

	public void TreeParticle(Vector3 pos){
		treePs.transform.position = pos + Vector3.up * 1.5f;
		treePs.Play();
		// Plays through aud, not coinPlayer, so the coin pitch is not affected.
		aud.PlayOneShot(coinSound);
	}

	public void ExplosionParticle(Vector3 pos){
		explodePs.transform.position = pos + Vector3.up * 1.5f;
		explodePs.Play();
	}

	public void PlayBombFx(Vector3 pos){
		ExplosionParticle(pos);
		aud.PlayOneShot(bomb);
	}

	public void PlayDustPs(Vector3 pos){
		dustPs.transform.position = pos;
		dustPs.Play();
	}

	public void PlayExplosionSound(){
		// The integer Range excludes its maximum, so any clip can be picked, but an empty array
		// would index out of range.
		aud.PlayOneShot(explosions[Random.Range(0,explosions.Length)]);
	}

	public void PlayHornSound(){
		aud.PlayOneShot(horn);
	}

	public void PlayPowSound(){
		aud.PlayOneShot(pow);
	}

	public void PlayJumpSound(){
		aud.PlayOneShot(boing);
	}

	public void PlayPopoSound(){
		aud.PlayOneShot(popoUp);
	}

	public void PlayClick(){
		// Routed through PlayerMaker instead of this object's own source.
		PlayerMaker.pMaker.PlayGlobalSound(click);
	}

	public void PlayWhip(){
		aud.PlayOneShot(whip);
	}

	public void PlayNewBestSound(){
		aud.PlayOneShot(newbestSound);
	}

	public void BellRing(){
		aud.PlayOneShot(bell);
	}

	public void GlobalAudioPlayer(AudioClip clip){
		aud.PlayOneShot(clip);
	}

	

	public void PlayOuchSound(){
		aud.PlayOneShot(ouches[Random.Range(0,ouches.Length)]);
	}

	void LiftPowerUp(){
		if(powerUp != null){
			// Each frame moves the power-up up by 20 times deltaTime, about 20 units per second,
			// and eases its scale toward 4. powerUp stays assigned, so once it is at 20 or higher
			// it is deactivated again every frame.
			if(powerUp.position.y < 20){
				Vector3 initialPos = powerUp.position;
				Vector3 finalPos = initialPos + Vector3.up * 20;
				powerUp.position = Vector3.Lerp(initialPos,finalPos,Time.deltaTime);

				powerUp.localScale = Vector3.Lerp (powerUp.localScale,Vector3.one * 4,Time.deltaTime);
			}
			else{
				powerUp.gameObject.SetActive(false);
			}
		}
	}


	public void ActivateHelicopter(Vector3 pos){
		// A random point 50 units away, flattened to height 6, so its horizontal distance from pos
		// ranges from 0 to 50.
		Vector3 tarPos = pos + Random.onUnitSphere * 50;
		tarPos.y = 6;

		helicopter.transform.position = tarPos;
		// The heli camera starts at the player, and FollowCam's ControlHeliCam then eases it
		// toward the helicopter.
		GameManager.gameMan.folCam.heliCam.position = GameManager.gameMan.player.position;

		if(GameManager.gameMan.folCam.car.personalCam != null){
			GameManager.gameMan.folCam.car.personalCam.gameObject.SetActive(false);
		}

		helicopter.SetActive(true);
	}

	public void StopShooting(){
		// Stops the helicopter's repeating FireBomb along with any other pending invokes on that
		// component.
		helicopter.GetComponent<Helicopter>().CancelInvoke();
	}

} // class
