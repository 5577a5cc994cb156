using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdvertManager : MonoBehaviour, IRewardedVideoAdListener {

    public static AdvertManager adMan;

    public bool testing;

    public int rewardCoins = 20;

    bool IsAdFree;

    bool giveGift;
    bool giveTickets;
    bool give2xCoins;
    bool gift2x;

    public MenuUIManager menuUi;

    void Awake() {
        adMan = this;
    }

    void Start() {
        string appKey = null;
#if UNITY_ANDROID
        appKey = "YOUR_APPODEAL_ANDROID_APP_KEY";
#elif UNITY_IPHONE
    appKey = "YOUR_APPODEAL_IOS_APP_KEY";
#else
    appKey = "";
#endif
    Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.setTesting(testing);

        int b2 = PlayerPrefs.GetInt("IsAdFree", 0);

        if (b2 == 0) {
            IsAdFree = false;
        } else {
            IsAdFree = true;
        }
    }

    public void ShowBanner() {
        if (!IsAdFree) {
            Appodeal.show(Appodeal.BANNER_BOTTOM);
        }
    }

    public void HideBanner() {
        if (!IsAdFree) {
            Appodeal.hide(Appodeal.BANNER_BOTTOM);
        }
    }

    public void ShowNonSkippableVideo(bool giveGift_, bool giveTicket_ , bool doubleCoins_, bool gift2x_) {
        this.giveGift = giveGift_;
        this.giveTickets = giveTicket_;
        this.give2xCoins = doubleCoins_;
        this.gift2x = gift2x_;

        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public void ShowInterstitial() {
        if (!IsAdFree) {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public void onRewardedVideoLoaded() {
        print("Video loaded");
    }

    public void onRewardedVideoFailedToLoad() {
        print("Video failed");
    }

    public void onRewardedVideoShown() {
        print("Video shown");
    }

    public void onRewardedVideoClosed() {
        print("Video closed");
    }

    public void onRewardedVideoFinished(int a, string s) {
        if (giveGift) {
            menuUi.GiveFreeGift();
        } else if (gift2x) {
            menuUi.GiveGift2x();
        } else if (giveTickets) {
            menuUi.GiveFreeTicket();
        } else if (give2xCoins) {
            UIManager.uiMan.Give2xCoins();
        }

        giveGift = false;
        giveTickets = false;
        give2xCoins = false;
    }
}
