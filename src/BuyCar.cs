using UnityEngine;

/// <summary>
/// Unlocks a shop car after enough rewarded videos; watch counts and thresholds are stored as one
/// digit per car.
/// </summary>
public class BuyCar : MonoBehaviour
{
    public void ClickBuyCar()
    {
        //看视频之前，按钮点击事件
        EventParams_2 eventParams = new EventParams_2("ClickVedio_UnLockCar", "shop", (Data.CarNo + 1).ToString());
        Debug.Log("解锁第" + (Data.CarNo + 1).ToString() + "辆车");
        Nativebridge.Instance.ReportAnalytics("Video_Event", eventParams);
        Nativebridge.Instance.rewardCallback = Buy;
        Nativebridge.Instance.ShowRewardedVideoAd();
    }

    public void Buy()
    {
        //看完视频的事件
        EventParams_2 eventParams = new EventParams_2("WatchVedio_UnlockCar_Success", "shop", (Data.CarNo + 1).ToString());
        Nativebridge.Instance.ReportAnalytics("Video_Event", eventParams);
        string LCLT1 = PlayerPrefs.GetString("LCC");
        // Each car index maps to one character of "LCC"; the digit there is the number of videos
        // already watched for that car.
        int i = int.Parse(LCLT1.Substring(Data.CarNo, 1));
        // A count of 9 becomes "10", which widens the string and shifts every later car's digit.
        i = i + 1;
        int LCLT1_Lenght = LCLT1.Length;
        string LCLT1_d = LCLT1.Substring(0, Data.CarNo);
        // Rebuilds the string with only this car's digit replaced; for "0120" and car 2 the result
        // is "0130".
        string LCLT1_h = LCLT1.Substring(Data.CarNo + 1, LCLT1_Lenght - 1 - Data.CarNo);
        PlayerPrefs.SetString("LCC", LCLT1_d + i.ToString() + LCLT1_h);
        Debug.Log(PlayerPrefs.GetString("LCC"));
        // "LC" holds, per car, the number of videos needed to unlock it; unlocking happens only on
        // an exact match.
        int b = int.Parse(PlayerPrefs.GetString("LC").Substring(Data.CarNo, 1));
        if (i == b)
        {
            Debug.Log("解锁车");
            string LCLT = PlayerPrefs.GetString("LockCar");
            Debug.Log(LCLT);
            string LCLT_d = LCLT.Substring(0, Data.CarNo);
            // Uses the "LCC" length for the tail, so "LockCar" has to be the same length as "LCC".
            string LCLT_h = LCLT.Substring(Data.CarNo + 1, LCLT1_Lenght - 1 - Data.CarNo);
            PlayerPrefs.SetString("LockCar", LCLT_d + i.ToString() + LCLT_h);

            EventParams_2 eventParams_ = new EventParams_2("WatchVedio_UnlockCar_Success", "shop", (Data.CarNo + 1).ToString());
            Nativebridge.Instance.ReportAnalytics("Video_Event", eventParams_);
        }
        // Refreshes the shop so the new count or unlocked car is shown.
        UICtl.Instance.ReadyPanel.GetComponent<Switchover>().ShowCars();
    }
}
