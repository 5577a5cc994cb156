/*
 * Moves a player vehicle forward along its local z each frame and steers it sideways, reading keys
 * when IsEditor is set and on-screen touch buttons otherwise. Update runs tilt and hover while
 * alive, then engine pitch, distance tracking and Drive, which chains TakeInput, Motor and
 * steering before translating; fwd, turn and the rX, rY, rZ tilt values are shared across these
 * steps. Wall collisions set CollidingWithWall, which lowers the speed target and flattens the
 * body. Die ends the run on its first call while alive, while power-ups are timed with Invoke and
 * reverse their own changes. Start must run first, since it caches components and singleton
 * references.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	/// <summary>
	/// Cleared during Jump so Motor stops raising fwd while run stays true.
	/// </summary>
	bool canXlr8=true;
	 bool CollidingWithWall;

	public bool IsDrifting;

	public bool IsAlive=true;
	public bool run;
	public bool DontDie;
	public bool IsJumping;

	public bool IsBike;

	bool right;
	bool left;

	public bool CanRun=true;

	public float maxXR;
	public float maxZR;

	public float roadRange;

	public Transform body;
	public Transform mesh;
	public Transform wheels;
	public Transform vlogArm;

	public Transform[] allWheels;
	public Transform[] vlogAngles;

	public Transform fan;

	Rigidbody[] wheelRigs;

	public ParticleSystem[] skids;
	public ParticleSystem[] sands;
	public Color mudColor;
	public ParticleSystem nitrosPs;
	public ParticleSystem smokePs;

	public GameObject[] lights;

	public Rigidbody rig;
	AudioSource aud;
	public AudioClip[] revs;

	public float speed=10;
	public float steerSpeed=1;
	public float acceleration=0.5f;
	public float deceleration=5;
	float fwd, turn;

	public float turnSpeed=5;
	public float TurnAcc=3;
	public float maxTurnAngle=15;
	public float ZRSpeed=20;
	float rX, rY, rZ;

	public bool IsEditor=true;

	float meshStartPosY;
	public float hoverSpeed=0.3f;
	public float hoverDist=0.1f;

	float dir;

	/// <summary>
	/// Distance threshold for the next hero spawn, raised by 100 each time one spawns.
	/// </summary>
	int heroDist = 100;

	public float min_engine_pitch = 0.5f;
	public float max_engine_pitch = 2;
	public int selectedPow;
	public bool hasPower;


	TouchControls leftBut,rightBut,runBut;

	Animator bodyAnim, myAnim;

	ParticleSystem wallFire;

	FollowCam cam;

	public Camera personalCam;

	public float skidZPos=-0.67f;
	public GameObject bomb;
	// Use this for initialization
	void Start () {
		rig=GetComponent<Rigidbody>();
		aud=GetComponent<AudioSource>();
		bodyAnim=transform.GetChild(0).GetComponent<Animator>();
		myAnim=GetComponent<Animator>();
		if(allWheels.Length>0){
			wheelRigs=new Rigidbody[allWheels.Length];
			for(int i=0;i<allWheels.Length;i++){
				wheelRigs[i]=allWheels[i].GetComponent<Rigidbody>();
			}
		}

		meshStartPosY=mesh.localPosition.y;

		leftBut=UIManager.uiMan.left;
		rightBut=UIManager.uiMan.right;
		runBut=UIManager.uiMan.run;


		// Needs at least two skid systems; DisableSkids, ActivateSand and DeactivateSand also
		// index 0 and 1 directly.
		skids[0].startColor=skids[1].startColor=FxManager.fxMan.primarySkidColor;

		wallFire=FxManager.fxMan.wallFire;
		// Parenting to the mesh's parent keeps the wall fire moving with the car.
		wallFire.transform.parent=mesh.parent;

		cam = Camera.main.transform.parent.GetComponent<FollowCam>();

		GameManager.gameMan.player=transform;
		ChangeVlogAngle();

		// A bomb reference turns on auto-fire every 2 seconds and also stops EngineSound from
		// changing the pitch.
		if(bomb!=null)
			InvokeRepeating("ShootBomb",2, 2);

		InvokeRepeating("ChangeMaxPitch",5, 5);
		aud.Play();

	}

	private Quaternion vlogAngle;
	void VlogArmHandler(){
		if(vlogArm==null)
			return;
		
		if(run)
			vlogArm.localRotation=Quaternion.Lerp(vlogArm.localRotation,vlogAngle,Time.deltaTime);
		else
			vlogArm.localRotation=Quaternion.Lerp(vlogArm.localRotation,vlogAngle,Time.deltaTime*3);
	}

	void ChangeVlogAngle(){
		
		if(vlogArm==null)
			return;
		
		// Picks a random target and reschedules itself, every 0.1 s while running or every 1 to 2
		// s otherwise; the chain stops only when vlogArm is null.
		vlogAngle=vlogAngles[Random.Range(0,vlogAngles.Length)].localRotation;
		
		if(run)
			Invoke("ChangeVlogAngle",0.1f);
		else
			Invoke("ChangeVlogAngle",Random.Range(1f,2f));
	}


	void ShootBomb() {
		if (!IsJumping) {
			GameObject m = Instantiate<GameObject>(MyPoolNew.poolNew.missile);
			m.transform.rotation = Quaternion.Euler(90, body.eulerAngles.y, 0);
			m.transform.position = transform.position + new Vector3(0, 0.9f, 0.7f);
			m.GetComponent<Rigidbody>().AddForce(body.forward * 40, ForceMode.Impulse);
			FxManager.fxMan.GlobalAudioPlayer(FxManager.fxMan.bomb);
		}
	}

	void OnCollisionEnter(Collision c) {
		if (c.gameObject.tag.Equals("Wall")) {

			Vector3 firePos=transform.position;
			// The fire goes to x = 3.1 or -3.1 on whichever side the wall is, keeping the car's y
			// and z.
			if(c.transform.position.x>transform.position.x)
				firePos.x=3.1f;
			else firePos.x=-3.1f;
			wallFire.transform.position=firePos;
			wallFire.enableEmission=true;
			CollidingWithWall=true;
		}
	}

	void OnCollisionStay(Collision c){
		if (c.gameObject.tag.Equals("Wall")) {
			CollidingWithWall=true;
		}
	}

	void OnCollisionExit(Collision c){
		if (c.gameObject.tag.Equals("Wall")) {
			wallFire.enableEmission=false;
			CollidingWithWall=false;
		}
	}


	// Update is called once per frame
	void Update () {
		// A dead car still fades its engine pitch and updates distance; Drive checks IsAlive
		// itself.
		if(IsAlive){
			CarRotation ();
			BodyDance ();
		}

		EngineSound ();
		CalculateDistance ();

		Drive ();

		// turn eases toward plus or minus turnSpeed, so this ratio stays roughly within -1 to 1.
		cam.camRotation = turn / turnSpeed;

		VlogArmHandler();
	}

	float dist;

	void CalculateDistance(){
		// z = 7.5 counts as zero and each 5 units adds one; z = 512.5 gives 101, which is over
		// 100, so a hero spawns 10 units behind and heroDist becomes 200.
		dist=(transform.position.z-7.5f)/5;
		UIManager.uiMan.UpdateDist(dist.ToString("F0"));
		if(dist>heroDist){
			heroDist+=100;
			GameManager.gameMan.SpawnHero(transform.position+new Vector3(0,2.5f,-10));
		}

		UIManager.uiMan.UpdateSpeedText(fwd);
	}

	void FixedUpdate(){
		
	}

	float lateTurn;

	void Drive(){
	
		if(CanRun && IsAlive){
			TakeInput ();

			Motor ();

			// Below fwd 1 turn is zeroed at once, but lateTurn still eases toward it.
			if (fwd > 1) {

				if (IsEditor)
					SteerPC ();
				else
					Steer ();
				
			} else 
				turn = 0;
			
			lateTurn=Mathf.Lerp(lateTurn,turn,Time.deltaTime*5);
			Vector3 move = new Vector3 (lateTurn, 0f, fwd);
			// Local-space move scaled by 0.2, so fwd 10 gives 2 units per second forward.
			transform.Translate (move * Time.deltaTime*0.2f);
		}
	}

	void TakeInput(){
		if(IsEditor){
			if(Input.GetKey(KeyCode.W)){
				// The rev sound plays only on the frame run changes from false to true.
				if(!run)
					PlayRevSound();
				run=true;
			}
			else{
				run=false;
			}

		}else{
			if(runBut.pressed){
				if(!run)
					PlayRevSound();
				run=true;
			}
			else{
				run=false;
			}

		}

	}

    void PlayRevSound()
    {
		if(revs.Length>0 && fwd<10)
      	 FxManager.fxMan.GlobalAudioPlayer(revs[Random.Range(0,revs.Length)]);
    }

	void Motor(){
		if(run){
			if (canXlr8) {
				if (!CollidingWithWall)
					fwd = Mathf.MoveTowards (fwd, speed, Time.deltaTime * acceleration * (speed - fwd) / speed);
				else
					fwd = Mathf.MoveTowards (fwd, speed / 2, Time.deltaTime * acceleration * (speed - fwd) / speed);
			}
			// This exact value tells the coasting branch that run has just ended.
			rX = -maxXR;
			
			foreach(GameObject ll in lights)
			{
				if(ll.activeInHierarchy)
					ll.SetActive(false);
			}


		}else{
			fwd = Mathf.MoveTowards (fwd, 0, Time.deltaTime * deceleration);
			
			if(!skids[0].enableEmission)
				EnableSkids();
			
			// On release the pitch flips forward in proportion to speed (fwd equal to speed gives
			// 2*maxXR), and RX0 zeroes it after 0.5 s.
			if(rX==-maxXR){
				rX=maxXR*2*fwd/speed;
				Invoke("RX0",0.5f);
			}

			// Lights turn on only while coasting above 5 and turn off otherwise.
			if(fwd>5){
				foreach(GameObject ll in lights)
				{
					if(!ll.activeInHierarchy)
						ll.SetActive(true);
				}
			}else{
				foreach(GameObject ll in lights)
				{
					if(ll.activeInHierarchy)
						ll.SetActive(false);
				}
			}


			if(fwd >2)
				IsDrifting=true;
			else
				IsDrifting=false;

		}

		KeepCarInTheRoad ();

	}

	void KeepCarInTheRoad(){
		float x = transform.position.x;
		// Clamps x to between -roadRange and roadRange; with roadRange 3, x 3.4 becomes 3.
		if (x > 0) {
			if (x > roadRange) {
				Vector3 n = transform.position;
				n.x = roadRange;
				transform.position = n;
			}
		} else {
			if (x < 0) {
				if (x < -roadRange) {
					Vector3 n = transform.position;
					n.x = -roadRange;
					transform.position = n;
				}
			}
		}
	}

	void EngineSound(){
		if (bomb == null) {
			if (IsAlive) {
				// With pitch limits 0.5 and 2, speed 10 and fwd 5, the target is 1.5, eased toward
				// at rate 2 per second.
				float targetPitch = (min_engine_pitch + max_engine_pitch * fwd / speed);
				aud.pitch = Mathf.Lerp (aud.pitch, targetPitch, Time.deltaTime * 2);
			} else {
				aud.pitch = Mathf.Lerp (aud.pitch, 0, Time.deltaTime * 2);
			}
		}
	}

    void ChangeMaxPitch()
    {
		// Redraws between 1.8 and 2.2 only while the value is below 3, so anything that sets it to
		// 3 or more ends the jitter.
		if(max_engine_pitch<3)
			max_engine_pitch=2+Random.Range(-0.2f,0.2f);
    }


	void RX0(){
		rX = 0;
	}

	void Steer(){
		// Left wins when both buttons are held. On release, roll snaps to zero and turn eases back
		// at rate 10.
		if (leftBut.pressed) {
			dir = -1;
			turn = Mathf.Lerp (turn, -turnSpeed, Time.deltaTime * steerSpeed);
			rZ = Mathf.Lerp(rZ,-maxZR,Time.deltaTime*ZRSpeed);
			rY=Mathf.Lerp(rY,-maxTurnAngle,Time.deltaTime*TurnAcc);
			
		} else if (rightBut.pressed) {
			dir = 1;
			turn = Mathf.Lerp (turn, turnSpeed, Time.deltaTime * steerSpeed);
			rZ = Mathf.Lerp(rZ,maxZR,Time.deltaTime*ZRSpeed);
			rY=Mathf.Lerp(rY,maxTurnAngle,Time.deltaTime*TurnAcc);
			
		} else {
			dir=0;
			turn=Mathf.Lerp(turn,0,Time.deltaTime*10);
			rZ=0;
			rY=Mathf.Lerp(rY,0,Time.deltaTime*TurnAcc);
		}

		// While coasting, turn also loses 6 percent per frame, so the decay depends on frame rate.
		if(!run)
			turn*=0.94f;
	}

	void SteerPC(){
		if (Input.GetKey (KeyCode.A)) {
			dir = -1;
			turn = Mathf.Lerp (turn, -turnSpeed, Time.deltaTime * steerSpeed);
			rZ = Mathf.Lerp(rZ,-maxZR,Time.deltaTime*ZRSpeed);
			rY=Mathf.Lerp(rY,-maxTurnAngle,Time.deltaTime*TurnAcc);
			
		} else if (Input.GetKey (KeyCode.D)) {
			dir = 1;
			turn = Mathf.Lerp (turn, turnSpeed, Time.deltaTime * steerSpeed);
			rZ = Mathf.Lerp(rZ,maxZR,Time.deltaTime*ZRSpeed);
			rY=Mathf.Lerp(rY,maxTurnAngle,Time.deltaTime*TurnAcc);
			
		} else {
			dir=0;
			turn=Mathf.Lerp(turn,0,Time.deltaTime*10);
			rZ=0;
			rY=Mathf.Lerp(rY,0,Time.deltaTime*TurnAcc);
		}
		
		if(!run)
			turn*=0.94f;
	}

	void CarRotation(){
		if(IsBike){
			// Bikes pitch to 320 degrees above half speed, overriding the rX that Motor set.
			if(fwd>speed/2)
				rX=320;
			else
				rX=0;
		}

		Quaternion targetRot = Quaternion.Euler(rX, rY, rZ);
		if(IsJumping)
			targetRot = Quaternion.Euler(rX, rY, 0);
		body.rotation = Quaternion.Lerp(body.rotation, targetRot, Time.deltaTime*5);

		// Wall contact snaps the body back to its parent's rotation, discarding this frame's lerp.
		if(CollidingWithWall)
			body.localRotation=Quaternion.identity;
		
		// DeltaAngle maps the yaw into the -180 to 180 range, so 340 becomes -20 and then 20;
		// skids run only above 30 while running.
		float yawAngle = Mathf.DeltaAngle (0, body.eulerAngles.y);
		if (yawAngle < 0)
			yawAngle *= -1;

		if (run) {
			if (yawAngle > 30) {
				EnableSkids();
			} else {
				DisableSkids();
			}
		} else {
			IsDrifting=false;
		}

		WheelRot ();
	}

	void EnableSkids(){
		if (!IsJumping) {
			foreach(ParticleSystem ps in skids){
				Vector3 p = ps.transform.position;
				// Pins skids to world height 0.17 and, with several, to local z skidZPos.
				p.y = 0.17f;
				ps.transform.position = p;
				if (skids.Length > 1) {
					Vector3 lp = ps.transform.localPosition;
					lp.z = skidZPos;
					ps.transform.localPosition = lp;
				}
				ps.enableEmission = true;
			}
			if (run) {
				if (!IsDrifting) {
					IsDrifting = true;
					// The skid sound pitch is randomized once, when the drift starts.
					FxManager.fxMan.skidPlayer.pitch = Random.Range (0.8f, 1.2f);
				}
			}
		}
	}
	void DisableSkids(){
			skids[0].enableEmission = false;

		skids[1].enableEmission = false;
		IsDrifting=false;
	}


	float wheelAngle;
	float wAng;
	void WheelRot(){
		if (!IsBike && wheels!=null) {
			// Counter-rotating by -rX keeps the wheels level while the body pitches.
			wheels.localRotation=Quaternion.Lerp(wheels.localRotation,Quaternion.Euler(-rX,0,0),Time.deltaTime*3);
		}

		// Adds 30 degrees per second per unit of fwd without bound; wAng eases after it, so the
		// visible spin lags.
		wheelAngle += (Time.deltaTime * fwd * 30);
		wAng=Mathf.Lerp(wAng,wheelAngle,Time.deltaTime*3);
		foreach(Transform t in allWheels)
		{
			t.localRotation=Quaternion.Euler(wAng,0,0);
		}
		if(fan!=null){
			if(allWheels.Length==0)
			{
				// With no wheels the fan spins at a steady 300 degrees per second; otherwise it
				// turns at twice the wheel angle.
				fan.Rotate(transform.up*(300*Time.deltaTime ));
			}else{
				fan.localRotation=Quaternion.Euler(0,0,wAng*2);
			}
		}
	}


	float f;

	void BodyDance(){
		// Sinusoidal hover of amplitude hoverDist around the start height; it also zeroes the
		// mesh's local x and z.
		float y = Mathf.Sin (f) * hoverDist;
		f += (hoverSpeed * Time.deltaTime);

		mesh.localPosition=new Vector3(0,meshStartPosY + y,0);

	}

	public void Die(Vector3 pos, bool explode, bool tireFree){
		// Jumping or DontDie makes the car immune. Later hits on an already dead car only add
		// force, fire and shake.
		if(!IsJumping && !DontDie){

			if (IsAlive) {
				IsAlive = false;
			
				// Unlocking the rigidbody hands the wreck over to physics.
				rig.constraints=RigidbodyConstraints.None;
				rig.useGravity=true;
				rig.drag=0;
				DisableSkids();
				if(explode)
				{
					rig.AddExplosionForce(5,pos,3,5,ForceMode.Impulse);
					FxManager.fxMan.PlayExplosionSound();
					FxManager.fxMan.ExplosionParticle(transform.position);
					SetToFire();
				}else{
					// A non-explosive death keeps a fifth of fwd as world-forward velocity, pushed
					// from a point offset by -1 on each axis.
					rig.velocity=Vector3.forward*fwd/5;
					rig.AddExplosionForce(5,pos-Vector3.one,3,8,ForceMode.Impulse);
				}


				if(tireFree)
					SetWheelsFree();
			
				foreach(GameObject ll in lights)
				{
					if(ll.activeInHierarchy)
						ll.SetActive(false);
				}

				if(bomb!=null)
					aud.Stop();

				CancelInvoke("ShootBomb");
				FxManager.fxMan.StopShooting();

				GameManager.gameMan.SlowMo(0.1f,3);
				
				GameManager.gameMan.GameIsOver();

				cam.Die();
				UIManager.uiMan.GameOver(dist.ToString("F0"));

				// Distance is stored truncated to an int.
				ProgressManager.progress.distance=(int) dist;
				UIManager.uiMan.roundCoins=ProgressManager.progress.collectedCoins;
				ProgressManager.progress.UpdateProgressPrefs();
				ProgressManager.progress.SaveCoins();
			} else {
				
				rig.AddExplosionForce(5,pos,3,5,ForceMode.Impulse);
				FxManager.fxMan.PlayExplosionSound();
				FxManager.fxMan.ExplosionParticle(transform.position);
				SetToFire();
			}
			cam.Shake();
		}
	}

	void SetWheelsFree(){

		// wheelRigs matches allWheels in length, because Start builds it whenever there are
		// wheels.
		for (int i = 0; i < allWheels.Length; i++) {
			wheelRigs[i].transform.parent=null;
			wheelRigs [i].constraints = RigidbodyConstraints.None;
			wheelRigs [i].isKinematic=false;
			wheelRigs[i].AddExplosionForce(10,transform.position-Vector3.forward,3,0.5f,ForceMode.Impulse);
			wheelRigs[i].GetComponent<BoxCollider>().enabled=true;
		}

	}

	void SetToFire(){
		GameObject fire = FxManager.fxMan.GetFirePS ();
		// The fire is attached at the body's origin so it follows the wreck.
		fire.transform.parent=body;
		fire.transform.localPosition=Vector3.zero;
		fire.transform.rotation=Quaternion.Euler(-90,0,0);
		fire.GetComponent<ParticleSystem> ().Play ();
	}


	public void ActivateSand(Color sand,Color skid){

		foreach(ParticleSystem s in sands)
		{
			// The skid colors are set inside the loop, so with no sand systems they stay
			// unchanged.
			s.startColor=sand;
			s.emissionRate=10;
			skids [0].startColor = skids [1].startColor = skid; 
		}
	}

	public void DeactivateSand(){
		
		foreach(ParticleSystem s in sands)
		{
			s.emissionRate=0;
			skids [0].startColor = skids [1].startColor = FxManager.fxMan.primarySkidColor; 
		}
	}

	public void UsePowerUp(){
		// Values other than 1 to 5 do nothing but still use up hasPower.
		switch(selectedPow){
		case 1:
			Jump();
			break;
		case 2:
			Boost();
			break;
		case 3:
			ShootMissiles();
			break;
		case 4:
			Fly();
			break;
		case 5:
			ActivateCoinMagnet();
			break;
		}
		hasPower=false;
	}

	public void Jump(){
		if(!DontDie && IsAlive && !IsJumping){
			IsJumping=true;
			// With acceleration blocked, fwd holds steady for the 1.17 s jump, and the car sits on
			// the OnlySideWall layer until EndJump.
			canXlr8=false;
			bodyAnim.SetTrigger("Jump");
			FxManager.fxMan.PlayJumpSound();
			DisableSkids();
			Invoke("EndJump",1.17f);
			gameObject.layer=LayerMask.NameToLayer("OnlySideWall");
		}
	}

	void EndJump(){
		IsJumping=false;
		canXlr8=true;
		EnableSkids();
		gameObject.layer=LayerMask.NameToLayer("Player");
	}

	void Fly(){
		if(!DontDie){
			if(IsAlive && !IsJumping){
				IsJumping=true;
				bodyAnim.enabled=true;
				bodyAnim.SetTrigger("Fly");
				DisableSkids();
				Invoke("EndFly",7.5f);
			}
			// The layer changes even when flight does not start, and Fly leaves canXlr8 set, so
			// speed keeps changing in flight.
			gameObject.layer=LayerMask.NameToLayer("OnlySideWall");
		}
	}
	
	void EndFly(){
		IsJumping=false;
		EnableSkids();
		gameObject.layer=LayerMask.NameToLayer("Player");
	}


	public void Boost(){
		// EndBoost divides these back after 8 s; overlapping boosts stack and each is undone
		// separately.
		acceleration*=10;
		deceleration*=3;
		maxXR*=1.5f;
		nitrosPs.Play();
		if(smokePs!=null)
			smokePs.enableEmission=false;
		Invoke("EndBoost",8);
	}

	void EndBoost(){
		nitrosPs.Stop();
		if(smokePs!=null)
			smokePs.enableEmission=true;
		acceleration/=10;
		deceleration/=3;
		maxXR/=1.5f;
	}

	public void GoCrazy(){
		// No timer here; UnCrazy must follow, and it reverts 0.5 s after triggering the
		// scale-down.
		DontDie=true;
		acceleration*=10;
		deceleration*=3;
		maxXR*=1.5f;
		nitrosPs.Play();
		myAnim.SetTrigger("ScaleUp");
		if(smokePs!=null)
			smokePs.enableEmission=false;

	}

	public void UnCrazy(){
		myAnim.SetTrigger("ScaleDown");
		Invoke("UnCrazyNow",0.5f);
	}

	void UnCrazyNow(){
		DontDie=false;
		nitrosPs.Stop();
		acceleration/=10;
		deceleration/=3;
		maxXR/=1.5f;
		if(smokePs!=null)
			smokePs.enableEmission=true;
	}

	void ShootMissiles(){
		// Fires forward, right and left with impulse 50 from height 1, and destroys each missile
		// after 10 s.
		float f=50;
		Vector3 p=transform.position;
		p.y=1f;
		GameObject a = Instantiate(MyPoolNew.poolNew.missile);
		a.transform.rotation=Quaternion.Euler(90,0,0);
		a.transform.position=p;
		a.GetComponent<Rigidbody>().AddForce(transform.forward*f,ForceMode.Impulse);
		GameObject b = Instantiate(MyPoolNew.poolNew.missile);
		b.transform.rotation=Quaternion.Euler(90,90,0);
		b.transform.position=p;
		b.GetComponent<Rigidbody>().AddForce(transform.right*f,ForceMode.Impulse);
		GameObject c = Instantiate(MyPoolNew.poolNew.missile);
		c.transform.rotation=Quaternion.Euler(90,-90,0);
		c.transform.position=p;
		c.GetComponent<Rigidbody>().AddForce(-transform.right*f,ForceMode.Impulse);
		Destroy(a,10);
		Destroy(b,10);
		Destroy(c,10);
	}

	void ActivateCoinMagnet(){
		GameManager.gameMan.coinMagnet=true;
		// The magnet flag lasts 8 s.
		Invoke("DeactivateCoinMagnet",8);
	}

	void DeactivateCoinMagnet(){
		GameManager.gameMan.coinMagnet=false;
	}

}
