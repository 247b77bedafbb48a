/*
 * Drives the car selection screen: stepping forward or back through seven cars, it updates three
 * stat bars, swaps the buy and play buttons by a per-car lock flag kept in PlayerPrefs, shows a
 * watched-over-needed video count for locked cars, and turns the display model to that car's
 * angle. All per-car data lives in parallel seven-entry lists and seven-character PlayerPrefs
 * strings indexed by Data.CarNo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowCar : MonoBehaviour
{
    //展示界面	展示第二种车
    //旋转角度 0、51.5、101、152.5、203.34、255.7、-52.83
    public List<float> CarAngel = new List<float>() { 0, 51.5f, 101, 152.5f, 203.34f, 255.7f, -52.83f };
    ///生命值	1/3    1/1  1/1  2/3  2/3   3/3   3/3
    public List<int> CarLife = new List<int>() { 1, 1, 1, 2, 2, 3, 3 };
    //加速度		一格	两格	两格	两格	三格	两格	两格
    public List<int> CarAccaleration = new List<int>() { 1, 2, 2, 2, 3, 2, 2 };
    //刹车度		一格	一格	两格	三格	两格	两格	三格
    public List<int> CarDeceleration = new List<int>() { 1, 1, 2, 3, 2, 2, 3 };

    public Image Slider_Life;
    public Image Slider_Accaleration;
    public Image Slider_Deceleration;
    public GameObject CarF;

    public const string LockCAR = "LockCar";
    public GameObject BuyButton;
    public GameObject PlayButton;
    /// <summary>
    /// Defaults are written only when a key is missing, so saved unlocks and video counts survive
    /// restarts; each string holds one character per car.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey(LockCAR))
        {
            //初始化锁止汽车
            PlayerPrefs.SetString(LockCAR, "CAAAAAA");
        }
        if (!PlayerPrefs.HasKey("LC"))
        {
            //初始化需要观看的视频数量
            PlayerPrefs.SetString("LC", "0111223");
        }
        if (!PlayerPrefs.HasKey("LCC"))
        {
            //初始化已观看的视频数量
            PlayerPrefs.SetString("LCC", "0000000");
        }
    }
    /// <summary>
    /// The wrap check and indexing below read Data.CarNo after the write, so they depend on it
    /// returning the stored CarNo value.
    /// </summary>
    public void ShowNextCar()
    {
        //选择下一辆车
        PlayerPrefs.SetInt("CarNo", Data.CarNo + 1);
        // Stepping past the last car wraps around: 6 becomes 7, which is replaced by 0.
        if (Data.CarNo == 7)
        {
            PlayerPrefs.SetInt("CarNo", 0);
        }
        // Each stat is out of three, so a value of 2 fills 0.667 of the bar and 3 fills it.
        Slider_Life.fillAmount = (1f / 3) * CarLife[Data.CarNo];
        Slider_Accaleration.fillAmount = (1f / 3) * CarAccaleration[Data.CarNo];
        Slider_Deceleration.fillAmount = (1f / 3) * CarDeceleration[Data.CarNo];
        //锁车查看
        string LockState = PlayerPrefs.GetString(LockCAR);
        //如果状态是锁车状态，就显示播放和按钮
        if (LockState.Substring(Data.CarNo, 1).Equals("A"))
        {
            BuyButton.SetActive(true);
            PlayButton.SetActive(false);
            //播放视频数量
            Switchover script = UICtl.Instance.ReadyPanel.GetComponent<Switchover>();
            script.VedioUI.SetActive(true);
            Text Number = script.VedioUI.transform.GetChild(0).GetComponent<Text>();
            //读取LCC + LC
            string CurrentVideoNumber = PlayerPrefs.GetString("LCC").Substring(Data.CarNo, 1);
            string CurrentNeedNumber = PlayerPrefs.GetString("LC").Substring(Data.CarNo, 1);
            Number.text = CurrentVideoNumber + "/" + CurrentNeedNumber;

        }
        else
        {
            BuyButton.SetActive(false);
            PlayButton.SetActive(true);
            UICtl.Instance.ReadyPanel.GetComponent<Switchover>().VedioUI.SetActive(false);

        }
        // FastBeyond360 lets the turn take the full path it is given instead of the shortest one,
        // over 0.5 s at constant speed.
        CarF.transform.DORotate(new Vector3(0, CarAngel[Data.CarNo], 0), .5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
    }
    /// <summary>
    /// 选择上一辆车
    /// </summary>
    public void ShowUpCar()
    {
        //选择上一辆车
        PlayerPrefs.SetInt("CarNo", Data.CarNo - 1);
        // Stepping back from the first car wraps around: 0 becomes -1, which is replaced by 6.
        if (Data.CarNo == -1)
        {
            PlayerPrefs.SetInt("CarNo", 6);
        }
        Slider_Life.fillAmount = (1f / 3) * CarLife[Data.CarNo];
        Slider_Accaleration.fillAmount = (1f / 3) * CarAccaleration[Data.CarNo];
        Slider_Deceleration.fillAmount = (1f / 3) * CarDeceleration[Data.CarNo];
        //锁车查看
        string LockState = PlayerPrefs.GetString(LockCAR);
        //如果状态是锁车状态，就显示播放和按钮
        if (LockState.Substring(Data.CarNo, 1).Equals("A"))
        {
            BuyButton.SetActive(true);
            PlayButton.SetActive(false);
            //播放视频数量
            Switchover script = UICtl.Instance.ReadyPanel.GetComponent<Switchover>();
            script.VedioUI.SetActive(true);
            Text Number = script.VedioUI.transform.GetChild(0).GetComponent<Text>();
            //读取LCC + LC
            string CurrentVideoNumber = PlayerPrefs.GetString("LCC").Substring(Data.CarNo, 1);
            string CurrentNeedNumber = PlayerPrefs.GetString("LC").Substring(Data.CarNo, 1);
            Number.text = CurrentVideoNumber + "/" + CurrentNeedNumber;

        }
        else
        {
            BuyButton.SetActive(false);
            PlayButton.SetActive(true);
            UICtl.Instance.ReadyPanel.GetComponent<Switchover>().VedioUI.SetActive(false);

        }
        CarF.transform.DORotate(new Vector3(0, CarAngel[Data.CarNo], 0), .5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
    }
}
