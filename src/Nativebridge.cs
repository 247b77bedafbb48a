/*
 * Singleton created on first use that survives scene loads and passes ad, tip, language and
 * analytics calls to the Android activity by method name. On Android, Init must run first, because
 * every call goes through currentActivity. On the other platforms most calls only write a log
 * line. Outside Android and iOS, ShowRewardedVideoAd runs Callback_RewardAd at once. Rewarded
 * flows share the single rewardCallback slot: a caller fills it and shows a video, and
 * Callback_RewardAd runs the callback and then clears it. The three event structs are turned into
 * JSON with JsonUtility and sent along with an event name.
 */
using UnityEngine;

public class Nativebridge : MonoBehaviour
{
    static Nativebridge nativebridge;
    public delegate void rewardCallback_Delegate();
    public AndroidJavaClass  ajc;
    public AndroidJavaObject currentActivity;
    public static float PlayTimeSinceAd=0f;
    /// <summary>
    /// There is only one slot, so a second request made before the first reward arrives replaces
    /// the first callback.
    /// </summary>
    public rewardCallback_Delegate rewardCallback;
    public static Nativebridge Instance
    {
        get
        {
            // Checked a second time inside the lock so that only one GameObject is created;
            // DontDestroyOnLoad keeps that same instance across scene changes.
            if (nativebridge == null)
            {
                lock (syncObject)
                {
                    if (nativebridge == null)
                    {
                        GameObject go = new GameObject("Nativebridge");
                        nativebridge = go.AddComponent<Nativebridge>();
                        DontDestroyOnLoad(go);
                    }
                }
            }

            return nativebridge;
        }
    }

    /// <summary>
    /// Defaults to ANDROID; the immediate-reward path runs only when this is set to something other
    /// than ANDROID or IOS.
    /// </summary>
    public Platforms platform = Platforms.ANDROID;
    private static readonly object syncObject = new object();
    Nativebridge()
    {

    }
    public void Init()
    {
        Debug.Log("-------nativebridge--------->>init nativebridge");
        if (this.platform == Platforms.ANDROID)
        {
            ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        else if (this.platform == Platforms.IOS)
        {
            Debug.Log("IOS not support");
        }
        else
        {
            Debug.Log("*********Editor*********");
        }
    }

    public void ShowBanner(bool show)
    {
        Debug.Log("-------nativebridge--------->>ShowBanner:" + show);
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("showBannerAd_JALBEVIA", show);
        }
    }

    public void ShowRectAd(bool show)
    {
        Debug.Log("-------nativebridge--------->>ShowRectAd:" + show);
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("showRectAd_JALBEVIA", show);
        }
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("-------nativebridge--------->>ShowInterstitialAd");
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("showInterstitialAd_JALBEVIA");
        }
    }

    public void ShowRewardedVideoAd()
    {
        Debug.Log("-------nativebridge--------->>ShowRewardedVideoAd");
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("showRewardedVideoAd_JALBEVIA");
        }
        else if (this.platform != Platforms.IOS)
        {
            Callback_RewardAd();
        }
    }

    /// <summary>
    /// With no callback set this only logs. The slot is cleared after the call, so each registered
    /// callback fires at most once.
    /// </summary>
    public void Callback_RewardAd()
    {
        Debug.Log("-------nativebridge--------->>Callback_RewardAd");
        if (null != this.rewardCallback)
        {
            this.rewardCallback();
        }

        // Clearing happens after the callback returns, so a callback that registers a new callback
        // has that new one wiped here.
        this.rewardCallback = null;
    }

    public void ShowTips(string msg)
    {
        Debug.Log("-------nativebridge--------->>ShowTips");
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("showTips_JALBEVIA", msg);
        }
    }

    /// <summary>
    /// Returns false on every platform except Android.
    /// </summary>
    public bool IsEnglish()
    {
        Debug.Log("-------nativebridge--------->>IsEnglish");
        if (this.platform == Platforms.ANDROID)
        {
            return this.currentActivity.Call<bool>("isEnglish_JALBEVIA");
        }
        else if (this.platform == Platforms.IOS)
        {
            return false;
        }
        else
        {
            return false;
        }
    }
    //报点
    public void ReportAnalytics(string eventName, EventParams obj)
    {
        Debug.Log("-------nativebridge--------->>ReportAnalytics");
        if (this.platform == Platforms.ANDROID)
        {
            // JsonUtility writes public fields, so the JSON keys are the field names, for example
            // page, btn_name and btn_type for EventParams.
            this.currentActivity.Call("postMessage_JALBEVIA", eventName, JsonUtility.ToJson(obj));
        }
    }

    //报点
    public void ReportAnalytics(string eventName, EventParams_2 obj)
    {
        Debug.Log("-------nativebridge--------->>ReportAnalytics");
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("postMessage_JALBEVIA", eventName, JsonUtility.ToJson(obj));
        }
    }

    public void ReportAnalytics(string eventName, EventParams_3 obj)
    {
        Debug.Log("-------nativebridge--------->>ReportAnalytics");
        if (this.platform == Platforms.ANDROID)
        {
            this.currentActivity.Call("postMessage_JALBEVIA", eventName, JsonUtility.ToJson(obj));
        }
    }
}
//结构体声明
public struct EventParams
{
    public string page;
    public string btn_name;
    public string btn_type;

    public EventParams(string _page,string _btn_name,string _btn_type)
    {
        page = _page;
        btn_name = _btn_name;
        btn_type = _btn_type;
    }
}
public struct EventParams_2
{
    public string EventName;
    public string Page;
    public string CarNo;
    /// <summary>
    /// BuyCar fills CarNo with Data.CarNo + 1 as a string, so the car numbers in reports start at
    /// 1.
    /// </summary>
    public EventParams_2(string _EventName, string _Page, string _CarNo)
    {
        EventName = _EventName;
        Page = _Page;
        CarNo = _CarNo;
    }
}
public struct EventParams_3
{
    public string EventName;
    public string Page;
    public EventParams_3(string _EventName, string _Page)
    {
        EventName = _EventName;
        Page = _Page;
    }
}
