/*
 * Holds the scene-wide singleton, the per-round static values and the saved player values. Awake
 * stores the instance and seeds any missing PlayerPrefs keys with defaults. The static properties
 * below read those keys on every access, while other scripts write them with PlayerPrefs.SetInt,
 * so each write shows up on the next read. Static fields such as RoadNumber, CarHP and AllowCtlCar
 * pass state between GameCtl, the road triggers and the UI, and GameCtl.RemoveData resets some of
 * them between rounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data : MonoBehaviour {

    private static Data _instance;
    /// <summary>
    /// Null until this object's Awake has run.
    /// </summary>
    public static Data Instance
    {
        get
        {
            return _instance;
        }
    }
    /////========================================================
    /// TAG标签数据
    /////========================================================
    public GameObject Manager;

    /// <summary>
    /// 一个枚举用来表示运行平台，为了区别编辑器和真机是的表现不同
    /// </summary>
    public enum PlatFrom
    {
        EDITOR,
        ANDROID
    };
    public PlatFrom Plat=PlatFrom.EDITOR;

    
    /////========================================================
    /// 本局游戏状态
    /////========================================================
    public static bool AllowCtlCar;
    /// <summary>
    /// Set by GameCtl.StartGame and cleared when the countdown finishes, at the same moment
    /// AllowCtlCar becomes true.
    /// </summary>
    public static bool StartGame;

    /// <summary>
    /// Parent of the road copies that RoadController.Pop instantiates; RemoveData hands its active
    /// children back to PushRoad.
    /// </summary>
    public GameObject RoadBottle;

    /////========================================================
    /// 车辆速度等数值
    /////========================================================
    public static float CarSpeed = 10;
    /// <summary>
    ///记录匹配的道路编号 
    /// </summary>
    public static int RoadNo = 1;
    /// <summary>
    ///记录道路编号，面积从0开始，没创建一条道路道路编号加1  
    /// </summary>
    public static int RoadNumber=0;
    /// <summary>
    ///当前车辆最大速度 
    /// </summary>
    public static int CarMaxSpeed=0;
    /// <summary>
    ///当前车辆血量 
    /// </summary>
    public static int CarHP = 0;
    /// <summary>
    ///当前车辆加速度 
    /// </summary>
    public static float Accelerated = 0;
    /// <summary>
    ///当前车辆减速速度 
    /// </summary>
    public static float Decelerated = 0;
    /// <summary>
    ///游戏限速 
    /// </summary>
    public static int LimitedMaxSpeed = 35;
    /// <summary>
    ///N倍道路的正常速度 
    /// </summary>
    public static int NormalSpeed = 15;
    /// <summary>
    ///实例化产生的道路 
    /// </summary>
    [HideInInspector]
    [Header("实例化产生的道路")]
    public List<GameObject> RoadOnPath=new List<GameObject>();

    /// <summary>
    /// Coins spawned by OnTriggerCreateRoad go under this object; RemoveData destroys all of its
    /// children.
    /// </summary>
    [Header("道具容器")]
    public GameObject ToolBottle;

    /////========================================================
    /// 时间TAG数值
    /////========================================================
    public GameObject CarShow;

    /// <summary>
    /// CreateGold picks index 0 to 2, so at least three entries are needed.
    /// </summary>
    [Header("金币模型列表")]
    public List<GameObject> GoldList  = new List<GameObject>();

    /// <summary>
    /// CreateGold spawns entries 0 to 4 as pickups and obstacles, so five are needed.
    /// </summary>
    public List<GameObject> Tools;
    public GameObject ToolsBottle;/// 特效父物体

    private void Awake()
    {
        _instance = this;
        ///============如果金币、道具和最好成绩等数据没创建
        if (!PlayerPrefs.HasKey("G"))
        {
            // A first launch starts with 500 gold; the HasKey guards keep saved values on later
            // launches.
            PlayerPrefs.SetInt("G", 500);
        }
        if (!PlayerPrefs.HasKey("H"))
        {
            PlayerPrefs.SetInt("H", 0);
        }
        if (!PlayerPrefs.HasKey("T1"))
        {
            PlayerPrefs.SetInt("T1", 0);
        }
        if (!PlayerPrefs.HasKey("T2"))
        {
            PlayerPrefs.SetInt("T2", 0);
        }
        if (!PlayerPrefs.HasKey("R"))
        {
            PlayerPrefs.SetInt("R", 0);
        }
        if (!PlayerPrefs.HasKey("CarNo"))
        {
            PlayerPrefs.SetInt("CarNo", 0);
        }
        if (!PlayerPrefs.HasKey("Mic"))
        {
            // Mic and Sound default to 1; the tool counts, record, car and turning keys start at
            // 0.
            PlayerPrefs.SetInt("Mic", 1);
        }
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        ///是否解锁了转弯功能
        if (!PlayerPrefs.HasKey("zhuanwan"))
        {
            PlayerPrefs.SetInt("zhuanwan", 0);
        }
    }
    /////========================================================
    /// 玩家数值
    /////========================================================
    /// <summary>当前的车ID</summary>
    public static int CarNo
    {
        get
        {
            // Each getter reads PlayerPrefs on every call and keeps no cached copy;
            // PlayerPrefs.GetInt yields 0 for a missing key.
            return PlayerPrefs.GetInt("CarNo");
        }
    }
    /// <summary>玩家持有的金币数量</summary>
    public static int GoldNumber
    {
        get
        {
            return PlayerPrefs.GetInt("G");
        }
    }
    /// <summary>绿灯数量</summary>
    public static int Tool_1
    {
        get
        {
           
            return PlayerPrefs.GetInt("T1");
        }
    }
    /// <summary>保护数量</summary>
    public static int Tool_2
    {
        get
        {
            return PlayerPrefs.GetInt("T2");
        }
    }
    /// <summary>修车数量</summary>
    public static int RepairNumber
    {
        get
        {
            return PlayerPrefs.GetInt("R");
        }
    }
    /// <summary>最好成绩</summary>
    public int BestScore
    {
        get
        {
            return PlayerPrefs.GetInt("H");
        }
    }

    /// <summary>
    /// 通过决定头部可否转弯来确定加速大小
    /// </summary>
    public static int SpeedX
    {
        get
        {
           // A stored 0 gives 10, and any other value gives 14.
           if(PlayerPrefs.GetInt("zhuanwan") == 0)
            {
                return 10;
            }
            return 14;
        }
    }
    /// <summary>
    /// Event names passed to Nativebridge.ReportAnalytics; GameCtl sends its button events under
    /// ButtonEvent together with an EventParams.
    /// </summary>
    public const string ButtonEvent = "Button_Event";//按钮埋点事件
    public const string VideoEvent = "Video_Event";//视频广告埋点事件

    public const string ClickVedio_UnLockCar = "ClickVedio_UnLockCar";
    public const string WatchVedio_UnlockCar_Success = "WatchVedio_UnlockCar_Success";
    public const string UnLockCar = "UnLockCar_Success";
    public const string ClickVedio_AddMoney = "ClickVedio_AddMoney";
    public const string WatchVedio_AddMoney_Success = "WatchVedio_AddMoney_Success";
    public const string NoMoneyUI = "NoMoneyUI";
    public const string Menu = "menu";
}
