/*
 * Drives a traffic car forward along its own axis at the shared traffic speed and spins its
 * wheels. It hides the car when it hits a wall or falls more than 10 units behind the player. A
 * missile hit turns it into a burning physics body that falls freely; enabling the object again
 * restores the frozen, drag-damped state it started with.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour {

    public Transform[] allWheels;
    bool HasSlowed;
    public float wheelSpeed = 1;
    float speed;
    Vector3 startPos;
    public TrafficManager trafficMan;
    Transform player;

    void OnEnable()
    {
        // IsAlive starts true, so this restore is skipped on the first enable, which runs before
        // Start has fetched rig and its drag values.
        if (!IsAlive)
        {
            IsAlive = true;
            rig.useGravity = false;
            rig.constraints = RigidbodyConstraints.FreezePositionY;
            rig.constraints |= RigidbodyConstraints.FreezeRotation;
            rig.drag = drag;
            rig.angularDrag = angDrag;
        }

        // Read again on every enable, so a reused car picks up the current traffic speed.
        speed = FxManager.fxMan.trafficSpeed;
    }

    void SetSpeed()
    {
        speed = FxManager.fxMan.trafficSpeed + Random.Range(-5, 5);
    }

    public bool IsAlive = true;
    Rigidbody rig;
    float drag, angDrag;
    public GameObject fire;

    void Start()
    {
        rig = GetComponent<Rigidbody>();
        drag = rig.drag;
        angDrag = rig.angularDrag;

        startPos = transform.position;

        player = GameObject.FindGameObjectWithTag("Player").transform;

        // Checked every second after a five-second delay.
        InvokeRepeating("CheckDist", 5, 1);
    }

    void CheckDist()
    {
        if (player.position.z - transform.position.z > 10)
        {
            Sleep();
        }
    }

    void Update()
    {        
        if (IsAlive)
        {
            WheelRot();
            MoveForward();
        }
    }

    void MoveForward()
    {
        // The 0.2 factor means a traffic speed of 50 moves the car 10 units per second.
        transform.Translate(Vector3.forward * speed * Time.deltaTime * 0.2f);
    }

    void WheelRot()
    {
        foreach (Transform t in allWheels)
        {
            t.Rotate(new Vector3(speed, 0, 0) * Time.deltaTime * wheelSpeed);
        }

    }

    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Wall")
        {
            Sleep();
        }
        else if (c.gameObject.tag == "Missile")
        {
            // The missile's position becomes the blast origin, and the missile itself is destroyed
            // rather than pooled.
            Explode(c.transform.position);
            Destroy(c.gameObject);
        }
    }

    public void Explode(Vector3 pos)
    {
        IsAlive = false;
        rig.constraints = RigidbodyConstraints.None;
        rig.drag = rig.angularDrag = 0;
        rig.useGravity = true;
        // Integer Random.Range gives a force from 7 to 14. The origin sits one unit below the hit
        // point and 0 or 1 unit back along z, with a radius of 4 and an upward modifier of 0.5.
        rig.AddExplosionForce(Random.Range(7, 15), pos - new Vector3(0, 1, Random.Range(0, 2)), 4f, 0.5f, ForceMode.Impulse);
        FxManager.fxMan.PlayExplosionSound();
        FxManager.fxMan.PlayHornSound();
        FxManager.fxMan.ExplosionParticle(transform.position);
        ProgressManager.progress.crashes++;
        SetToFire();
        GameManager.gameMan.folCam.Shake();
    }


    void SetToFire()
    {
        // The fire effect is fetched and parented only once, then replayed on later explosions.
        if (fire == null)
        {
            fire = FxManager.fxMan.GetFirePS();
            fire.transform.parent = transform;
            fire.transform.localPosition = Vector3.zero;
            fire.transform.rotation = Quaternion.Euler(-90, 0, 0);

        }
        fire.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// The fire is stopped before deactivation so a reused car does not carry flames from its last
    /// explosion.
    /// </summary>
    void Sleep()
    {
        if (fire != null)
        {
            fire.GetComponent<ParticleSystem>().Stop();
        }
        gameObject.SetActive(false);
    }
}
