/*
 * Marks a UI element as pressed while the pointer is over it and enlarges it to 1.2 times its size
 * for as long as the flag stays set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchControls : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public bool pressed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (pressed)
        {
            transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
	}

    /// <summary>
    /// Pointer enter, not pointer down, sets the flag, so sliding a held finger onto the element
    /// also counts as a press.
    /// </summary>
    public void OnPointerEnter(PointerEventData data)
    {
        pressed = true;
    }

    public void OnPointerExit(PointerEventData data)
    {
        pressed = false;
    }

    public void OnPointerUp(PointerEventData data)
    {
        pressed = false;
    }
}
