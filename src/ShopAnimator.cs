/*
 * Plays the menu UI's wobble sound whenever Wobble is called, but only while the menu camera is at
 * the shop.
 */
using UnityEngine;

public class ShopAnimator : MonoBehaviour {

    private MenuUIManager menuUi;

    public MenuManager menuMan;
    // Use this for initialization

	void Start () {
        menuUi = GameObject.FindGameObjectWithTag("UI").GetComponent<MenuUIManager>();
	}

    public void Wobble() {
        if (menuMan.AtShop) {
            menuUi.WobbleSound(); 
        }
    }
}
