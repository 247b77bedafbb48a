/*
 * Runs the game's ad and reward flows from a scene singleton. Awake sets up the native bridge, and
 * Start shows an interstitial and the banner. Each public Watch method reports a click event,
 * stores one of this class's private methods in Nativebridge.rewardCallback, and then asks for a
 * rewarded video. The bridge runs that stored method once the reward arrives and then clears it.
 * The reward methods add 300 gold to the "G" PlayerPrefs value and refresh the UICtl gold
 * displays, or add a repair tool and repair the car.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so Instance returns the most recently woken AdManager.
    /// </summary>
    private static AdManager _instance;
    public static AdManager Instance
    {
        get { return _instance; }
    }

    public GameObject WARM;
    void Awake()
    {
        _instance = this;
        // Init has to run before Start's ad calls, because on Android they go through the activity
        // that Init fetches.
        Nativebridge.Instance.Init();
    }

    void Start()
    {
        Nativebridge.Instance.ShowInterstitialAd();
        Nativebridge.Instance.ShowBanner(true);
    }

    public void HideBanner()
    {
        Nativebridge.Instance.ShowBanner(false);
    }
    public void StartGaneReport()
    { 
        EventParams eventParams = new EventParams(Data.Menu, "menu_startgame", "0");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams);
    }
    //在没钱界面看广告加钱
    public void WatchAdToAddMoney_InNomoney()
    { 
        //在没钱界面，点击观看视频获得300金币
        EventParams eventParams = new EventParams(Data.NoMoneyUI, Data.ClickVedio_AddMoney, "1");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams);
        // The callback has to be set before ShowRewardedVideoAd, because outside Android and iOS
        // the bridge invokes it inside that same call.
        Nativebridge.Instance.rewardCallback = RealWatchAdGetMoney_InNoMoney;
        Nativebridge.Instance.ShowRewardedVideoAd();
    }
    void RealWatchAdGetMoney_InNoMoney()
    {
        // The new total is computed from Data.GoldNumber, so a value of 120 stores 420 under "G";
        // the UI refresh calls come after this write.
        PlayerPrefs.SetInt("G", Data.GoldNumber + 300);
        // The WARM object is hidden only after the reward has been granted.
        WARM.SetActive(false);
        UICtl.Instance.UpdateGoldNumberText();
        UICtl.Instance.UpdateGoldNumber_GameScene();
        //在没钱界面，看完视频获得300金币
        EventParams eventParams = new EventParams(Data.NoMoneyUI, Data.WatchVedio_AddMoney_Success, "1");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams);
        UICtl.Instance.ShowTip(300);
    }

    //回到主界面看广告加钱
    public void WatchAdToAddMoneyDirect()
    {
        // 开始界面，点击看视频直接得300金币
        EventParams eventParams = new EventParams(Data.Menu, "menu_jiajinbi_video", "1");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams);
        Nativebridge.Instance.rewardCallback = RealWatchAdGetDirect;
        Nativebridge.Instance.ShowRewardedVideoAd();
    }
    void RealWatchAdGetDirect()
    {
        EventParams eventParams = new EventParams(Data.Menu, "menu_jiajinbi_video_success", "1");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams); 
        PlayerPrefs.SetInt("G", Data.GoldNumber + 300);
        UICtl.Instance.UpdateGoldNumberText();
        UICtl.Instance.UpdateGoldNumber_GameScene();
        UICtl.Instance.ShowTip(300);
    }

    //看广告修理
    public void WatchAdToAddRepairTool()
    { 
        //修理界面点击看视频修理
        EventParams eventParams = new EventParams("fail", "fail_AddRepair", "1");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams);

        Nativebridge.Instance.rewardCallback = WatchAdAddRepair;
        Nativebridge.Instance.ShowRewardedVideoAd();
    }

    void WatchAdAddRepair()
    {
        //在失败界面，点击修理按钮，并且看完视频获得修车
        EventParams eventParams = new EventParams("fail", "fail_AddRepair_success", "1");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, eventParams);
        // Finds the GameCtl among Data.Instance.Manager's children and calls AddTool(0) before
        // UICtl repairs the car.
        Data.Instance.Manager.GetComponentInChildren<GameCtl>().AddTool(0);
        UICtl.Instance.RepairCar();
    }
}
