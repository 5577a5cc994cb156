/*
 * Eases the camera toward a fixed offset from the player car's first child. It zooms the
 * orthographic size out while the car runs and back in when it stops.
 */
using UnityEngine;

public class TPFollowCam : MonoBehaviour
{
    Transform target;
    CarController car;
    Vector3 offset;
    public Camera cam;
    float iniZoom;
    public float tarZoom = 5.5f, minZoom = 4;
    public float smoothing = 5f;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        car = target.GetComponent<CarController>();
        // The offset is measured from the player's root, but following uses its first child, so
        // any gap between the two shifts the framing.
        offset = target.position - transform.position;
        target = target.GetChild(0);
        cam = Camera.main;
        iniZoom = cam.orthographicSize;
    }

    void FixedUpdate()
    {
        FollowTarget();
        Zooming();
    }

    void FollowTarget()
    {
        Vector3 targetCamPos = target.position - offset;


        // Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 s with smoothing 5, the
        // camera covers 10 percent of the remaining gap each step.
        transform.position = Vector3.LerpUnclamped(transform.position, targetCamPos, Time.deltaTime * smoothing);
    }

    void Zooming()
    {
        float tarZ;

        if (car.run)
        {
            tarZ = tarZoom;
        }
        else
        {
            tarZ = minZoom;
        }
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, tarZ, Time.deltaTime * 0.5f);
    }
}
