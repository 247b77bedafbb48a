/*
 * Runs one driving round. StartGame builds the first road, spawns the chosen car, copies its stats
 * into Data, starts enemy creation and then a three-step countdown whose last tween sets
 * Data.AllowCtlCar. PauseGame and Continue toggle Time.timeScale. RemoveData clears the round and
 * is shared by RestartGame, BackMainMenu and BackShop before each moves on. Tool counts live in
 * PlayerPrefs keys R, T1 and T2; AddTool and LossTool change them and refresh the matching game
 * and shop texts. State is shared through Data's statics, PlayerPrefs and the UICtl and
 * AudioManager singletons.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCtl : MonoBehaviour
{

    public List<GameObject> Cars;
    [HideInInspector]
    public GameObject Car_Now;
    public GameObject CarBottle;

    /// <summary>
    /// Reads key First, which Awake seeds to 0; it stays true for as long as the stored value is 0.
    /// </summary>
    public static bool isFirstTime
    {
        get
        {
            if (PlayerPrefs.GetInt("First") == 0)//表示未游玩过游戏
            {
                return true;
            }
            return false;
        }
    }

    /////========================================================
    /// 游戏开始函数
    /////========================================================
    public void StartGame()
    {
        ///===========主界面=游戏开始埋点
        Debug.Log("====主界面游戏开始埋点");
       
        Data.Instance.CarShow.SetActive(false);
        AudioManager.Instance.PlayNormalBG();
        Camera.main.GetComponent<AudioSource>().volume = 0.5f;
        ///==============隐藏界面
        UICtl.Instance.HideMainAndReadyPanel();
        ///=========创建道路
        GameObject Manager = Data.Instance.Manager;

        // Integer Random.Range excludes its maximum, giving 1 to 5, one for each road pool in
        // RoadController, which indexes RoadNo - 1.
        Data.RoadNo = UnityEngine.Random.Range(1, 6);
        GameObject No1 = Manager.GetComponentInChildren<RoadController>().Pop(Data.RoadNo);
        No1.SetActive(true);
        // The first segment sits at z = 0; OnTriggerCreateRoad puts later ones at RoadNumber times
        // 100.
        No1.transform.position = Vector3.zero;
        ///==========加载车
        LoadCar();
        ///=============游戏关卡
        ShowCar ShowCarsScript = Data.Instance.CarShow.GetComponent<ShowCar>();
        // Stats come from per-car arrays on ShowCar indexed by the saved CarNo, so each array
        // needs an entry for every car. Example: acceleration 4 becomes 4 × 1.5 + 2 = 8, and
        // deceleration 3 becomes 3 + 4 = 7.
        Data.CarHP = ShowCarsScript.CarLife[Data.CarNo];
        Data.Accelerated = ShowCarsScript.CarAccaleration[Data.CarNo] * 1.5f + 2;
        Data.Decelerated = ShowCarsScript.CarDeceleration[Data.CarNo] + 4;
        Debug.Log(string.Format("本局游戏血量为{0}", Data.CarHP));
        Debug.Log(string.Format("当前加速度为{0}", Data.Accelerated));
        Debug.Log(string.Format("当前减速度为{0}", Data.Decelerated));
        ///===========产生敌人
        Data.Instance.Manager.GetComponentInChildren<EnemyCtl>().StartCreateEnemy();
        ///==============UI的各项数值更新
        UICtl.Instance.UpdateGoldNumber_GameScene();
        UICtl.Instance.UpDateToolNumber();
        UICtl.Instance.UpdateBloods();
        UICtl.Instance.HideSpeedColor();
        UICtl.Instance.Tool_2.transform.parent.GetComponent<Image>().fillAmount = 1;
        // True only during the countdown; the last countdown tween clears it and enables car
        // control.
        Data.StartGame = true;
        ///倒计时
        StartCountDown();
       
    }
    /////========================================================
    /// 加载玩家选择的车
    /////========================================================
    public void LoadCar()
    {
        // Spawns the saved car at z = 8 under CarBottle, whose child named Land is then handed to
        // the car's controller.
        Car_Now = Instantiate(Cars[Data.CarNo], Vector3.zero + new Vector3(0, 0, 8), Quaternion.identity, CarBottle.transform);
        Car_Now.SetActive(true);
        // Rotation is frozen on all three axes, so collisions can move the car but cannot tip or
        // spin it.
        Car_Now.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        // Each load restarts the speed at 10, whatever it was in the previous round.
        Data.CarSpeed = 10f;
        Camera.main.GetComponent<FollowCamera>().Target = Car_Now;
        Camera.main.GetComponent<FollowCamera>().Follow = true;
        Transform Land = CarBottle.transform.Find("Land");
        Car_Now.GetComponent<CarController>().Land = Land.gameObject;
    }

    private void Awake()
    {
        if (!PlayerPrefs.HasKey("First"))
        {
            PlayerPrefs.SetInt("First", 0);
        }
    }
    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            PauseGame();
        }

    }
    private Tween CountDownTween;
    public void StartCountDown()
    {
        AudioManager.Instance.CountDown();
        Text CText = UICtl.Instance.CountNumber;
        List<Image> List = UICtl.Instance.CountDowns;
        CText.enabled = false;
        // Resets every countdown image to scale 1, which the previous run left at 1.2, and leaves
        // each object active with its Image turned off so only the current step shows.
        for (int i = 0; i < List.Count; i++)
        {
            List[i].gameObject.SetActive(false);
            List[i].enabled = false;
            List[i].transform.localScale = Vector3.one;
            List[i].gameObject.SetActive(true);
        }
        CText.gameObject.SetActive(false);
        CText.enabled = true;
        CText.text = "3";
        CText.gameObject.SetActive(true);
        // Needs at least three images. Each step scales one image to 1.2 over a second, then hides
        // it, shows the next and lowers the text, so 3, 2, 1 take about three seconds.
        List[0].enabled = true;
        UICtl.Instance.PauseButton.SetActive(false);//去掉暂停
        CountDownTween = List[0].transform.DOScale(Vector3.one * 1.2f, 1f).OnComplete(delegate
        {
            List[0].enabled = false;
            List[1].enabled = true;
            CText.text = "2";
            List[1].transform.DOScale(Vector3.one * 1.2f, 1f).OnComplete(delegate
            {
                List[1].enabled = false;
                List[2].enabled = true;
                CText.text = "1";
                List[2].transform.DOScale(Vector3.one * 1.2f, 1f).OnComplete(() =>
                {
                    List[2].enabled = false;
                    CText.enabled = false;
                    // Control is enabled only here, after the third step completes; GreenLight
                    // refuses use before this point.
                    Data.AllowCtlCar = true;
                    Data.StartGame = false;
                    // On a first game the guide opens and the pause button stays hidden; otherwise
                    // the pause button returns.
                    if (isFirstTime)//第一局
                    {
                        UICtl.Instance.ShowGuide_1();
                    }
                    if (!isFirstTime)
                    {
                        UICtl.Instance.PauseButton.SetActive(true);
                    }
                });
            }

            );
        }
        );
    }

    /////========================================================
    /// 暂停游戏
    /////========================================================
    public void PauseGame()
    {
        EventParams PauseGameParams = new EventParams("gaming", "gaming_suspend", "0");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, PauseGameParams);

        Nativebridge.Instance.ShowBanner(true);
        CarAudio.Instance.Stop();
        // A zero time scale halts physics steps and scaled-time movement; Continue and RemoveData
        // set it back to 1.
        Time.timeScale = 0;
        UICtl.Instance.PauseButton.SetActive(false);
        UICtl.Instance.HideToolImage();
    }
    /////========================================================
    /// 继续游戏
    /////========================================================
    public void Continue()
    {
        EventParams ContinueParams = new EventParams("suspend", "suspend_continue", "0");
        Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, ContinueParams);

        Nativebridge.Instance.ShowBanner(false);
        CarAudio.Instance.Continue();
        Time.timeScale = 1;
        UICtl.Instance.PauseButton.SetActive(true);
        UICtl.Instance.UpDateToolNumber();
    }
    /////========================================================
    /// 移除游戏里的数据
    /////========================================================
    public void RemoveData()
    {
        // Clears a round's objects and state: enemies, effects, roads, coins, camera, car and
        // enemy creation, then the per-round statics. RestartGame calls it right before StartGame,
        // and BackMainMenu and BackShop call it before showing their screens.
        UICtl.Instance.SpeedUpUI.SetActive(false);
        // Undoes the +2 rises that OnTriggerCreateRoad applies to both limits every 25 segments.
        Data.LimitedMaxSpeed = 30;
        Data.NormalSpeed = 15;
        UICtl.Instance.Citie.gameObject.SetActive(false);
        UICtl.Instance.WarmingUI.SetActive(false);
        GameObject Manager = Data.Instance.Manager;
        GameObject EnemyBottle = Manager.GetComponentInChildren<EnemyCtl>().EnemyBottle;
        if (EnemyBottle.transform.childCount > 0)///清除敌人
        {
            for (int i = 0; i < EnemyBottle.transform.childCount; i++)
            {
                // Enemies are only deactivated and stay under EnemyBottle; they are not destroyed.
                EnemyBottle.transform.GetChild(i).gameObject.SetActive(false) ;///只是失活就可以了
            }
        }
        ///==========清除特效
        GameObject EffectBottle = Data.Instance.ToolsBottle;
        if (EffectBottle.transform.childCount > 0)
        {
            for (int i = 0; i < EffectBottle.transform.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // through the loop and every index is visited.
                Destroy(EffectBottle.transform.GetChild(i).gameObject);
            }
        }
        ///==========路径道路回收
        List<GameObject> RoadOnPath = Data.Instance.RoadOnPath;
        if (RoadOnPath.Count > 0)//路径道路回收
        {
            for (int i = 0; i < RoadOnPath.Count; i++)
            {
                Manager.GetComponentInChildren<RoadController>().PushRoad(RoadOnPath[i]);
            }
        }
        ///=============道路瓶子
        GameObject RoadBottle = Data.Instance.RoadBottle;
        if (RoadBottle.transform.childCount > 0)//道路瓶子回收
        {
            for (int i = 0; i < RoadBottle.transform.childCount; i++)
            {
                // Only active copies are recycled; inactive children of RoadBottle are left as
                // they are.
                if (RoadBottle.transform.GetChild(i).gameObject.activeSelf)
                {
                    Manager.GetComponentInChildren<RoadController>().PushRoad(RoadBottle.transform.GetChild(i).gameObject);
                }
            }
        }

        ///========移除所有金币
        GameObject ToolBottle = Data.Instance.ToolBottle;
        if (ToolBottle.transform.childCount > 0)
        {
            for (int i = 0; i < ToolBottle.transform.childCount; i++)
            {
                Destroy(ToolBottle.transform.GetChild(i).gameObject);
            }
        }
        ///============吧摄像机位置恢复原先的
        Camera.main.GetComponent<FollowCamera>().ResetPos();
        Camera.main.GetComponent<FollowCamera>().Follow = false;
        // A repair still on its way would otherwise use a card on the car removed below.
        UICtl.Instance.RepairCar_UI.transform.DOKill();
        ///==========移除车
        Destroy(GameObject.FindWithTag("Player").gameObject);
        ///======停止创建车辆
        Manager.GetComponentInChildren<EnemyCtl>().StopCreateEnemy();
        ///=======道路编号恢复
        Data.RoadNumber = 0;
        Data.AllowCtlCar = false;
        // Restores normal time when teardown starts from the pause screen.
        Time.timeScale = 1;

    }
    /////========================================================
    /// 返回主菜单
    /////========================================================
    public void BackMainMenu()
    {
        // The analytics label depends on which screen made the call: the game-over panel gives a
        // fail event, otherwise a pause-menu event is sent.
        if (!UICtl.Instance.GameOverPanel.activeSelf)
        {
            EventParams HomeParams = new EventParams("suspend", "suspend_home", "0");
            Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, HomeParams);
        }
        else
        {
            EventParams HomeParams = new EventParams("fail", "fail_home", "0");
            Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, HomeParams);
        }
        AudioManager.Instance.PlayNormalBG();
        RemoveData();
        UICtl.Instance.Main_Panel.SetActive(true);
        UICtl.Instance.ShowMainButton();

    }
    /////========================================================
    /// 重新开始游戏
    /////========================================================
    public void RestartGame()
    {
        ///===============游戏重新开始
        Data.Instance.CarShow.SetActive(false);
        if (UICtl.Instance.GameOverPanel.activeSelf)
        {
            EventParams RestartParams = new EventParams("fail", "fail_restart", "0");
            Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, RestartParams);
        }
        else
        {
            EventParams RestartParams = new EventParams("suspend", "suspend_restart", "0");
            Nativebridge.Instance.ReportAnalytics(Data.ButtonEvent, RestartParams);
        }

        Nativebridge.Instance.ShowBanner(false);
        // Runs ResetGameUI, then RemoveData, then StartGame, so the old round is fully cleared,
        // with RoadNumber back at 0, before the new road and car are created.
        UICtl.Instance.ResetGameUI();
        RemoveData();
        StartGame();
    }
    /////========================================================
    /// 修理车辆
    /////========================================================
    public void RepairCar()
    {
        Nativebridge.Instance.ShowBanner(false);
        // Spends one repair from key R and gives the car a single health point to continue with.
        LossTool(0);
        Data.CarHP = 1;
        AudioManager.Instance.ClickButton();
        UICtl.Instance.WarmingUI.SetActive(false);
        UICtl.Instance.UpdateBloods();
        // The car itself is reset by its controller; closing the game-over panel and showing the
        // pause button return play.
        GameObject.FindWithTag("Player").GetComponent<CarController>().Repaired();
        UICtl.Instance.GameOverPanel.SetActive(false);
        UICtl.Instance.PauseButton.SetActive(true);
    }
    /////========================================================
    /// 返回商店
    /////========================================================
    public void BackShop()
    {
        // Shows the car showcase and the shop page of the ready panel, then clears the round
        // behind them.
        Data.Instance.CarShow.SetActive(true);
        UICtl.Instance.UpdateGoldNumberText();
        AudioManager.Instance.PlayNormalBG();
        GameObject ReadyPanel = UICtl.Instance.ReadyPanel;
        ReadyPanel.SetActive(true);
        ReadyPanel.GetComponent<Switchover>().ShowShop();
        RemoveData();
    }
    /////========================================================
    /// 保护车
    /////========================================================
    public void ProtectCar()
    {
        GameObject.FindWithTag("Player").GetComponent<CarController>().ProtectSelf();
    }
    /////========================================================
    /// 免疫红灯
    /////========================================================
    public void GreenLight()
    {
        // Does nothing without a T1 card. With one, the card is spent only once AllowCtlCar is
        // set, so presses during the countdown cost nothing.
        if (Data.Tool_1 <= 0)
        {
            return;
        }
        if (Data.AllowCtlCar)///防止游戏没开始就被玩
        {
            AudioManager.Instance.UseGreenLight();
            LossTool(1);
            GameObject.FindWithTag("Player").GetComponent<CarController>().GreenLight=true;
        }

    }
    /////========================================================
    /// 通过点击道具container来增加道具
    /////========================================================
    public void AddTool(int N)
    {
        // N follows BuyShop.ToolNo: 0 adds to key R, 1 to T1, 2 to T2, and any other value only
        // plays the purchase sound. Each case writes PlayerPrefs, then reads the count back
        // through Data to refresh both its game and shop text; for example, T1 at 2 becomes 3 in
        // both places.
        AudioManager.Instance.BuyTool();
        switch (N)
        {
            case 0:
                {
                    Debug.Log("增加修车");
                    PlayerPrefs.SetInt("R", Data.RepairNumber + 1);
                    UICtl.Instance.Repair_Gameover.text = UICtl.Instance.RepairText_Shop.text = Data.RepairNumber.ToString();
                    break;
                }
            case 1:
                {
                    Debug.Log("增加绿灯");
                    PlayerPrefs.SetInt("T1", Data.Tool_1 + 1);
                    UICtl.Instance.Tool_1.text = UICtl.Instance.Tool_1_Shop.text = Data.Tool_1.ToString();
                    break;
                }
            case 2:
                {
                    Debug.Log("增加保护");
                    PlayerPrefs.SetInt("T2", Data.Tool_2 + 1);
                    UICtl.Instance.Tool_2.text = UICtl.Instance.Tool_2_Shop.text = Data.Tool_2.ToString();
                    break;
                }

        }
    }
    /////========================================================
    /// 减少道具
    /////========================================================
    public void LossTool(int N)
    {
        // Mirrors AddTool, taking one from the same key and refreshing the same texts; values of N
        // other than 0 to 2 change nothing.
        switch (N)
        {
            case 0:
                {
                    Debug.Log("减少修车");
                    PlayerPrefs.SetInt("R", Data.RepairNumber - 1);
                    UICtl.Instance.RepairText_Shop.text = UICtl.Instance.Repair_Gameover.text = Data.RepairNumber.ToString();
                    break;
                }
            case 1:
                {
                    Debug.Log("减少绿灯");
                    PlayerPrefs.SetInt("T1", Data.Tool_1 - 1);
                    UICtl.Instance.Tool_1.text = UICtl.Instance.Tool_1_Shop.text = Data.Tool_1.ToString();
                    break;
                }
            case 2:
                {
                    Debug.Log("减少保护");
                    PlayerPrefs.SetInt("T2", Data.Tool_2 - 1);
                    UICtl.Instance.Tool_2.text = UICtl.Instance.Tool_2_Shop.text = Data.Tool_2.ToString();
                    break;
                }

        }
    }
}
