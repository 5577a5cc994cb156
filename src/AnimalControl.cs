/*
 * Drives a roadside NPC that plays a move animation at intervals while on screen and turns around
 * when a line check finds something ahead. It dies when a "CarBody" trigger enters, and
 * deactivates once the player is more than 10 units past it on z. Start and OnEnable schedule the
 * Walk and CheckDist loops with Invoke, and OnDisable cancels them, so a reactivated NPC restarts
 * both loops from its remembered start pose.
 */
using UnityEngine;

public class AnimalControl : MonoBehaviour {

    public Transform body;
    public float stepDelay = 2f;
    public AudioClip voice;
    bool IsAlive = true;

    Vector3 localPos;
    Vector3 localRot;

    bool InView;
    Animator anim;
    Transform player;

    void OnBecameVisible()
    {
        // Each time the NPC becomes visible, the walk interval is re-rolled between 0.5 and 1.5
        // seconds, and Walk uses it for its next call.
        stepDelay = Random.Range(0.5f, 1.5f);
        InView = true;
    }
    void OnBecameInvisible()
    {
    }
    void OnEnable()
    {
        IsAlive = true;
        InView = false;
        // localPos is only recorded in Start, so on the first enable it is still zero and this
        // reset is skipped.
        if (localPos != Vector3.zero)
        {
            // The int overload of Random.Range gives -3 to 2, so the NPC lands between 3 units to
            // one side and 2 units to the other.
            transform.localPosition = localPos - new Vector3(Random.Range(-3,3),0,0);
            transform.localEulerAngles = localRot;
        }
        body.localScale = Vector3.one;
        Invoke("Walk", Random.Range(0.5f, 1.5f));
        InvokeRepeating("CheckDist", 5, 1);

    }
    void OnDisable()
    {
        CancelInvoke();
    }

    void Start()
    {
        gameObject.tag = "NPC";
        anim = GetComponent<Animator>();
        // Animations advance on unscaled time, so they keep playing when Time.timeScale changes.
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        localPos = transform.localPosition;
        localRot = transform.localEulerAngles;
        transform.localPosition = localPos - new Vector3(Random.Range(-3,3),0,0);
        // With no clip assigned, a looping 3D source picks shared voice 0 or 1, and about 20% of
        // NPCs start playing it.
        if(voice == null)
        {
            AudioSource aud =gameObject.AddComponent<AudioSource>();
            aud.clip = FxManager.fxMan.peopleVoices[Random.Range(0, 2)];
            aud.loop = true;
            aud.spatialBlend = 1f;
            aud.minDistance = 0.1f;
            aud.maxDistance = 3;
            if(Random.Range(0,100) < 20)
                aud.Play();
        }
        // OnEnable has already scheduled Walk and CheckDist, so those calls are cleared here to
        // keep only one of each loop.
        CancelInvoke();
        Invoke("Walk", stepDelay);
        InvokeRepeating("CheckDist", 5, 1);
    }

    void Walk()
    {
        if (InView)
        {
            if (IsAnythingAhead())
            {
                transform.eulerAngles -= new Vector3(0, 180, 0);
            }
            anim.SetTrigger("Move");
        }
        Invoke("Walk", stepDelay);
    }
    bool IsAnythingAhead()
    {
        Vector3 start = transform.position + Vector3.up * 0.4f;
        Vector3 end = start + transform.forward * 1.5f;
        RaycastHit hit;
        // A hit on another NPC or a Coin does not count as blocking, and no hit also returns
        // false.
        Physics.Linecast(start, end, out hit, LayerMask.NameToLayer("TransparentFX"));
        Debug.DrawLine(start, end);
        if (hit.collider != null)
        {
            if (hit.collider.tag == "NPC" || hit.collider.tag == "Coin")
                return false;
            else
                return true;
        }
        else
        {
            return false;
        }
    }
    void OnTriggerEnter(Collider c)
    {
        // IsAlive stops a second body trigger from replaying the death.
        if (c.tag == "CarBody"&& IsAlive)
        {
            Die();
        }
    }
    void Die()
    {
        IsAlive = false;
        anim.SetTrigger("Dead");
        // Only Walk is cancelled, so CheckDist still deactivates a dead NPC once it is left
        // behind.
        CancelInvoke("Walk");
        if(voice != null)
            FxManager.fxMan.GlobalAudioPlayer(voice);
        else
            FxManager.fxMan.PlayOuchSound();
    }
    void CheckDist()
    {
        // The value is positive once the player has passed; for example, player z 25 minus NPC z
        // 14 gives 11, which is over 10, so the NPC sleeps.
        if(player.position.z - transform.position.z > 10)
        {
            Sleep();
        }
    }
    void Sleep()
    {
        gameObject.SetActive(false);
    }
}
