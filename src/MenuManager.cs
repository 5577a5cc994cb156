/*
 * Runs the main menu scene by moving a camera Animator between an idle overview and single
 * stations: settings, tasks, shop, mini game, gift and a physics-driven car view. IsZoomedOut is
 * the gate for this: each GoTo method needs it true and clears it, and only GoToIdle sets it back.
 * Update sends left clicks, chosen by collider tag, to car rotation, purchases or the gift, and
 * also handles Escape, spins the wings and fades the radio. The gift unlocks once the stored drive
 * time reaches giftTime and pays 100 coins, and AdvertManager rewarded videos can unlock it early
 * or double it through MenuUIManager.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

    /// <summary>
    /// Each GoTo method checks and clears this flag, and only GoToIdle restores it, so a second
    /// station can't be entered straight from another one.
    /// </summary>
    public bool IsZoomedOut = true;
    private Animator camAnim;
    public Animator ToDoAnim;
    public Animator uiAnim;

    public Transform TappyWings;

    /// <summary>
    /// Tells GoToIdle that the to-do panel and the banner shown by GoToTasks must be hidden.
    /// </summary>
    bool ToDoActive;

    /// <summary>
    /// While true, Update skips click handling, the rotation reset and Escape. Only
    /// DeactivateFreeRotation clears it, and that runs through GoToIdle.
    /// </summary>
    bool freeRotation;

    public bool AtFlappy;
    public bool AtShop;
    public bool AtGift;
    public bool AtExit;

    /// <summary>
    /// MenuUIManager clears this while its rating dialog is open, so scene clicks and Escape are
    /// ignored under it.
    /// </summary>
    public bool CanInteract = true;

    bool CanTakeGift = false;

    /// <summary>
    /// Seconds of stored drive time needed before the gift unlocks. ShowGiftTime shows the
    /// remainder as minutes and seconds.
    /// </summary>
    public int giftTime = 60;

    CameraHandler camHandler;

    Rigidbody rig;
    ConstantForce cForce;

    /// <summary>
    /// Update eases back toward this rest rotation whenever free rotation is off, which undoes any
    /// turning left by the physics-driven car view.
    /// </summary>
    Quaternion startRot;

    public CarsManager carMan;

    MenuUIManager menuUi;

    public AudioSource radio;

    public ParticleSystem giftCoinPs;

    public void PlayGame() {
        PlayerMaker.pMaker.LoadScene(2);
    }

    void Start () {
        // Restores normal time, so the deltaTime-based lerps and scaled animations here advance
        // whatever scale was in effect before.
        Time.timeScale = 1;
        camAnim = GetComponent<Animator>();
        camHandler = GetComponent<CameraHandler>();
        rig = GetComponent<Rigidbody>();
        cForce = GetComponent<ConstantForce>();

        startRot = transform.rotation;

        // Needs an object tagged UI that carries a MenuUIManager. The back reference lets that UI
        // call MakeGiftAvailable and HideGiftDoubler and read carMan.
        menuUi = GameObject.FindGameObjectWithTag("UI").GetComponent<MenuUIManager>();
        menuUi.menuMan = this;

        PlayerMaker.pMaker.HideLoading();

        // Must run after menuUi is found, because both of its branches write gift texts on it.
        CheckGift();

            if(ProgressManager.progress.showMenuAd)
                AdvertManager.adMan.ShowInterstitial();
    }

    void Update() {


        if(!freeRotation && CanInteract) {
            if (Input.GetMouseButtonDown(0)) {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The return value is ignored. On a miss, hit keeps a null collider, so the null
                // check below also covers that case.
                Physics.Raycast(ray, out hit);
                if (hit.collider != null) {
                    if (hit.collider.tag == "CarBody") {
                        ActivateFreeRotation();
                    }
                    else if(hit.collider.tag == "Item_1") {
                        Purchaser.purchaseMan.Buy_Product_1_Dollar();
                    }
                    else if (hit.collider.tag == "Item_2") {
                        Purchaser.purchaseMan.Buy_Product_5_Dollar();
                    }
                    else if (hit.collider.tag == "Item_3") {
                        Purchaser.purchaseMan.Buy_Product_10_Dollar();
                    }
                    else if (hit.collider.tag == "Item_4") {
                        Purchaser.purchaseMan.Buy_Product_20_Dollar();
                    }
                    else if (hit.collider.tag == "Ad_free") {
                        Purchaser.purchaseMan.Buy_Ad_Free();
                    } else if (hit.collider.tag == "Gift") {
                        // The first tap flies the camera to the gift. Only a later tap while
                        // already there, once the gift is unlocked, opens it.
                        if (!AtGift) {
                            GoToGift();
                        } else {
                            if (CanTakeGift) {
                                TakeGift();
                            }
                        }
                    }
                }
            }
            // Each frame moves a deltaTime*5 fraction of the remaining angle, so the rotation
            // eases out rather than snapping back.
            transform.rotation = Quaternion.Lerp(transform.rotation, startRot, Time.deltaTime * 5);

            BackButton();
        }

        RotateWings();

        // The radio fades out while the mini game is open and fades back in elsewhere, easing
        // rather than switching.
        if (AtFlappy) {
            radio.volume = Mathf.Lerp(radio.volume, 0, Time.deltaTime);
        }
        else {
            radio.volume = Mathf.Lerp(radio.volume, 1, Time.deltaTime);

        }
    }

    void RotateWings() {
        TappyWings.Rotate(transform.up * Time.deltaTime * 600);
    }

    /// <summary>
    /// Works only from idle. It enables CameraHandler, a non-kinematic rigidbody and the constant
    /// force so the car view is driven by physics, and it swaps the main UI for the car buttons.
    /// </summary>
    void ActivateFreeRotation() {
        if (IsZoomedOut) {
            freeRotation = true;
            camHandler.enabled = true;
            rig.isKinematic = false;
            cForce.enabled = true;
            camAnim.SetTrigger("GoToCar");
            IsZoomedOut = false;
            uiAnim.SetTrigger("AllOut");
            uiAnim.SetTrigger("CarsIn");

            carMan.DisableUnWantedButtons();

            ToDoAnim.SetTrigger("TapOut");
        }
    }

    /// <summary>
    /// Reverses ActivateFreeRotation, except for the camera Animator, which GoToIdle triggers
    /// itself after calling this.
    /// </summary>
    void DeactivateFreeRotation() {
        freeRotation = false;
        camHandler.enabled = false;
        rig.isKinematic = true;
        cForce.enabled = false;
        uiAnim.SetTrigger("AllIn");
        uiAnim.SetTrigger("CarsOut");

        ToDoAnim.SetTrigger("TapIn");
    }


    public void GoToSettings() {
        if (IsZoomedOut) {
            camAnim.SetTrigger("GoToSettings");
            IsZoomedOut = false;
        }
    }

    public void GoToTasks() {
        if(IsZoomedOut) {
            camAnim.SetTrigger("GoToTasks");
            ToDoAnim.SetTrigger("PopUp");
            ToDoActive = true;
            IsZoomedOut = false;

            AdvertManager.adMan.ShowBanner();
        }
    }

    public void GoToShop() {
        if (IsZoomedOut) {
            camAnim.SetTrigger("GoToShop");
            IsZoomedOut = false;
            AtShop = true;
        }
    }

    public void GoToFloopy() {
        if (IsZoomedOut) {
            camAnim.SetTrigger("GoToFloopy");
            uiAnim.SetTrigger("CoinsOut");
            uiAnim.SetTrigger("TicketIn");
            IsZoomedOut = false;
            AtFlappy = true;

        }
    }

    public void GoToGift() {
        if (IsZoomedOut) {
            IsZoomedOut = false;
            AtGift = true;
            // Both UI calls run before the camera trigger, so the main UI clears as the camera
            // moves to the gift.
            menuUi.Click_UI();
            menuUi.All_UI_Out();
            camAnim.SetTrigger("Gift");
            // The free-gift button slides in only while the gift is still locked. An unlocked gift
            // is tapped directly.
            if(!CanTakeGift)
            menuUi.GiftButton(true);
        }
    }


    void HideToDo() {
        ToDoAnim.SetTrigger("Hide");
    }



    /// <summary>
    /// When Escape is pressed at a station, it restores the UI and the shown car and returns to
    /// idle. At idle, the first press opens the exit prompt and the second calls Exit(false), which
    /// dismisses the prompt rather than quitting.
    /// </summary>
    void BackButton() {

        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!IsZoomedOut) {
                menuUi.All_UI_In();
                menuUi.BackSound();
                carMan.ShowSelectedCar();
                GoToIdle();
            }
            else {
                if (!AtExit) {
                    AtExit = true;
                    menuUi.AskExit();
                }
                else {
                    menuUi.Exit(false);
                    AtExit = false;
                }
            }
        }
    }

    /// <summary>
    /// Lets the UI reset the exit toggle when the prompt is closed by a button, so the next Escape
    /// asks again.
    /// </summary>
    public void UnAtExit() {
        AtExit = false;
    }

    public void GoToIdle() {
        if (!IsZoomedOut) {

            camAnim.SetTrigger("GoToIdle");

            // The to-do panel and free rotation are checked as exclusive branches, since both
            // start only from idle.
            if (ToDoActive) {
                HideToDo();
                ToDoActive = false;
                AdvertManager.adMan.HideBanner();
            }
            else if (freeRotation) {
                DeactivateFreeRotation();
            }

            if (AtFlappy) {
                uiAnim.SetTrigger("CoinsIn");
                uiAnim.SetTrigger("TicketOut");
            }
            else if (AtGift) {
                if (!CanTakeGift)
                    menuUi.GiftButton(false);
            }


            // All station flags are cleared together, whichever station was active.
            AtGift = false;
            AtFlappy = false;
            AtShop = false;
            IsZoomedOut = true;
        }
    }

    void CheckGift() {
        // Drive time is a persisted counter. TakeGift resets it to 0, and
        // MenuUIManager.GiveFreeGift sets it to 999 to force an unlock.
        int driveTime = PlayerPrefs.GetInt("TotalDriveTime", 0);
        Debug.Log(driveTime);
        if(driveTime >= giftTime) {
            MakeGiftAvailable();
        } else {
            ShowGiftTime(driveTime);
        }
    }

    /// <summary>
    /// Unlocks the gift and hides the free-gift button, since no video is needed anymore.
    /// </summary>
    public void MakeGiftAvailable() {
        CanTakeGift = true;
        menuUi.giftHeaderT.text = "Free Gift";
        menuUi.giftText.text = string.Empty;
        ToDoAnim.SetTrigger("GiftBounce");
        menuUi.GiftButton(false);
    }

    /// <summary>
    /// With giftTime 60 and t 0, timeLeft is 60, which gives "01:00 MIN". With t 45 it is 15, which
    /// gives "00:15 MIN".
    /// </summary>
    void ShowGiftTime(int t) {
        int timeLeft = giftTime - t;
        int minute = timeLeft / 60;
        int seconds = timeLeft % 60;
        Debug.Log(minute);
        menuUi.giftHeaderT.text = "Drive More";
        menuUi.giftText.text = minute.ToString("00") + ":" + seconds.ToString("00") + " MIN";
    }


    /// <summary>
    /// Pays once. Clearing CanTakeGift and the drive counter relocks the gift, coins are saved
    /// right away, and the back button stays hidden until HideGiftDoubler runs. Particles start
    /// after 0.4 s and the double offer after 2 s.
    /// </summary>
    void TakeGift() {
        if (AtGift && CanTakeGift) {
            PlayerPrefs.SetInt("TotalDriveTime", 0);
            CanTakeGift = false;
            ToDoAnim.SetTrigger("OpenGift");
            Invoke("PlayGiftCoinPs", 0.4f);
            Bank.myBank.myMoney += 100;
            menuUi.UpdateCoinsText();
            ProgressManager.progress.SaveCoins();
            menuUi.BackDeActive();
            Invoke("ShowGiftDoubler", 2);
        }
    }

    void ShowGiftDoubler() {
        menuUi.Gift2x(true);
    }

    /// <summary>
    /// Only the gift2x flag is set, so when the video finishes AdvertManager calls GiveGift2x on
    /// the menu UI.
    /// </summary>
    public void DoubleGiftCoins() {
        AdvertManager.adMan.ShowNonSkippableVideo(false, false, false, true);
    }

    public void HideGiftDoubler(){
        // The drive counter was just reset, so ShowGiftTime(0) shows the full wait again.
        ShowGiftTime(0);
        menuUi.GiftButton(true);
        menuUi.Gift2x(false);
        menuUi.BackActive();
    }

    void PlayGiftCoinPs() {
        giftCoinPs.Play();
        menuUi.CoinRainSound();
    }

}
