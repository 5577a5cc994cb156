/*
 * Owns the menu's screen UI through one Animator with triggers for panel changes, along with texts
 * for coins, tickets, tasks, prices and gift state, stat sliders that ease toward target values,
 * and one AudioSource for one-shot sounds. At Start it registers with AdvertManager, so finished
 * rewarded videos reach GiveFreeGift, GiveGift2x or GiveFreeTicket. MenuManager sets menuMan.
 * Daily task rows come from TaskManager, and each ticket claim is saved per row in PlayerPrefs. A
 * rating dialog is a small state machine built on two flags, and it pays 300 coins when the store
 * is opened while online.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuUIManager : MonoBehaviour {

    public Slider speedSlider;
    public Slider accSlider;
    public Slider steerSlider;
    public Slider brakeSlider;
    public Slider resolutionSlider;
    public float slidingSpeed = 3;

    public float speed;
    public float acc;
    public float steer;
    public float brake;

    public Text selectBuy;
    public Text coinsText;
    public Text ticketText;
    public Text ticketNotif;
    public Text floopyText;
    public Text longestDistText;
    public Text carNameText;
    public Text carSpecialtyText;
    public Text giftText;
    public Text giftHeaderT;
    public Text[] tasks;
    public Text[] taskProgs;
    public Text[] prices;

    public GameObject[] ticks;
    public GameObject[] ticketButtons;
    public GameObject backbutton;
    public GameObject ratingsButton;
    
    Animator anim;
    public Transform ring;

    AudioSource aud;
    public AudioClip click;
    public AudioClip jump;
    public AudioClip floopyPipe;
    public AudioClip floopyStart;
    public AudioClip floopyDie;
    public AudioClip coinRain;
    public AudioClip buy;
    public AudioClip carNav;
    public AudioClip back;
    public AudioClip ticketCollect;
    public AudioClip play;
    public AudioClip selectsound;
    public AudioClip wobble;
    public AudioClip pop;

    public ParticleSystem ticketPs;

    public MenuManager menuMan;

    /// <summary>
    /// id is a task row index into ticketButtons, ticks and taskProgs. The "ticketTaken"+id key
    /// stops UpdateTaskText from showing that button again.
    /// </summary>
    public void CollectTicket(int id) {
        ticketButtons[id].SetActive(false);
        Bank.myBank.myTickets++;
        UpdateTicketText();
        ProgressManager.progress.SaveCoins();
        PlayerPrefs.SetInt("ticketTaken" + id, 1);
        PlayTicketPs();

        bool[] done = TaskManager.tasker.CheckTaskProgress();

        // Once all three rows are done, it stores 99 under TaskDay, reloads the task texts, and
        // puts every row back to showing progress instead of a tick.
        if(done[0] && done[1] && done[2]) {
            Debug.Log("ALL");
            PlayerPrefs.SetInt("TaskDay", 99);
            UpdateTaskText();
            for (int i = 0; i < 3; i++) {
                taskProgs[i].gameObject.SetActive(true);
                ticks[i].SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start () {

        anim = GetComponent<Animator>();
        // The UI animations play on unscaled time, so they still run when Time.timeScale is 0.
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        aud = GetComponent<AudioSource>();
        // Registers this instance as the target of AdvertManager's rewarded-video callbacks. adMan
        // is assigned in AdvertManager.Awake.
        AdvertManager.adMan.menuUi = this;

        UpdateTaskText();
        UpdateTicketText();
        Invoke("UpdateCoinsText", 0.3f);
        UpdateHighScoreText();

        SetPrices();

    }

    /// <summary>
    /// prices must have at least as many entries as the strings Purchaser returns, or the loop
    /// indexes past its end.
    /// </summary>
    void SetPrices() {
        string[] priceTexts = Purchaser.purchaseMan.GetPricesText();

        for (int i = 0; i < priceTexts.Length; i++) {
            prices[i].text = priceTexts[i];
        }
    }
	
	// Update is called once per frame
	void Update () {

        // Each slider closes a deltaTime*slidingSpeed fraction of its gap every frame. At 60 fps
        // with speed 3, that is about 5% per frame.
        speedSlider.value = Mathf.Lerp(speedSlider.value, speed, Time.deltaTime * slidingSpeed);
        steerSlider.value = Mathf.Lerp(steerSlider.value, steer, Time.deltaTime * slidingSpeed);
        accSlider.value = Mathf.Lerp(accSlider.value, acc, Time.deltaTime * slidingSpeed);
        brakeSlider.value = Mathf.Lerp(brakeSlider.value, brake, Time.deltaTime * slidingSpeed);

        if (ring != null) {
            ring.Rotate(transform.up * 200 * Time.deltaTime);
        }
    }


    /// <summary>
    /// Row i shows task type firstType+i. The type wraps to 0 only when it equals TotalTaskTypes
    /// exactly, and row 2 is forced to type 1 when firstType is 2. For example, with 3 types and
    /// firstType 2, the rows get types 2, 0 and 1.
    /// </summary>
    public void UpdateTaskText() {
        string[] texts = TaskManager.tasker.InitTasks();
        bool[] taskChecks = TaskManager.tasker.CheckTaskProgress();

        int firstType = PlayerPrefs.GetInt("DailyTaskType" + 0);

        for (int i = 0; i < texts.Length; i++) {

            int type = firstType + i;

            if (type == TaskManager.tasker.TotalTaskTypes) {
                type = 0;
            }

            if(i == 2 && firstType == 2) {
                type = 1;
            }

            tasks[i].text = texts[i];
            taskProgs[i].text = TaskManager.tasker.GiveTaskProgressText(i, type);

            // A finished row swaps its progress text for a tick. Its ticket button appears only if
            // that row's ticket was never claimed.
            if (taskChecks[i]) {
                if (PlayerPrefs.GetInt("ticketTaken" + i, 0) == 0) {
                    ticketButtons[i].SetActive(true);
                }
                taskProgs[i].gameObject.SetActive(false);
                ticks[i].SetActive(true);
            }
        }
    }

    void UpdateHighScoreText() {
        // With no stored record, this reads 0 and shows "0 KM".
        longestDistText.text = PlayerPrefs.GetInt("longestDist") + " KM";
    }

    public void UpdateSelectButton(string text_) {
        selectBuy.text = text_;
    }

    public void UpdateCoinsText() {
        coinsText.text = Bank.myBank.myMoney.ToString();
    }

    public void UpdateTicketText() {
        ticketText.text = Bank.myBank.myTickets.ToString();
        // The notification badge mirrors the ticket count text.
        ticketNotif.text = ticketText.text;
    }

    public void All_UI_In() {
        anim.SetTrigger("AllIn");
    }

    public void All_UI_Out() {
        anim.SetTrigger("AllOut");
    }

    public void GiftButton(bool show) {
        if (show) {
            anim.SetTrigger("FreeGiftIn");

        } else {
            anim.SetTrigger("FreeGiftOut");
        }
    }

    public void Gift2x(bool show) {
        if (show) {
            anim.SetTrigger("Gift2xIn");
            
        } else {
            anim.SetTrigger("Gift2xOut");
        }
    }

    public void UpdateFloopyText(int score) {
        floopyText.text = score.ToString();
    }

    public void MoreGames() {
        Application.OpenURL("https://apps.example/developer");
    }



    // SOUNDS

    public void Click_UI() {
        aud.PlayOneShot(click);
    }
    public void Click_Settings() {
        aud.PlayOneShot(click);
    }
    public void JumpSound() {
        aud.PlayOneShot(jump);
    }
    public void PipeSound() {
        aud.PlayOneShot(floopyPipe);
    }
    public void FloopyStartSound() {
        aud.PlayOneShot(floopyStart);
    }
    public void SelectSound() {
        aud.PlayOneShot(selectsound);
    }
    public void FloopyDieSound() {
        aud.PlayOneShot(floopyDie);
    }
    public void CoinRainSound() {
        aud.PlayOneShot(coinRain);
    }
    public void CarNavButtonSound() {
        aud.PlayOneShot(carNav);
    }
    public void BuySound() {
        aud.PlayOneShot(buy);
    }
    public void BackSound() {
        aud.PlayOneShot(back);
    }
    public void PlaySound() {
        PlayerMaker.pMaker.PlayGlobalSound(play);
    }
    public void TicketCollectSound() {
        aud.PlayOneShot(ticketCollect);
    }
    public void WobbleSound() {
        aud.PlayOneShot(wobble);
    }


    void PlayTicketPs() {
        ticketPs.Play();
    }

    public void AskExit() {
        anim.SetTrigger("Exit");
        HideMainUI();
    }

    /// <summary>
    /// Passing true quits the application. Passing false plays the dismiss animation and brings the
    /// main UI back.
    /// </summary>
    public void Exit(bool quit) {
        if(quit)
            Application.Quit();
        else {
            anim.SetTrigger("DontExit");
            ShowMainUI();
        }
    }

    /// <summary>
    /// Shows the rating button only after the player owns more cars than MinCars, which defaults to
    /// 1, and has not rated yet. The feedback path raises MinCars to the current count, so the
    /// button returns after one more car is bought.
    /// </summary>
    public void ShowRatingsButton() {
        int minCars = PlayerPrefs.GetInt("MinCars", 1);
        if(menuMan.carMan.totalBoughtCars > minCars) {
            int hasRated = PlayerPrefs.GetInt("HasRated", 0);
            if (hasRated == 1) {
                return;
            } else {
                ratingsButton.SetActive(true);
            }
        }
    }

    public void HideRatingsButton() {
        ratingsButton.SetActive(false);
    }

    /// <summary>
    /// Requests a fixed web page with the legacy WWW class and waits for it to finish. Any error
    /// counts as offline, and the result goes to the callback.
    /// </summary>
    IEnumerator checkInternetConnection(System.Action<bool> action) {
        WWW www = new WWW("http://google.com");
        yield return www;
    if (www.error != null) {
            action(false);
        } else {
            action(true);
        }
    }

    /// <summary>
    /// State for the rating dialog. playerLikestheGame means the rating prompt is showing,
    /// asking4Feedback means the feedback prompt is showing, and both false means the first
    /// question is showing.
    /// </summary>
    bool playerLikestheGame = false;
    bool asking4Feedback = false;
    bool IsConnectedToInternet;

    public void AskHavingFun() {
        playerLikestheGame = false;
        asking4Feedback = false;
        menuMan.CanInteract = false;
        anim.SetTrigger("ShowFun");
        HideMainUI();

        // The connection check runs while the dialog is open. Until it finishes,
        // IsConnectedToInternet keeps the value from any earlier check.
        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected) {
                IsConnectedToInternet = true;

            } else {
                IsConnectedToInternet = false;
            }
        }));
    }

    void HideHavingFun() {
        anim.SetTrigger("HideFun");
        ShowMainUI();
        menuMan.CanInteract = true;
    }

    /// <summary>
    /// Sends mail only when the player hasn't said they like the game. The EmailSender must be on
    /// this same object.
    /// </summary>
    public void SendMaiL() {
        if (!playerLikestheGame) {
            GetComponent<EmailSender>().SendEmail();
        }
    }

    /// <summary>
    /// On the feedback prompt, this sends mail, raises MinCars and closes. On the first question,
    /// it moves to the rating prompt. On the rating prompt, it opens the store.
    /// </summary>
    public void I_Love_It() {
        if (asking4Feedback) {
            SendMaiL();
            PlayerPrefs.SetInt("MinCars", menuMan.carMan.totalBoughtCars);
            HideHavingFun();
        } else {
            if (!playerLikestheGame) {
                playerLikestheGame = true;
                AskForRating();
            } else {
                SendToStore();
            }
        }
    }

    /// <summary>
    /// On the first question, this moves to the feedback prompt. On the rating or feedback prompt,
    /// it closes the dialog.
    /// </summary>
    public void I_Hate_It() {
        if (playerLikestheGame) {
            HideHavingFun();
        }
        if (!asking4Feedback) {
            if (!playerLikestheGame) {
                AskForFeedback();
                asking4Feedback = true;
            }
        }

        else if (asking4Feedback) {
            HideHavingFun();
        }
    }

    public void AskForRating() {
        anim.SetTrigger("Ask4Rating");
    }

    public void AskForFeedback() {
        anim.SetTrigger("Ask4Feedback");
    }

    /// <summary>
    /// The 300-coin reward and the HasRated mark apply only if the last connection check succeeded.
    /// Otherwise only a message animation plays and the dialog stays open.
    /// </summary>
    public void SendToStore() {
        if (IsConnectedToInternet) {
            Bank.myBank.myMoney += 300;
            ProgressManager.progress.SaveCoins();
            UpdateCoinsText();

            PlayerPrefs.SetInt("HasRated", 1);

            Application.OpenURL("https://apps.example/details?id=com.example.crossybrakes");
            HideHavingFun();
            HideRatingsButton();
        } else {
            anim.SetTrigger("ShowMessage");
        }
    }

    /// <summary>
    /// The back button comes back 0.2 s after the main UI starts sliding in.
    /// </summary>
    public void ShowMainUI() {
        anim.SetTrigger("AllIn");
        Invoke("BackActive", 0.2f);
        
    }

    public void HideMainUI() {
        anim.SetTrigger("AllOut");
        backbutton.SetActive(false);
    }

    public void BackActive() {
        backbutton.SetActive(true);
    }

    public void BackDeActive() {
        backbutton.SetActive(false);
    }

    public void ShowLeaderBoard() {
        PlayServices.serv.OpenLeaderBoard();
    }

    public void GetFreeTicket() {
        AdvertManager.adMan.ShowNonSkippableVideo(false, true, false, false);
    }

    /// <summary>
    /// Random.Range(0, 100) on ints returns 0 to 99, so values 0 to 19 give a 20% chance of 2
    /// tickets instead of 1.
    /// </summary>
    public void GiveFreeTicket() {
        if(Random.Range(0, 100) < 20) {
            Bank.myBank.myTickets += 2;
        } else {
            Bank.myBank.myTickets += 1;
        }
        
        UpdateTicketText();
        ProgressManager.progress.SaveCoins();
    }

    public void GetFreeGift() {
        AdvertManager.adMan.ShowNonSkippableVideo(true, false, false, false);
    }

    /// <summary>
    /// Unlocks the gift now and stores 999 seconds of drive time, so CheckGift also finds it
    /// unlocked on the next menu start while giftTime is at most 999.
    /// </summary>
    public void GiveFreeGift() {
        menuMan.MakeGiftAvailable();
        PlayerPrefs.SetInt("TotalDriveTime", 999);
    }

    /// <summary>
    /// Adds 150 coins on top of the gift's 100, saves them, then has MenuManager relock the display
    /// and restore the back button.
    /// </summary>
    public void GiveGift2x() {
        Bank.myBank.myMoney += 150;
        UpdateCoinsText();
        ProgressManager.progress.SaveCoins();
        menuMan.HideGiftDoubler();
    }
}
