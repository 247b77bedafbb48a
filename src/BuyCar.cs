/*
 * Unlocks a car after the player watches a set number of rewarded videos. ClickBuyCar reports the
 * click and registers Buy as the reward callback. Buy adds one to the digit at index Data.CarNo in
 * the "LCC" string and compares it with the digit required in "LC". When they match, it writes the
 * count into the ShowCar.LockCAR string. It then refreshes the shop's car list.
 */
using UnityEngine;

public class BuyCar : MonoBehaviour
{
    public void ClickBuyCar()
    {
        //看视频之前，按钮点击事件
        EventParams_2 eventParams = new EventParams_2(Data.ClickVedio_UnLockCar, "shop", (Data.CarNo + 1).ToString());
        Debug.Log("解锁第" + (Data.CarNo + 1).ToString() + "辆车");
        Nativebridge.Instance.ReportAnalytics(Data.VideoEvent, eventParams);
        Nativebridge.Instance.rewardCallback = Buy;
        Nativebridge.Instance.ShowRewardedVideoAd();
    }

    public void Buy()
    {
        //看完视频的事件
        EventParams_2 eventParams = new EventParams_2(Data.WatchVedio_UnlockCar_Success, "shop", (Data.CarNo + 1).ToString());
        Nativebridge.Instance.ReportAnalytics(Data.VideoEvent, eventParams);
        string VideoCounts = PlayerPrefs.GetString("LCC");
        // Each car owns a single character position. With LCC "0210" and CarNo 1, the count 2
        // becomes 3 and the string is stored as "0310".
        int Watched = int.Parse(VideoCounts.Substring(Data.CarNo, 1));
        Watched = Watched + 1;
        int VideoCounts_Length = VideoCounts.Length;
        string VideoCounts_Head = VideoCounts.Substring(0, Data.CarNo);
        string VideoCounts_Tail = VideoCounts.Substring(Data.CarNo + 1, VideoCounts_Length - 1 - Data.CarNo);
        PlayerPrefs.SetString("LCC", VideoCounts_Head + Watched.ToString() + VideoCounts_Tail);
        Debug.Log(PlayerPrefs.GetString("LCC"));
        int Needed = int.Parse(PlayerPrefs.GetString("LC").Substring(Data.CarNo, 1));
        if (Watched == Needed)
        {
            Debug.Log("解锁车");
            string LockState = PlayerPrefs.GetString(ShowCar.LockCAR);
            Debug.Log(LockState);
            string LockState_Head = LockState.Substring(0, Data.CarNo);
            // The tail length here is taken from the LCC string's length, so the lock string must
            // be the same length as LCC.
            string LockState_Tail = LockState.Substring(Data.CarNo + 1, VideoCounts_Length - 1 - Data.CarNo);
            PlayerPrefs.SetString(ShowCar.LockCAR, LockState_Head + Watched.ToString() + LockState_Tail);

            EventParams_2 eventParams_ = new EventParams_2(Data.WatchVedio_UnlockCar_Success, "shop", (Data.CarNo + 1).ToString());
            Nativebridge.Instance.ReportAnalytics(Data.VideoEvent, eventParams_);
        }
        // This refresh runs after every watched video, whether or not the car was unlocked.
        UICtl.Instance.ReadyPanel.GetComponent<Switchover>().ShowCars();
    }
}
