/*
 * Detects traffic cars passing through this trigger. Entering one honks. Leaving after a tracked
 * car entered shows an emoji and plays a whip sound 0.3 seconds later, unless the player car is
 * dead or in DontDie.
 */
using UnityEngine;

public class NearMiss : MonoBehaviour {
    bool nearACar;
    CarBody body;
    Animator anim;

    void Start () {
        body = transform.parent.GetComponent<CarBody>();
        anim = GetComponent<Animator>();
	}

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "TrafficCar")
        {
            // Only colliders that carry a TrafficCar component arm the near-miss; others with the
            // same tag still honk.
            if (c.GetComponent<TrafficCar>() != null)
            {
                nearACar = true;
            }
            FxManager.fxMan.PlayHornSound();
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.tag == "TrafficCar" && nearACar)
        {
            Invoke("ShowNearMiss", 0.3f);
            nearACar = false;
        }
    }

    void ShowNearMiss()
    {        
        if (body.controller.IsAlive && !body.controller.DontDie)
        {
            anim.SetTrigger("ShowEmoji");
            FxManager.fxMan.PlayWhip();
        }
    }
}
