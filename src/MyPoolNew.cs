/*
 * Supplies reusable land pieces, coins, power boxes, obstacles and cars for a level the player
 * moves through along the z axis. Awake fills three land pools, storing each prefab's copies in
 * one contiguous block, plus fixed coin and power-box pools. It then starts a once-a-second sweep
 * that deactivates tracked objects left behind the player, which frees them for reuse. The land
 * getters pick a random prefab and search from its block onward. Coins and power boxes use a
 * first-free scan with optional growth, while obstacles and cars come from public lists that are
 * never grown here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class MyPoolNew : MonoBehaviour
{
    public static MyPoolNew poolNew;
    public bool canGrow = false;

    public List<GameObject> Lands_Big;
    public List<GameObject> Lands_Mid;
    public List<GameObject> Lands_Small;

    public float land_Big_Diff;
    public float land_Mid_Diff;
    public float land_Small_Diff;

    public int landPoolAmount = 4;

    List<GameObject> pooled_Lands_Big;
    List<GameObject> pooled_Lands_Mid;
    List<GameObject> pooled_Lands_Small;

    public List<GameObject> obstacles;

    public GameObject coin;
    public GameObject powerBox;

    List<GameObject> pooledCoins;
    List<GameObject> pooledPowers;
    public List<GameObject> physicsObjects = new List<GameObject>();

    public bool traffic = true;
    public List<GameObject> cars;
    public GameObject missile;

    Transform player;

    /// <summary>
    /// Moves two randomly chosen cars from index 2 or later into slots 0 and 1, so GetRandomCar,
    /// which takes the first inactive car in list order, starts from a shuffled pair. Integer
    /// Random.Range excludes its upper bound: with 5 cars, each r is 2, 3 or 4. The list needs at
    /// least three cars for an index to be drawn.
    /// </summary>
    void Switch2Cars()
    {
        for (int i = 0; i < 2; i++)
        {
            int r = Random.Range(2, cars.Count);
            GameObject switcher = cars[r];
            cars[r] = cars[i];
            cars[i] = switcher;
        }
    }
    private void Awake()
    {
        poolNew = this;
        // Requires an object tagged Player in the scene; its transform feeds the distance check in
        // DisablePhyzixObjects.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        pooled_Lands_Big = new List<GameObject>();

        // Copies of prefab k occupy indices k*landPoolAmount through
        // k*landPoolAmount+landPoolAmount-1, the layout the land getters rely on. With
        // landPoolAmount 4, prefab 2 owns indices 8 to 11.
        foreach (var land in Lands_Big)
        {
            for (int i = 0; i < landPoolAmount; i++)
            {
                GameObject obj = Instantiate(land);
                obj.SetActive(false);
                pooled_Lands_Big.Add(obj);
                // FxManager.fxMan must already be assigned when this Awake runs.
                obj.transform.parent = FxManager.fxMan.transform;
            }
        }

        pooled_Lands_Mid = new List<GameObject>();

        foreach (var land in Lands_Mid)
        {
            for (int i = 0; i < landPoolAmount; i++)
            {
                GameObject obj = Instantiate(land);
                obj.SetActive(false);
                pooled_Lands_Mid.Add(obj);
                obj.transform.parent = FxManager.fxMan.transform;
            }
        }

        pooled_Lands_Small = new List<GameObject>();

        foreach (var land in Lands_Small)
        {
            for (int i = 0; i < landPoolAmount; i++)
            {
                GameObject obj = Instantiate(land);
                obj.SetActive(false);
                pooled_Lands_Small.Add(obj);
                obj.transform.parent = FxManager.fxMan.transform;
            }
        }

        pooledCoins = new List<GameObject>();

        for (int i = 0; i < 16; i++)
        {
            GameObject obj = Instantiate(coin);
            obj.SetActive(false);
            pooledCoins.Add(obj);
            // Registering coins and power boxes in physicsObjects puts them under the periodic
            // sweep, which is how they become free again.
            physicsObjects.Add(obj);
        }

        pooledPowers = new List<GameObject>();

        for (int i = 0; i < 3; i++)
        {
            GameObject obj = Instantiate(powerBox);
            obj.SetActive(false);
            pooledPowers.Add(obj);
            physicsObjects.Add(obj);
        }

        // The first sweep runs after one second, then once every second.
        InvokeRepeating("DisablePhyzixObjects", 1, 1);

        Switch2Cars();
    }

    /// <summary>
    /// Deactivates every active tracked object whose z is more than 10 units behind the player.
    /// Example: with the player at z 50, a coin at z 39 is 11 behind and is switched off, while one
    /// at z 40 is exactly 10 behind and stays.
    /// </summary>
    void DisablePhyzixObjects()
    {
        foreach (var obj in physicsObjects)
        {
            if (obj.activeInHierarchy)
            {
                if (player.position.z - obj.transform.position.z > 10)
                {
                    obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Picks a random prefab index i and scans from the start of its block to the end of the list,
    /// so when all copies of that prefab are busy it returns a copy of a later prefab or a grown
    /// extra. Example: with 3 prefabs of 4 copies each, i = 2 scans indices 8 to 11 plus any
    /// extras; if all are active and canGrow is true, a new copy of prefab 2 is created. Grown
    /// copies are appended, which keeps the block layout intact, but they are not parented under
    /// FxManager.
    /// </summary>
    public GameObject Get_Land_Big()
    {
        int i = Random.Range(0, Lands_Big.Count);
        int j = i * landPoolAmount;

        for (int c = j; c < pooled_Lands_Big.Count; c++)
        {
            if (!pooled_Lands_Big[c].activeInHierarchy)
            {
                return pooled_Lands_Big[c];
            }
        }

        if (canGrow)
        {
            GameObject obj =
                Instantiate(Lands_Big[i]);
            pooled_Lands_Big.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Uses the same block-based search as Get_Land_Big over the mid-sized set.
    /// </summary>
    public GameObject Get_Land_Mid()
    {
        int i = Random.Range(0, Lands_Mid.Count);
        int j = i * landPoolAmount;

        for (int c = j; c < pooled_Lands_Mid.Count; c++)
        {
            if (!pooled_Lands_Mid[c].activeInHierarchy)
            {
                return pooled_Lands_Mid[c];
            }
        }

        if (canGrow)
        {
            GameObject obj =
                Instantiate(Lands_Mid[i]);
            pooled_Lands_Mid.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Uses the same block-based search as Get_Land_Big over the small set.
    /// </summary>
    public GameObject Get_Land_Small()
    {
        int i = Random.Range(0, Lands_Small.Count);
        int j = i * landPoolAmount;

        for (int c = j; c < pooled_Lands_Small.Count; c++)
        {
            if (!pooled_Lands_Small[c].activeInHierarchy)
            {
                return pooled_Lands_Small[c];
            }
        }

        if (canGrow)
        {
            GameObject obj =
                Instantiate(Lands_Small[i]);
            pooled_Lands_Small.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Unlike the other getters, this activates the car before returning it; it returns null once
    /// every car is active.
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
    /// Tries at most five random indices, which may repeat, and returns the first inactive
    /// obstacle. It can return null even while free obstacles exist, and it never activates or
    /// creates one.
    /// </summary>
    public GameObject GetObstacle()
    {
        for (int i = 0; i < 5; i++)
        {
            int rand = Random.Range(0, obstacles.Count);

            if (!obstacles[rand].activeInHierarchy)
            {
                return obstacles[rand];
            }
        }
        return null;
    }

    /// <summary>
    /// A grown coin is also added to physicsObjects so the sweep can free it later; GetPower does
    /// the same for power boxes.
    /// </summary>
    public GameObject GetCoin()
    {
        for (int i = 0; i < pooledCoins.Count; i++)
        {
            if (!pooledCoins[i].activeInHierarchy)
            {
                return pooledCoins[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(coin);
            pooledCoins.Add(obj);
            physicsObjects.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetPower()
    {
        for (int i = 0; i < pooledPowers.Count; i++)
        {
            if (!pooledPowers[i].activeInHierarchy)
            {
                return pooledPowers[i];
            }
        }

        if (canGrow)
        {
            GameObject obj = Instantiate(powerBox);
            pooledPowers.Add(obj);
            physicsObjects.Add(obj);
            return obj;
        }

        return null;
    }

}
