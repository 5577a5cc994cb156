/*
 * Keeps ready-made pools of land tiles, chickens and broken-car obstacles, all created inactive in
 * Awake, and hands out inactive members on request. When a pool runs out and canGrow is set, it
 * adds one new instance. The static poolOld points at the latest instance to run Awake, so callers
 * can reach it only after that. The getters do not activate what they return, so the caller must
 * activate the object or the same one is handed out again; putting an object back in the pool just
 * means deactivating it. Once a second, registered physics objects that have fallen behind the
 * player are deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MyPoolOld : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; it stays null until some instance has awoken.
    /// </summary>
    public static MyPoolOld poolOld;
    /// <summary>
    /// When false, an exhausted pool makes the getters return null instead of creating a new
    /// instance.
    /// </summary>
    public bool canGrow;

    public GameObject Land_100;
    public GameObject Land_50;
    public GameObject LAND_50_Double;
    public GameObject LAND_50_TRAIN;
    public GameObject LAND_50_BrokenTrain;
    public GameObject LAND_50_Broken;
    public float land_100_Diff;
    public float land_50_Diff;
    public float land_50_Double_Diff;
    public float land_50_Train_Diff;

    List<GameObject> pooled_Land_100;
    List<GameObject> pooled_Land_50;
    List<GameObject> pooled_Land_50_Double;
    List<GameObject> pooled_Land_50_Train;
    List<GameObject> pooled_LAND_50_BrokenTrain;
    List<GameObject> pooled_LAND_50_Broken;

    public GameObject brokenCar, chicken;
   
    List<GameObject> pooledChicken;  
    List<GameObject> pooledBrokenCar;
    /// <summary>
    /// Filled from outside this class; every entry is checked once a second by DisablePhyzixObjects
    /// and is dereferenced there without a null check.
    /// </summary>
    public List<GameObject> physicsObjects = new List<GameObject>();

    /// <summary>
    /// Unlike the other pools, this list is assigned from outside and is never filled or grown
    /// here.
    /// </summary>
    public List<GameObject> cars;

    Transform player;

    public bool traffic = true;

    /// <summary>
    /// Number of instances created per pool in Awake; landPoolAmount applies to each of the six
    /// land lists, so the default 4 makes 24 tiles.
    /// </summary>
    public int landPoolAmount = 4, animalPoolAmount = 4, obsPoolAmount = 4;


    void Awake()
    {
        poolOld = this;

        // An object tagged "Player" must exist at Awake; otherwise this throws before any pool is
        // built.
        player = GameObject.FindGameObjectWithTag("Player").transform;

        #region Land Pooling

        // Each instance is deactivated at once so the getters, which look for inactive objects,
        // treat it as free.
        pooled_Land_100 = new List<GameObject>();
        for (int i = 0; i < landPoolAmount; i++)
        {
            GameObject obj = Instantiate(Land_100);
            obj.SetActive(false);
            pooled_Land_100.Add(obj);
        }

        pooled_Land_50 = new List<GameObject>();
        for (int i = 0; i < landPoolAmount; i++)
        {
            GameObject obj = Instantiate(Land_50);
            obj.SetActive(false);
            pooled_Land_50.Add(obj);
        }

        pooled_Land_50_Double = new List<GameObject>();
        for (int i = 0; i < landPoolAmount; i++)
        {
            GameObject obj = Instantiate(LAND_50_Double);
            obj.SetActive(false);
            pooled_Land_50_Double.Add(obj);
        }

        pooled_Land_50_Train = new List<GameObject>();
        for (int i = 0; i < landPoolAmount; i++)
        {
            GameObject obj = Instantiate(LAND_50_TRAIN);
            obj.SetActive(false);
            pooled_Land_50_Train.Add(obj);
        }

        pooled_LAND_50_BrokenTrain = new List<GameObject>();
        for (int i = 0; i < landPoolAmount; i++)
        {
            GameObject obj = Instantiate(LAND_50_BrokenTrain);
            obj.SetActive(false);
            pooled_LAND_50_BrokenTrain.Add(obj);
        }

        pooled_LAND_50_Broken = new List<GameObject>();
        for (int i = 0; i < landPoolAmount; i++)
        {
            GameObject obj = Instantiate(LAND_50_Broken);
            obj.SetActive(false);
            pooled_LAND_50_Broken.Add(obj);
        }
        #endregion

        #region Animal Pooling


        pooledChicken = new List<GameObject>();      
        for (int i = 0; i < animalPoolAmount; i++)
        {
            GameObject obj = Instantiate(chicken);
            obj.SetActive(false);
            pooledChicken.Add(obj);
        }


        #endregion

        #region obstacle pooling

        pooledBrokenCar = new List<GameObject>();
        for (int i = 0; i < obsPoolAmount; i++)
        {
            GameObject obj = Instantiate(brokenCar);
            obj.SetActive(false);
            pooledBrokenCar.Add(obj);
        }

        
        // The first run comes one second after Awake, then it repeats every second.
        InvokeRepeating("DisablePhyzixObjects", 1, 1);
        #endregion

    }


    /// <summary>
    /// Deactivates each active entry lying more than 10 units behind the player along z; with the
    /// player at z 50, an object at z 39 gives 11 and is hidden, while one at z 40 gives exactly 10
    /// and stays.
    /// </summary>
    void DisablePhyzixObjects()
    {
        foreach (GameObject gob in physicsObjects)
        {
            if (gob.activeInHierarchy)
            {
                if (player.position.z - gob.transform.position.z > 10)
                {
                    gob.SetActive(false);
                }
            }
        }
    }

         

    /// <summary>
    /// Returns the first inactive tile in list order without activating it; with none free, it
    /// returns a new instance if canGrow is set, else null.
    /// </summary>
    public GameObject Get_Land_100()
    {
        for (int i = 0; i < pooled_Land_100.Count; i++)
        {
            if (!pooled_Land_100[i].activeInHierarchy)
            {                
                return pooled_Land_100[i];
            }
        }

        // The new instance is not deactivated before it is added, and nothing is ever removed, so
        // the pool only gets larger.
        if (canGrow)
        {
            GameObject obj = Instantiate(Land_100);
            pooled_Land_100.Add(obj);
            return obj;
        }

        return null;

    }
    public GameObject Get_Land_50()
    {
        for (int i = 0; i < pooled_Land_50.Count; i++)
        {
            if (!pooled_Land_50[i].activeInHierarchy)
            {
                return pooled_Land_50[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(Land_50);
            pooled_Land_50.Add(obj);
            return obj;
        }

        return null;

    }

    public GameObject Get_Land_50_Double()
    {
        for (int i = 0; i < pooled_Land_50_Double.Count; i++)
        {
            if (!pooled_Land_50_Double[i].activeInHierarchy)
            {
                return pooled_Land_50_Double[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(LAND_50_Double);
            pooled_Land_50_Double.Add(obj);
            return obj;
        }

        return null;

    }

    public GameObject Get_Land_50_Train()
    {
        for (int i = 0; i < pooled_Land_50_Train.Count; i++)
        {
            if (!pooled_Land_50_Train[i].activeInHierarchy)
            {
                return pooled_Land_50_Train[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(LAND_50_TRAIN);
            pooled_Land_50_Train.Add(obj);
            return obj;
        }

        return null;

    }

    public GameObject Get_Land_50_BrokenTr()
    {
        for (int i = 0; i < pooled_LAND_50_BrokenTrain.Count; i++)
        {
            if (!pooled_LAND_50_BrokenTrain[i].activeInHierarchy)
            {
                return pooled_LAND_50_BrokenTrain[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(LAND_50_BrokenTrain);
            pooled_LAND_50_BrokenTrain.Add(obj);
            return obj;
        }

        return null;

    }

    public GameObject Get_Land_50_Broken()
    {
        for (int i = 0; i < pooled_LAND_50_Broken.Count; i++)
        {
            if (!pooled_LAND_50_Broken[i].activeInHierarchy)
            {

                return pooled_LAND_50_Broken[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(LAND_50_Broken);
            pooled_LAND_50_Broken.Add(obj);
            return obj;
        }

        return null;

    }

    /// <summary>
    /// Unlike the pooled getters, this activates the car before returning it and never grows; the
    /// pick is the first inactive entry in list order, and null comes back when every car is
    /// active.
    /// </summary>
    public GameObject GetRandomCar()
    {
        for (int i = 0; i < cars.Count; i++)
        {
            if (!cars[i].activeInHierarchy)
            {
                
                cars[i].SetActive(true);
                return cars[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same search-then-grow rule as the land getters, over the chicken pool.
    /// </summary>
    public GameObject GetChicken()
    {
        for (int i = 0; i < pooledChicken.Count; i++)
        {
            if (!pooledChicken[i].activeInHierarchy)
            {

                return pooledChicken[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(chicken);
            pooledChicken.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetObstacle()
    {
        for (int i = 0; i < pooledBrokenCar.Count; i++)
        {
            if (!pooledBrokenCar[i].activeInHierarchy)
            {

                return pooledBrokenCar[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(brokenCar);
            pooledBrokenCar.Add(obj);
            return obj;
        }

        return null;
    }

    
    /// <summary>
    /// Creates a new chicken on each call outside the pool, so these instances are not tracked or
    /// reused here.
    /// </summary>
    public GameObject GiveRandomAnimal()
    {
         return Instantiate(chicken);      
    }

    /// <summary>
    /// Likewise creates a new, untracked broken-car instance on each call.
    /// </summary>
    public GameObject GiveRandomObstacle()
    {
        return Instantiate(brokenCar);
    }

}
