/*
 * Keeps a scene-wide set of pre-made, inactive copies of each configured prefab so they can be
 * reused instead of created and destroyed during play. Awake publishes the instance through the
 * static myPool, and Start then fills one private list per prefab with its configured number of
 * inactive copies. Each Get method scans its list for the first copy that is not active in the
 * hierarchy and returns it without activating it, so the caller must activate it and later
 * deactivate it to hand it back. When no copy is free, the shared canGrow flag decides between
 * adding a new copy and returning null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyObjectPool : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, before this component's Start has built the private lists, so a Get call made
    /// before that Start runs finds its list still null.
    /// </summary>
    public static MyObjectPool myPool;

    /// <summary>
    /// Shared by every getter that instantiates. When true, a request that finds no free copy
    /// creates one more, which stays in the list for the rest of the scene; when false it returns
    /// null. The five pickup getters ignore it.
    /// </summary>
    public bool canGrow = false;

    /// <summary>
    /// Each group below pairs a prefab, the number of copies Start makes up front, and the private
    /// list that holds them.
    /// </summary>
    public GameObject enemyBullet;
    public int pooledEnemyBulletAmount = 10;
    List<GameObject> pooledEnemyBullets;

    public GameObject runner;
    public int pooledRunnerAmount = 5;
    List<GameObject> pooledRunner;

    public GameObject popo;
    public int pooledPopoAmount = 5;
    List<GameObject> pooledPopo;

    public GameObject builder;
    public int pooledBuilderAmount = 5;
    List<GameObject> pooledBuilder;

    public GameObject simple;
    public int pooledSimpleAmount = 5;
    List<GameObject> pooledSimple;

    public GameObject punk;
    public int pooledPunkAmount = 5;
    List<GameObject> pooledPunk;

    public GameObject giant;
    public int pooledGiantAmount = 5;
    List<GameObject> pooledGiant;

    public GameObject citizen;
    public int pooledCitizenAmount = 5;
    List<GameObject> pooledCitizen;

    public GameObject emo;
    public int pooledEmoAmount = 5;
    List<GameObject> pooledEmo;

    public GameObject beard;
    public int pooledBeardAmount = 5;
    List<GameObject> pooledBeard;

    public GameObject nerd;
    public int pooledNerdAmount = 5;
    List<GameObject> pooledNerd;

    public GameObject cool;
    public int pooledCoolAmount = 5;
    List<GameObject> pooledCool;

    public GameObject sheriff;
    public int pooledSheriffAmount = 5;
    List<GameObject> pooledSheriff;

    public GameObject coin;
    public int pooledCoinAmount = 5;
    List<GameObject> pooledCoin;

    public GameObject coinRed;
    public int pooledCoinRedAmount = 5;
    List<GameObject> pooledCoinRed;

    /// <summary>
    /// These public pickup lists are never filled or grown by this class; their getters only search
    /// whatever entries they already hold.
    /// </summary>
    public List<GameObject> pooledXlr8;

    public List<GameObject> pooledBomb;

    public List<GameObject> pooledHealth;

    public List<GameObject> pooledSloMo;

    public List<GameObject> pooledShield;

    /// <summary>
    /// Awake runs before any Start, so other components can reach the pool through myPool from
    /// their own Start, even though the lists are only built in this component's Start.
    /// </summary>
    private void Awake()
    {
        myPool = this;
    }

    /// <summary>
    /// Builds every private pool the same way: instantiate the prefab the set number of times,
    /// deactivate each copy at once so it counts as free, and store it. With pooledRunnerAmount at
    /// 5, pooledRunner ends with five inactive copies at indices 0 to 4. An amount of 0 leaves an
    /// empty list, whose getter then depends entirely on canGrow.
    /// </summary>
    void Start()
    {
        pooledEnemyBullets = new List<GameObject>();
        for (int i = 0; i < pooledEnemyBulletAmount; i++)
        {
            GameObject obj = Instantiate(enemyBullet);
            // Deactivation is what marks a copy as free; the getters treat any copy that is active
            // in the hierarchy as taken.
            obj.SetActive(false);
            pooledEnemyBullets.Add(obj);
        }

        pooledRunner = new List<GameObject>();
        for (int i = 0; i < pooledRunnerAmount; i++)
        {
            GameObject obj = Instantiate(runner);
            obj.SetActive(false);
            pooledRunner.Add(obj);
        }

        pooledPopo = new List<GameObject>();
        for (int i = 0; i < pooledPopoAmount; i++)
        {
            GameObject obj = Instantiate(popo);
            obj.SetActive(false);
            pooledPopo.Add(obj);
        }

        pooledBuilder = new List<GameObject>();
        for (int i = 0; i < pooledBuilderAmount; i++)
        {
            GameObject obj = Instantiate(builder);
            obj.SetActive(false);
            pooledBuilder.Add(obj);
        }

        pooledSimple = new List<GameObject>();
        for (int i = 0; i < pooledSimpleAmount; i++)
        {
            GameObject obj = Instantiate(simple);
            obj.SetActive(false);
            pooledSimple.Add(obj);
        }

        pooledPunk = new List<GameObject>();
        for (int i = 0; i < pooledPunkAmount; i++)
        {
            GameObject obj = Instantiate(punk);
            obj.SetActive(false);
            pooledPunk.Add(obj);
        }

        pooledCitizen = new List<GameObject>();
        for (int i = 0; i < pooledCitizenAmount; i++)
        {
            GameObject obj = Instantiate(citizen);
            obj.SetActive(false);
            pooledCitizen.Add(obj);
        }

        pooledGiant = new List<GameObject>();
        for (int i = 0; i < pooledGiantAmount; i++)
        {
            GameObject obj = Instantiate(giant);
            obj.SetActive(false);
            pooledGiant.Add(obj);
        }

        pooledEmo = new List<GameObject>();
        for (int i = 0; i < pooledEmoAmount; i++)
        {
            GameObject obj = Instantiate(emo);
            obj.SetActive(false);
            pooledEmo.Add(obj);
        }

        pooledBeard = new List<GameObject>();
        for (int i = 0; i < pooledBeardAmount; i++)
        {
            GameObject obj = Instantiate(beard);
            obj.SetActive(false);
            pooledBeard.Add(obj);
        }

        pooledNerd = new List<GameObject>();
        for (int i = 0; i < pooledNerdAmount; i++)
        {
            GameObject obj = Instantiate(nerd);
            obj.SetActive(false);
            pooledNerd.Add(obj);
        }

        pooledCool = new List<GameObject>();
        for (int i = 0; i < pooledCoolAmount; i++)
        {
            GameObject obj = Instantiate(cool);
            obj.SetActive(false);
            pooledCool.Add(obj);
        }

        // The sheriff pool is built only when the loaded scene index is 6 or 8. In any other scene
        // pooledSheriff stays null, so GetSheriff must only be called in those scenes.
        if (Application.loadedLevel == 6 || Application.loadedLevel == 8)
        {
            pooledSheriff = new List<GameObject>();
            for (int i = 0; i < pooledSheriffAmount; i++)
            {
                GameObject obj = Instantiate(sheriff);
                obj.SetActive(false);
                pooledSheriff.Add(obj);
            }
        }

        pooledCoin = new List<GameObject>();
        for (int i = 0; i < pooledCoinAmount; i++)
        {
            GameObject obj = Instantiate(coin);
            obj.SetActive(false);
            pooledCoin.Add(obj);
        }

        pooledCoinRed = new List<GameObject>();
        for (int i = 0; i < pooledCoinRedAmount; i++)
        {
            GameObject obj = Instantiate(coinRed);
            obj.SetActive(false);
            pooledCoinRed.Add(obj);
        }
    }

    /// <summary>
    /// Searches from index 0, so lower-indexed copies are reused first. The copy comes back still
    /// inactive, so if the caller does not activate it, the next call returns the same object.
    /// Example: with 10 copies all active and canGrow true, an 11th is instantiated, appended at
    /// index 10 and returned. With canGrow false the result is null, and the caller must check for
    /// it.
    /// </summary>
    public GameObject GetEnemyBullet()
    {
        for (int i = 0; i < pooledEnemyBullets.Count; i++)
        {
            if (!pooledEnemyBullets[i].activeInHierarchy)
            {
                return pooledEnemyBullets[i];
            }
        }
        if (canGrow)
        {
            // A grown copy is not deactivated here, so it is returned in whatever active state
            // Instantiate gives it.
            GameObject obj = Instantiate(enemyBullet);
            pooledEnemyBullets.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Uses the same scan-then-grow rule as GetEnemyBullet, over the runner list and prefab. The
    /// enemy and coin getters below repeat this pattern, each with its own list and prefab.
    /// </summary>
    public GameObject GetRunner()
    {
        for (int i = 0; i < pooledRunner.Count; i++)
        {
            if (!pooledRunner[i].activeInHierarchy)
            {
                return pooledRunner[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(runner);
            pooledRunner.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetPopo()
    {
        for (int i = 0; i < pooledPopo.Count; i++)
        {
            if (!pooledPopo[i].activeInHierarchy)
            {
                return pooledPopo[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(popo);
            pooledPopo.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetBuilder()
    {
        for (int i = 0; i < pooledBuilder.Count; i++)
        {
            if (!pooledBuilder[i].activeInHierarchy)
            {
                return pooledBuilder[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(builder);
            pooledBuilder.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetSimple()
    {
        for (int i = 0; i < pooledSimple.Count; i++)
        {
            if (!pooledSimple[i].activeInHierarchy)
            {
                return pooledSimple[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(simple);
            pooledSimple.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetPunk()
    {
        for (int i = 0; i < pooledPunk.Count; i++)
        {
            if (!pooledPunk[i].activeInHierarchy)
            {
                return pooledPunk[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(punk);
            pooledPunk.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetGiant()
    {
        for (int i = 0; i < pooledGiant.Count; i++)
        {
            if (!pooledGiant[i].activeInHierarchy)
            {
                return pooledGiant[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(giant);
            pooledGiant.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetCitizen()
    {
        for (int i = 0; i < pooledCitizen.Count; i++)
        {
            if (!pooledCitizen[i].activeInHierarchy)
            {
                return pooledCitizen[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(citizen);
            pooledCitizen.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetNerd()
    {
        for (int i = 0; i < pooledNerd.Count; i++)
        {
            if (!pooledNerd[i].activeInHierarchy)
            {
                return pooledNerd[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(nerd);
            pooledNerd.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetCool()
    {
        for (int i = 0; i < pooledCool.Count; i++)
        {
            if (!pooledCool[i].activeInHierarchy)
            {
                return pooledCool[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(cool);
            pooledCool.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetEmo()
    {
        for (int i = 0; i < pooledEmo.Count; i++)
        {
            if (!pooledEmo[i].activeInHierarchy)
            {
                return pooledEmo[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(emo);
            pooledEmo.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetBeard()
    {
        for (int i = 0; i < pooledBeard.Count; i++)
        {
            if (!pooledBeard[i].activeInHierarchy)
            {
                return pooledBeard[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(beard);
            pooledBeard.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Relies on the sheriff list that Start creates only in scenes 6 and 8; if that list was never
    /// built, reading its Count fails before any search happens.
    /// </summary>
    public GameObject GetSheriff()
    {
        for (int i = 0; i < pooledSheriff.Count; i++)
        {
            if (!pooledSheriff[i].activeInHierarchy)
            {
                return pooledSheriff[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(sheriff);
            pooledSheriff.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetCoin()
    {
        for (int i = 0; i < pooledCoin.Count; i++)
        {
            if (!pooledCoin[i].activeInHierarchy)
            {
                return pooledCoin[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(coin);
            pooledCoin.Add(obj);
            return obj;
        }

        return null;
    }

    public GameObject GetCoinRed()
    {
        for (int i = 0; i < pooledCoinRed.Count; i++)
        {
            if (!pooledCoinRed[i].activeInHierarchy)
            {
                return pooledCoinRed[i];
            }
        }
        if (canGrow)
        {
            GameObject obj = Instantiate(coinRed);
            pooledCoinRed.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Searches the public list in index order and returns the first inactive entry. It returns
    /// null when every entry is active or the list is empty, and never instantiates, whatever
    /// canGrow says.
    /// </summary>
    public GameObject GetBomb()
    {
        for (int i = 0; i < pooledBomb.Count; i++)
        {
            if (!pooledBomb[i].activeInHierarchy)
            {
                return pooledBomb[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same search as GetBomb over pooledShield; a fully active or empty list yields null.
    /// </summary>
    public GameObject GetShield()
    {
        for (int i = 0; i < pooledShield.Count; i++)
        {
            if (!pooledShield[i].activeInHierarchy)
            {
                return pooledShield[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same search as GetBomb over pooledHealth, with no growth.
    /// </summary>
    public GameObject GetHealth()
    {
        for (int i = 0; i < pooledHealth.Count; i++)
        {
            if (!pooledHealth[i].activeInHierarchy)
            {
                return pooledHealth[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same search as GetBomb over pooledXlr8, with no growth.
    /// </summary>
    public GameObject GetXlr8()
    {
        for (int i = 0; i < pooledXlr8.Count; i++)
        {
            if (!pooledXlr8[i].activeInHierarchy)
            {
                return pooledXlr8[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same search as GetBomb over pooledSloMo, with no growth.
    /// </summary>
    public GameObject GetSloMo()
    {
        for (int i = 0; i < pooledSloMo.Count; i++)
        {
            if (!pooledSloMo[i].activeInHierarchy)
            {
                return pooledSloMo[i];
            }
        }
        return null;
    }
}
