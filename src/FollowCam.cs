/*
 * Keeps a camera rig following the player car and manages several child camera objects, of which
 * one is active at a time. Start measures the rig's offset from the tagged player, then follows
 * that player's first child, restores the saved camera index and records each camera's rest local
 * position. Each LateUpdate runs follow, zoom, tilt, shake and then the helicopter camera, in that
 * order. Shake, Blur and Die are called from outside, and Die starts an automatic camera cycle.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class FollowCam : MonoBehaviour {

	Transform target;
	public float tarZoom = 5.5f;
	public float minZoom = 4f;

	public float smoothing = 5f;

	public CarController car;
	Vector3 offset;

	public Camera cam;
	public Camera carCam;
	public Camera deathCam;

	/// <summary>
	/// Filled in Start from cams[1] and cams[3], so cams needs at least four entries; only
	/// persCam[0] is adjusted in Zooming.
	/// </summary>
	Camera[] persCam = new Camera[2];
	float iniZoom;

	public float fov;
	public float tarFov;
	public float minFov;
	public float zoomSpeed;

	public float camZ;
	public float camRotation;

	Animator anim;
	float shakeDur;
	float shakeAmount;

	public Transform heliCam;
	public Renderer heliRend;
	public Material glassMat;
	public Material mainMat;

	// camera
	public GameObject[] cams;
	int camId = 0;

	public Vector3[] camPoses;

	/// <summary>
	/// Cycles the index, for example 3 to 0 with four cams, and saves it only while the car is
	/// alive, so the cycling started by Die never overwrites the saved choice.
	/// </summary>
	public void ChangeCam(){
		camId++;
		if(camId == cams.Length)
			camId = 0;

		if(car.IsAlive)
			PlayerPrefs.SetInt("CameraId",camId);

		ActivateCam();
	}
	
	/// <summary>
	/// Compares objects, so the selected camera stays on and every other entry is switched off.
	/// </summary>
	void ActivateCam(){
		cams[camId].SetActive(true);

		foreach(GameObject c in cams){
			if( c != cams [camId]){
				c.SetActive(false);
			}
		}
	}

	void Start () {
		target = GameObject.FindGameObjectWithTag("Player").transform;
		car = target.GetComponent<CarController>();
		// The offset is taken from the player root before target moves to child 0, so following
		// tracks that child minus the root offset.
		offset = target.position - transform.position;
		target = target.GetChild(0);

		cam = Camera.main;
		anim = GetComponent<Animator>();
		iniZoom = cam.orthographicSize;

		persCam[0] = cams[1].GetComponent<Camera>();
		persCam[1] = cams[3].GetComponent<Camera>();

		// A missing key gives camera 1.
		camId = PlayerPrefs.GetInt("CameraId",1);

		// Activation happens 0.05 seconds after Start rather than immediately.
		Invoke("ActivateCam",0.05f);
		camPoses = new Vector3[cams.Length];
		for(int i=0;i<camPoses.Length;i++){
			camPoses[i] = cams[i].transform.localPosition;
		}
	}

	void LateUpdate () {
		FollowTarget();
		Zooming();
		CamTilt();
		CamShaker();

		ControlHeliCam();

	}

	void CamShaker(){
		// Offsets the active camera from its recorded rest pose by a random point within a radius
		// of shakeAmount. When no shake is running, every frame snaps it back to that pose, which
		// overwrites any other local move of that camera.
		if(shakeDur > 0){
			cams[camId].transform.localPosition = camPoses[camId] + Random.insideUnitSphere * shakeAmount;

			shakeDur -= Time.deltaTime;
		}
		else{
			shakeDur = 0;
			cams[camId].transform.localPosition = camPoses[camId];
		}
	}

	public void Shake(){
		// Calling again restarts the 0.5 second timer rather than adding to it.
		shakeDur = 0.5f;
		shakeAmount = 0.15f;
	}

	void ControlHeliCam(){
		if(heliCam.gameObject.activeInHierarchy){
			// Eases toward a point offset (2,4,-3) from the helicopter, closing about 6 times
			// deltaTime of the gap per frame.
			Vector3 tarPos = FxManager.fxMan.helicopter.transform.position + new Vector3(2,4,-3);
			heliCam.position = Vector3.Lerp(heliCam.position,tarPos,Time.deltaTime * 6);
			heliCam.LookAt(target);
			HideHelicopter();
		}
	}

	void HideHelicopter(){
		RaycastHit hitInfo;
		Ray r = new Ray(heliCam.position,target.position - heliCam.position);

		// Casts up to 200 units toward the target. If the first hit is named HeliBody, the
		// helicopter gets glassMat, and any other hit restores mainMat. If nothing is hit, the
		// material is left as it is.
		if(Physics.Raycast(r,out hitInfo,200)){
			if(hitInfo.collider.name == "HeliBody"){
				heliRend.material = glassMat;
			}
			else{
				heliRend.material = mainMat;
			}
		}
	}

	void FollowTarget(){
		Vector3 tarPos = target.position - offset;

		Vector3 p = transform.position;
		// These checks use the rig's current x, so once the rig is beyond 15 or below -10 this
		// method stops moving it and also skips the death LookAt.
		if(p.x > 15)
			return;
		if(p.x < -10)
			return;

		// Camera 1 snaps to the target, while the others ease in at smoothing times deltaTime.
		if(camId == 1)	// persCam
			transform.position = tarPos;
		else
			transform.position = Vector3.Lerp (transform.position,tarPos,Time.deltaTime * smoothing);

		if(!car.IsAlive){
			cams[camId].transform.LookAt(car.transform);
		}
	}

	void Zooming(){
		float tarZoom_;
		if(car.run){
			tarZoom_ = tarZoom;
			fov = tarFov;
			zoomSpeed = 0.5f;
			camZ = 3;
		}
		else{
			tarZoom_ = minZoom;
			fov = minFov;
			zoomSpeed = 0.5f;
			camZ = -3;
		}

		// Camera 1 eases only persCam[0]'s field of view. Every other index eases Camera.main's
		// orthographic size and local z toward 3 while running or -3 otherwise.
		if(camId == 1)
			persCam[0].fieldOfView = Mathf.Lerp(persCam[0].fieldOfView,fov,Time.deltaTime * 2);
		else{
			cam.orthographicSize = Mathf.Lerp (cam.orthographicSize,tarZoom_,Time.deltaTime * zoomSpeed);
			cam.transform.localPosition = Vector3.Lerp (cam.transform.localPosition, new Vector3(0,0,camZ),Time.deltaTime * 0.2f);
		}
	}

	void CamTilt(){
		if(camId == 1){
			Vector3 desiredRot = cams[1].transform.localEulerAngles;
			// The desired roll is 10 degrees per unit of camRotation, so a value of -0.5 gives -5
			// degrees.
			desiredRot.z = 10 * camRotation;

			cams[1].transform.rotation = Quaternion.Lerp (cams[1].transform.rotation,Quaternion.Euler(desiredRot),Time.deltaTime * 3);
		}
	}

	public void Blur(bool Isblur){

		// The active camera must carry a BlurOptimized component.
		if(Isblur)
			cams[camId].GetComponent<BlurOptimized>().enabled = true;
		else
			cams[camId].GetComponent<BlurOptimized>().enabled = false;
	}

	public void Die(){
		// Changes camera after 6 seconds and then every 5 seconds. Range(0,11) yields 0 to 10, so
		// only 8, 9 and 10 pass, a 3 in 11 chance of showing the death camera for one second.
		InvokeRepeating("ChangeCam",6,5);

		if(Random.Range(0,11) > 7)
			ActivateDeathCam();
	}

	void ActivateDeathCam(){
		deathCam.gameObject.SetActive(true);
		Invoke("DeactivateDeathCam",1);
	}

	void DeactivateDeathCam(){
		deathCam.gameObject.SetActive(false);
	}
} // class
