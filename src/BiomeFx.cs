/*
 * Holds two colors that CarBody hands to the car's sand effect.
 */
using UnityEngine;

public class BiomeFx : MonoBehaviour {

    public Color sandColor;
    public Color skidColor;

}
