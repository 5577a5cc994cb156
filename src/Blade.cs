/*
 * Spins the blade 500 degrees per second while swinging its local x between -1.8 and 1.8 on a
 * sine.
 */
using UnityEngine;

public class Blade : MonoBehaviour {

    public Transform blade;
    public float speed = 2;
    float f;
    float radius;
    void Update()
    {
        blade.Rotate(Vector3.forward * 500 * Time.deltaTime);
        Vector3 p = blade.localPosition;
        p.x = Mathf.Sin(f) * 1.8f;
        f += Time.deltaTime * speed;
        blade.localPosition = p;
    }
}
