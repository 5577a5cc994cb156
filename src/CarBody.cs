/*
 * Reacts to every trigger the car body touches, choosing what to do by the other collider's tag
 * and forwarding the results to the controller, effects, UI, progress and bank. Coins fill a craze
 * meter, and at 100 the car goes crazy. Update then drains the meter until it is empty, when crazy
 * mode ends. The controller is looked up three parents above in Start, so the car's hierarchy must
 * keep that depth.
 */
using UnityEngine;

public class CarBody : MonoBehaviour {

    public CarController controller;
    float crazePower;
    /// <summary>
    /// The meter drains at 10 per second, so a full meter of 100 keeps the car crazy for about 10
    /// seconds.
    /// </summary>
    float crazePowerDrain = 10;
    int npcsKilled;
    bool CanGoCrazy = true;

    void Start()
    {
        controller = transform.parent.parent.parent.GetComponent<CarController>();
    }
    void Update()
    {
        ReduceCraziness();
    }
    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "TrafficCar")
        {
            // Crashes only count while the controller reports CanRun.
            if (controller.CanRun)
            {
                TrafficCar traffic = c.GetComponent<TrafficCar>();
                // A TrafficCar that is no longer alive does not kill the car, but a traffic object
                // without that component always does.
                if (traffic != null)
                {
                    if(traffic.IsAlive)
                        controller.Die(c.transform.position, true, true);
                }
                else
                    controller.Die(c.transform.position, true, true);
                if (traffic != null)
                    traffic.Explode(transform.position);
                else
                {
                    // A plain traffic object gets physics turned on and is pushed with a force of
                    // a third of the car's z speed; for example, a speed of 30 gives a force of 10
                    // within a radius of 2.
                    Rigidbody rig = c.GetComponent<Rigidbody>();
                    if (rig != null)
                    {
                        rig.isKinematic = false;
                        rig.GetComponent<BoxCollider>().isTrigger = false;
                        rig.AddExplosionForce(controller.rig.velocity.z / 3, transform.position ,2, 0.5f, ForceMode.Impulse);
                    }
                }
            }
        }
        else if (c.tag == "Train")
        {
            if (controller.CanRun)
            {
                controller.Die(c.transform.position, true, true);
                Rigidbody rig = c.GetComponent<Rigidbody>();
                rig.isKinematic = false;
                rig.AddExplosionForce(controller.rig.velocity.z / 2, transform.position , 2, 1f, ForceMode.Impulse);
                // The train is unparented so it moves freely after the blast.
                rig.transform.parent = null;
            }
        }
        else if (c.tag == "Jump")
        {
            // The pad animation only plays when the car is not already jumping, but Jump is called
            // either way.
            if(!controller.IsJumping)
                c.GetComponent<Animator>().SetTrigger("JumpPad");
            controller.Jump();
        }
        else if (c.tag == "Coin")
        {
            // Coins taken mid-jump still add money and progress but do not fill the craze meter.
            if (!controller.IsJumping)
                IncreaseCrazyPow();
            FxManager.fxMan.CoinParticle(c.transform.position);
            c.gameObject.SetActive(false);
            ProgressManager.progress.collectedCoins ++;
            Bank.myBank.myMoney ++;
            UIManager.uiMan.UpdateCoinsText();
        }
        else if (c.tag == "Pick")
        {
            // A new pickup replaces the tracked power-up only when there is none or the current
            // one is inactive in the hierarchy.
            if (FxManager.fxMan.powerUp != null)
            {
                if (!FxManager.fxMan.powerUp.gameObject.activeInHierarchy)
                {
                    FxManager.fxMan.powerUp = c.transform;
                    FxManager.fxMan.PlayPowSound();
                }

            }
            else
            {
                FxManager.fxMan.powerUp = c.transform;
                FxManager.fxMan.PlayPowSound();
            }
            if(!controller.hasPower)
                SelectPowerUp();
        }
        else if (c.tag == "Hole")
        {
            if (controller.CanRun)
            {
                controller.Die(c.transform.position, false, true);
            }
        }
        else if (c.tag == "Tree")
        {
            FxManager.fxMan.TreeParticle(c.transform.position);
        }
        else if(c.tag == "NPC")
        {
            if(CanGoCrazy)
            {
                npcsKilled ++;
                // The first three kills each add a star, and the third also calls the helicopter;
                // after that, kills only increase the count.
                if(npcsKilled<4)
                {
                    UIManager.uiMan.AddStar(npcsKilled);
                    if(npcsKilled>2)
                        FxManager.fxMan.ActivateHelicopter(transform.position);
                }
            }
        }
        else if(c.tag == "Biome")
        {
            BiomeFx fx = c.GetComponent<BiomeFx>();
            // Entering a biome applies its colors, and OnTriggerExit turns the sand effect off.
            controller.ActivateSand(fx.sandColor, fx.skidColor);
        }
        else if(c.tag == "Best")
        {
            c.GetComponentInChildren<ParticleSystem>().Play();
            FxManager.fxMan.PlayNewBestSound();
        }
    }
    void OnTriggerExit(Collider c)
    {
        if (c.tag == "Biome")
        {
            controller.DeactivateSand();
        }
    }
    void SelectPowerUp()
    {
        // The int range is exclusive at the top, so the power-up is a number from 1 to 5.
        int rand = Random.Range(1, 6);
        controller.selectedPow = rand;
        controller.hasPower = true;
        UIManager.uiMan.RunPowerWheel(rand);
    }
    void IncreaseCrazyPow()
    {
        crazePower += GameManager.gameMan.coinPower;
        UIManager.uiMan.UpdateCrazySlider(crazePower);
        // The CanGoCrazy check stops the meter from starting crazy mode again while it is still
        // draining.
        if(crazePower >= 100 && CanGoCrazy)
        {
            GoCrazy();
            UIManager.uiMan.ShowGoCrazy();
        }
    }

    void GoCrazy()
    {
        CanGoCrazy = false;
        controller.GoCrazy();
    }
    void ReduceCraziness()
    {
        if(!CanGoCrazy)
        {
            // MoveTowards stops at 0, and reaching 0 allows going crazy again and calls UnCrazy.
            crazePower = Mathf.MoveTowards(crazePower, 0, Time.deltaTime * crazePowerDrain);
            UIManager.uiMan.UpdateCrazySlider(crazePower);
            if (crazePower <= 0)
            {
                CanGoCrazy = true;
                controller.UnCrazy();
            }
        }
    }
}
