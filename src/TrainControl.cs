/*
 * Moves a train forward along its local axis every frame and, every 5 to 7 seconds, snaps it back
 * to its start with its carriages reset. While it is enabled, a light flickers every 0.15 seconds.
 * When a reset happens within 30 units ahead of the player's car, the train sound plays and a bell
 * rings 1.5 seconds before the next reset.
 */
using UnityEngine;

public class TrainControl : MonoBehaviour
{    
    public Vector3 iniPos;

    public Transform light;
    public Rigidbody[] rigs;
    /// <summary>
    /// Fixed at six, so rigs is expected to hold exactly six carriages: Start reads six, and
    /// ResetDabba indexes this array by rigs.Length.
    /// </summary>
    Transform[] dabbas = new Transform[6];
    public Vector3[] positions = new Vector3[6];

    public AudioSource aud;

    public float lightZ = .15f, speed = 30;

    void OnDisable()
    {
        transform.localPosition = iniPos;
        CancelInvoke();
        aud.Stop();
    }

    void OnEnable()
    {
        Invoke("MoveLight", .15f);
        Invoke("ResetTrain", Random.Range(5f, 8f));
    }

    void ResetDabba()
    {
        for (int i = 0; i < rigs.Length; i++)
        {
            // Making the bodies kinematic stops leftover physics motion, and reparenting brings
            // each carriage back under the train before its local pose is restored.
            rigs[i].isKinematic = true;
            dabbas[i].parent = transform;
            rigs[i].transform.localPosition = positions[i];
            rigs[i].transform.localEulerAngles = Vector3.zero;
        }
    }

    void MoveLight()
    {
        // Flipping the sign swings the light between +lightZ and -lightZ, which is 0.15 and -0.15
        // with the default.
        lightZ = lightZ * -1;

        light.localPosition = new Vector3(light.localPosition.x, light.localPosition.y, lightZ);

        Invoke("MoveLight", .15f);
    }

    void Start()
    {
        iniPos = transform.localPosition;

        for (int i = 0; i < 6; i++)
        {
            positions[i] = rigs[i].transform.localPosition;
            dabbas[i] = rigs[i].transform;
        }
    }

    void Update()
    {
        RunTrain();
    }

    void ResetTrain()
    {
        transform.localPosition = iniPos;
        // Integer Random.Range gives 5, 6 or 7 seconds; with 6, the bell rings 4.5 seconds into
        // the run.
        int rand = Random.Range(5, 8);
        Invoke("ResetTrain", rand);
        ResetDabba();
        if (transform.position.z - GameManager.gameMan.folCam.car.transform.position.z < 30)
        {
            Invoke("RingBell", rand - 1.5f);
            aud.Play();
        }
    }

    void RingBell()
    {
        FxManager.fxMan.BellRing();
    }

    void RunTrain()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

}
