/*
 * Runs one road segment. When the player comes within 30 units, it spawns two pooled cars and then
 * one more every 2 to 3 seconds at one of two spawn points chosen at random. It also owns loose
 * physics props: Start records their local positions and then detaches them from the segment.
 * OnDisable marks the segment as used, so every later OnEnable respawns traffic at once, places a
 * pooled obstacle and puts the props back where they were recorded.
 */
using UnityEngine;

public class TrafficManager : MonoBehaviour
{
    public Transform[] obstacleSpawn;
    public Transform physixParent;
    public GameObject[] phyzixObjects;
    Vector3[] phyzixPos;

    bool activated;
    Transform player;
    public GameObject spawnedObstacle;
    public bool HasTraffic = true, spawnObstacle = true;
    int carCountThisTime;

    void OnEnable()
    {

        // activated stays false until the first OnDisable, so the first enable does nothing and
        // obstacles appear only from the second enable on.
        if (activated)
        {
            SpawnObstacle();
            if (HasTraffic)
                ActivateSpawning();

            SetOrGetPhyzixPos(true);
            BreakupPhyzix();
        }
    }

    void OnDisable()
    {
        if (spawnedObstacle != null)
        {
            spawnedObstacle.SetActive(false);
        }

        // Stops the TimedSpawning chain, which otherwise keeps rescheduling itself.
        CancelInvoke();
        carCountThisTime = 0;
        activated = true;
    }

    void Start()
    {

        if (!MyPoolNew.poolNew.traffic)
        {
            // Disabling here runs OnDisable, which sets activated; the rest of Start still records
            // the props.
            GetComponent<TrafficManager>().enabled = false;
        }
        player = GameObject.FindGameObjectWithTag("Player").transform;

        phyzixPos = new Vector3[phyzixObjects.Length];
        SetOrGetPhyzixPos(false);
        BreakupPhyzix();
    }

    /// <summary>
    /// With Set false, records each prop's local position and adds it to the pool's physics list.
    /// With Set true, reparents the prop, puts it back, zeroes its velocity and activates it.
    /// phyzixPos must already be sized, which Start does first.
    /// </summary>
    void SetOrGetPhyzixPos(bool Set)
    {
        for (int i = 0; i < phyzixObjects.Length; i++)
        {
            if (Set)
            {
                phyzixObjects[i].transform.parent = physixParent;
                phyzixObjects[i].transform.localPosition = phyzixPos[i];
                Rigidbody rig = phyzixObjects[i].GetComponent<Rigidbody>();
                if (rig != null)
                {
                    rig.velocity = Vector3.zero;
                }

                phyzixObjects[i].SetActive(true);
            }
            else
            {
                phyzixPos[i] = phyzixObjects[i].transform.localPosition;
                MyPoolNew.poolNew.physicsObjects.Add(phyzixObjects[i]);
            }
        }
    }

    /// <summary>
    /// The props are unparented so they move freely instead of travelling with the segment.
    /// </summary>
    void BreakupPhyzix()
    {
        for (int i = 0; i < phyzixObjects.Length; i++)
        {
            phyzixObjects[i].transform.parent = null;
        }
    }

    void Update()
    {
        if (HasTraffic)
        {
            if (!activated)
            {
                // Only an upper bound is checked, so a segment already behind the player also
                // qualifies.
                if (transform.position.z - player.position.z < 30)
                {
                    ActivateSpawning();
                    activated = true;
                }
            }
        }
    }

    void ActivateSpawning()
    {

        SpawnRandomCar(spawnPos1);
        SpawnRandomCar(spawnPos2);
        Invoke("TimedSpawning", Random.Range(1f, 2f));
    }

    #region spawning cars

    public Transform spawnPos1, spawnPos2;

    void TimedSpawning()
    {
        // Rescheduled before spawning, so the chain continues even when the pool has no free car.
        Invoke("TimedSpawning", Random.Range(2f, 3f));
        // Integer Random.Range(0, 2) returns 0 or 1, an even pick between the two spots.
        int rand = Random.Range(0, 2);
        Transform spot = null;
        if (rand == 0)
        {
            spot = spawnPos1;
        }
        else
        {
            spot = spawnPos2;
        }


        SpawnRandomCar(spot);
    }


    /// <summary>
    /// Sets rotation, position and the back-reference on the car the pool returns; with no car, the
    /// spawn is skipped and logged.
    /// </summary>
    public void SpawnRandomCar(Transform spot)
    {
        GameObject car = MyPoolNew.poolNew.GetRandomCar();
        if (car != null)
        {
            car.transform.rotation = spot.rotation;
            // Counts cars spawned during this activation, capped at 22 and reset in OnDisable.
            if (carCountThisTime < 22)
            {
                carCountThisTime++;
            }
            car.transform.position = spot.position;
            car.GetComponent<TrafficCar>().trafficMan = this;
        }
        else
        {
            Debug.Log("No Car");
        }
    }

    #endregion

    #region Spawn Obstacle

    void SpawnObstacle()
    {
        if (spawnObstacle)
        {
            int rand = Random.Range(0, obstacleSpawn.Length);
            GameObject obs = MyPoolNew.poolNew.GetObstacle();
            if (obs != null)
            {
                // Obstacles whose name begins with 'A' are centred at x 0, keeping the spawn
                // point's height and depth.
                if (obs.name[0] == 'A')
                {
                    obs.transform.position = new Vector3(0, obstacleSpawn[rand].position.y, obstacleSpawn[rand].position.z);
                }
                else
                {
                    obs.transform.position = obstacleSpawn[rand].position;
                }

                obs.SetActive(true);
                spawnedObstacle = obs;
            }
        }
    }

    #endregion
}
