/*
 * Shows one randomly chosen NPC while enabled and hides that same one when disabled.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour
{
    public GameObject[] npcs;

    int rand;

    void OnEnable()
    {
        rand = Random.Range(0, npcs.Length);
        npcs[rand].SetActive(true);
    }

    void OnDisable()
    {
        npcs[rand].SetActive(false);
    }
}
