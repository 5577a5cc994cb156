/*
 * Flies straight toward a target shifted by a random amount of up to 1.5 units. On any collision
 * it plays a bomb effect and deactivates itself.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    Vector3 target;
    float speed;

    public void SetTarget(Vector3 target_, float speed_)
    {
        Vector3 random = Random.insideUnitSphere * 1.5f;
        // Zeroing y keeps the random shift horizontal.
        random.y = 0;
        target = target_ + random;
        speed = speed_;
    }

    void Update()
    {
        MoveToTarget();
    }

    void MoveToTarget()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
    }

    void OnCollisionEnter(Collision c)
    {
        FxManager.fxMan.PlayBombFx(transform.position);
        gameObject.SetActive(false);
    }
}
