/*
 * Spins pickups every frame. Coins also pulse in size and, while the coin magnet is on, fly toward
 * the player. Other pickups spin five times faster once a car body touches them, until they are
 * enabled again.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
    public bool IsCoin;
    public float rotSpeed = 20;
    float iniSpeed;
	
    void OnEnable()
    {
        // iniSpeed stays zero until Start has run, so the first enable keeps the inspector speed.
        if (iniSpeed != 0)
        {
            rotSpeed = iniSpeed;
        }

        transform.localScale = Vector3.one;
    }

    void Start()
    {
        iniSpeed = rotSpeed;
    }

    void Update()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * rotSpeed);

        if (IsCoin)
        {
            // The scale swings between 0.6 and 1.0 as f grows by 10 per second, giving one pulse
            // about every 0.63 seconds.
            transform.localScale = new Vector3(.8f, .8f, .8f) + Vector3.one * (0.2f * Mathf.Sin(f));
            f += Time.deltaTime * 10;

            if (GameManager.gameMan.coinMagnet)
            {
                // Only the upper bound is checked, so coins behind the player qualify too; they
                // move at 25 units per second toward a point one unit above the player.
                if (transform.position.z - GameManager.gameMan.player.position.z < 5)
                {
                    transform.position = Vector3.MoveTowards(transform.position, GameManager.gameMan.player.position + Vector3.up, Time.deltaTime * 25);
                }
            }
        }
    }

    float f;

    void OnTriggerEnter(Collider c)
    {
        if (!IsCoin)
        {
            if (c.tag == "CarBody")
            {
                rotSpeed = iniSpeed * 5;
            }
        }
    }

}
