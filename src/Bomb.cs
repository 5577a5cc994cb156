/*
 * On each enable it faces the aim's rotation and takes a forward impulse of 5, then deactivates on
 * its first collision so it can be reused.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

    Rigidbody rig;
    public Transform aim;
    void Awake()
    {
        rig = GetComponent<Rigidbody>();
    }
    void OnEnable()
    {
        if (rig != null)
        {
            transform.rotation = aim.rotation;
            rig.AddForce(transform.forward * 5, ForceMode.Impulse);
        }
    }
    void OnCollisionEnter(Collision c)
    {
        gameObject.SetActive(false);
    }

}
