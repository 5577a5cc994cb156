/*
 * Gives a prop a 3D impact sound and a dust effect on every collision, plus a small random impulse
 * when the player hits it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PhysicsObject : MonoBehaviour {
    public AudioClip hit;
    AudioSource aud;
    public Vector3 iniPos;
    Rigidbody rig;

    void OnEnable()
    {
    }

    void Start () {
        aud = GetComponent<AudioSource>();
        aud.spatialBlend = 1;
        rig = GetComponent<Rigidbody>();
        iniPos = transform.localPosition;
    }

    void OnCollisionEnter(Collision c)
    {
        
        if (hit != null)
        {
            aud.PlayOneShot(hit);
        }

        if (c.gameObject.tag == "Player")
        {
            // Each axis is drawn separately: sideways -0.2 to 0.2, up 0 to 0.25, forward 0 to
            // 0.33, so the prop is never pushed down or backward.
            Vector3 force = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0, 0.25f), Random.Range(0, 0.33f));
            rig.AddForce(force, ForceMode.Impulse);
        }

        ContactPoint cp = c.contacts[0];
        FxManager.fxMan.PlayDustPs(cp.point);
    }

	
}
