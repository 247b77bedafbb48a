/*
 * Moves the player car by setting its Rigidbody velocity every physics step, reading W/A/D keys
 * when Data.Instance.Plat is EDITOR or a screen press plus gyro tilt when it is ANDROID, with
 * forward speed kept in the shared static Data.CarSpeed. Both input paths act only while
 * Data.AllowCtlCar is true; EnemyCar clears that flag on a crash, and Repaired or ReContinue sets
 * it again. The same step ramps speed up during Data.StartGame, feeds the score and speed UI, and
 * drags Land along under the car. Shield and magnet power-ups run as coroutines that drain UI fill
 * bars while switching layers or the Sphere child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Drives the player car each physics step from keyboard on EDITOR or touch plus tilt on ANDROID, and
/// handles respawn, shield and magnet timers.
/// </summary>
public class CarController : MonoBehaviour
{
    /// <summary>
    /// EnemyCar clears this on the first contact so one crash is counted once; Repaired and
    /// ReContinue set it back to true.
    /// </summary>
    public bool Allive = true;
    public GameObject Protect;
    /// <summary>
    /// Both Danqi objects are shown while W or the screen is held, and hidden on release, in Start,
    /// and by HideDanqi after a crash.
    /// </summary>
    public GameObject Danqi_1;
    public GameObject Danqi_2;
    //汽车当前X轴速度
    float speed_x;

    public bool GreenLight;
    /// <summary>
    /// When set, each physics step forces Data.CarSpeed to 45 after the input ramp has run;
    /// SpeedDown is tested after it, so SpeedDown wins if both are set.
    /// </summary>
    public bool SpeedUp;
    public bool SpeedDown;

    //地面
    public GameObject Land;
    /// <summary>
    /// Child named Sphere, found in Start; it stays hidden except while the XI coroutine runs.
    /// </summary>
    GameObject Sphere;
    // Use this for initialization
    void Start()
    {
        // transform.Find only searches direct children by name; if none is called Sphere,
        // .gameObject throws and the rest of Start does not run.
        Sphere = transform.Find("Sphere").gameObject;
        Sphere.SetActive(false);
        SpeedUp = false;
        SpeedDown = false;
        GreenLight = false;
        //车辆存活
        Allive = true;
        // Turns on the gyroscope whose gravity.x the ANDROID branch of FixedUpdate reads for
        // steering.
        Input.gyro.enabled = true;
        Protect.SetActive(false);
        Danqi_1.SetActive(false);
        Danqi_2.SetActive(false);
        CarAudio.Instance.SpeedNormal();
    }
    public void HideDanqi()
    {
        Danqi_1.SetActive(false);
        Danqi_2.SetActive(false);
    }
    /// <summary>
    /// Remembers the last tilt side so the crash sound plays once per change of side instead of on
    /// every physics step.
    /// </summary>
    int Mark_X = 0; //0为 无输入 -1左转  1右转   
    bool Down; //按下屏幕
    bool DownW;
    /// <summary>
    /// True from ProtectSelf until StartProtect finishes; while set, ProtectSelf returns at once,
    /// so a second shield cannot be used.
    /// </summary>
    bool ProtectIng;
    /// <summary>
    /// Input and velocity are set here at the physics rate, so GetKeyDown edges can be missed or
    /// seen twice between frames; W keeps its own held state in DownW, as Down does for the finger.
    /// </summary>
    void FixedUpdate()
    {
        //键盘控制
        if (Data.AllowCtlCar && Data.Instance.Plat == Data.PlatFrom.EDITOR)
        {
            // The sound switches on the change of state: SpeedUp plays once when W goes down and
            // SpeedNormal once on release, tracked through DownW.
            if (Input.GetKey(KeyCode.W) && !DownW)
            {
                DownW = true;
                if (GameCtl.isFirstTime)
                {
                    UICtl.Instance.HideGuide_2();
                }
                Debug.Log("按下W");
                CarAudio.Instance.SpeedUp();
            }
            if (!Input.GetKey(KeyCode.W) && DownW)
            {
                DownW = false;
                Debug.Log("松开W");
                CarAudio.Instance.SpeedNormal();
            }
            //检测是否按下W键 或者松开 切换BGM

            if (Input.GetKey(KeyCode.W))
            {
                // Speed moves toward LimitedMaxSpeed from either side at the Accelerated rate;
                // Time.deltaTime here is the fixed step. A step that would pass the limit is
                // undone by the second test in the same step, so the speed settles within one
                // step's change below it.
                if (Data.CarSpeed < Data.LimitedMaxSpeed)
                {
                    Data.CarSpeed += Data.Accelerated * Time.deltaTime;
                }
                if (Data.CarSpeed > Data.LimitedMaxSpeed)
                {
                    Data.CarSpeed -= Data.Accelerated * Time.deltaTime;
                }
                Danqi_1.SetActive(true);
                Danqi_2.SetActive(true);
            }
            else
            {
                //减速
                if (Data.CarSpeed > Data.NormalSpeed)
                {
                    // Without W the speed falls back toward NormalSpeed at the Decelerated rate
                    // and then snaps to it; e.g. 20 with NormalSpeed 18 and 50 per second at a
                    // 0.02 s step reaches 18 in two steps.
                    Data.CarSpeed -= Data.Decelerated * Time.deltaTime;
                }
                else
                {
                    Data.CarSpeed = Data.NormalSpeed;
                }
                // Both flame objects are switched together, so testing Danqi_2 alone stands for
                // both.
                if (Danqi_2.activeSelf)
                {
                    Danqi_2.SetActive(false);
                    Danqi_1.SetActive(false);
                }
            }
            if (SpeedUp)
            {
                Data.CarSpeed = 45;
            }
            if (SpeedDown)
            {
                Data.CarSpeed = Data.NormalSpeed;
            }
            // A and D presses only play the crash sound, and A also hides the first guide; the
            // actual steering comes from GetKey below.
            if (Input.GetKeyDown(KeyCode.A))
            {
                if (GameCtl.isFirstTime)
                {
                    UICtl.Instance.HideGuide_1();
                }
                CarAudio.Instance.CarCrash();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                CarAudio.Instance.CarCrash();
            }

            // A is checked first, so holding both keys steers left; sideways speed is a fixed 10
            // units per second.
            if (Input.GetKey(KeyCode.A))
            {
                speed_x = -10;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                speed_x = 10;
            }
            else
            {
                speed_x = 0;
            }
            // Vertical velocity is reset to 0 every step, so only X and Z come from input.
            GetComponent<Rigidbody>().velocity = new Vector3(speed_x, 0, Data.CarSpeed);
        }
        //陀螺仪控制
        if (Data.AllowCtlCar && Data.Instance.Plat == Data.PlatFrom.ANDROID)
        {
            // Holding the screen, read as mouse button 0, does here what holding W does in the
            // keyboard branch.
            if (Input.GetMouseButton(0))
            {
                if (!Down)
                {
                    // Unlike the keyboard branch, guide 2 is hidden based on UICtl.Instance.Show1
                    // rather than GameCtl.isFirstTime.
                    if (UICtl.Instance.Show1)
                    {
                        UICtl.Instance.HideGuide_2();
                    }
                    CarAudio.Instance.SpeedUp();
                    Down = true;
                }
                if (Data.CarSpeed < Data.LimitedMaxSpeed)
                {
                    Data.CarSpeed += Data.Accelerated * Time.deltaTime;
                }
                if (Data.CarSpeed > Data.LimitedMaxSpeed)
                {
                    Data.CarSpeed -= Data.Accelerated * Time.deltaTime;
                }
                Danqi_1.SetActive(true);
                Danqi_2.SetActive(true);
            }
            else
            {
                if (Down)
                {
                    Down = false;
                    CarAudio.Instance.SpeedNormal();
                }
                //减速
                if (Data.CarSpeed > Data.NormalSpeed)
                {
                    Data.CarSpeed -= Data.Decelerated * Time.deltaTime;
                }
                else
                {
                    Data.CarSpeed = Data.NormalSpeed;
                }
                if (Danqi_2.activeSelf)
                {
                    Danqi_2.SetActive(false);
                    Danqi_1.SetActive(false);
                }
            }
            if (SpeedUp)
            {
                Data.CarSpeed = 45;
            }
            if (SpeedDown)
            {
                Data.CarSpeed = Data.NormalSpeed;
            }

            // Tilt under 0.11 counts as neutral for the sound and guide only.
            if (Mathf.Abs(Input.gyro.gravity.x) >= 0.11f)
            {
                if (GameCtl.isFirstTime)
                {
                    UICtl.Instance.HideGuide_1();
                }
                if (Input.gyro.gravity.x > 0)
                {
                    if (Mark_X != 1)
                    {
                        //向右边控制
                        CarAudio.Instance.CarCrash();
                        Mark_X = 1;
                    }
                }
                else
                {
                    if (Mark_X != -1)
                    {
                        //向左边控制
                        CarAudio.Instance.CarCrash();
                        Mark_X = -1;
                    }
                }
            }
            else
            {
                if (Mark_X != 0)
                {
                    Mark_X = 0;
                }
            }

            // Steering is proportional to tilt and is not cut by the 0.11 threshold above; e.g.
            // gravity.x of 0.5 gives 3 times Data.SpeedX units per second.
            speed_x = Input.gyro.gravity.x * 6 * Data.SpeedX;
            //通过重力感应检查
            GetComponent<Rigidbody>().velocity = new Vector3(speed_x, 0, Data.CarSpeed);
        }

        // Runs after both input branches, so while StartGame is set this velocity write is the one
        // that stands for the step.
        if (Data.StartGame)
        {
            //开始加速
            //当它的速度不超过你的普通游戏速度
            if (Data.CarSpeed < Data.NormalSpeed)
            {
                // Below NormalSpeed the car goes straight and gains speed at the Decelerated rate
                // until it reaches normal speed.
                speed_x = 0;
                Data.CarSpeed += Data.Decelerated * Time.deltaTime;
            }
            GetComponent<Rigidbody>().velocity = new Vector3(speed_x, 0, Data.CarSpeed);
        }
        if (Data.StartGame || Data.AllowCtlCar)
        {
            Nativebridge.PlayTimeSinceAd += Time.deltaTime;
            //更新数据
            UICtl.Instance.UpdateCarSpeed();
            // The (int) cast applies to z - 8 before dividing, so the division is integer: z =
            // 108.7 gives (int)100.7 = 100, then 100 / 2 = 50.
            UICtl.Instance.Game_Score.text = ((int)(transform.position.z - 8) / 2).ToString();
        }
        // Land is kept at x 0 and y -1 under the car's current z every step.
        if (Land)
        {
            Vector3 Pos = transform.position;
            Land.transform.position = new Vector3(0, -1, Pos.z);
        }
    }

    /// <summary>
    /// Restores a crashed car at once: marks it alive, hides every pooled enemy under EnemyBottle,
    /// places it 20 below and 10 ahead of the main camera, turns camera follow back on, and
    /// restarts it at NormalSpeed with control enabled.
    /// </summary>
    public void Repaired()
    {
        //寻找玩家自身
        GameObject player = GameObject.FindWithTag("Player");
        player.GetComponent<CarController>().Allive = true;
        GameObject EnemyBottle = Data.Instance.Manager.GetComponentInChildren<EnemyCtl>().EnemyBottle;
        for (int i = 0; i < EnemyBottle.transform.childCount; i++)
        {
            EnemyBottle.transform.GetChild(i).gameObject.SetActive(false);
        }

        player.transform.position = Camera.main.transform.position + new Vector3(0, -20, 10);
        Camera.main.GetComponent<FollowCamera>().Follow = true;
        // Position is set on the Player-tagged object but rotation on this one, so they line up
        // only when this component sits on that car.
        transform.rotation = Quaternion.identity;
        //冻结物理
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        Data.CarSpeed = Data.NormalSpeed;
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, Data.NormalSpeed);
        Data.AllowCtlCar = true;
        Debug.Log("被修复");
    }

    /// <summary>
    /// Same restore as Repaired, but started through ReContinueGame by EnemyCar when HP remains,
    /// after a 2 second pause and hiding WarmingUI.
    /// </summary>
    IEnumerator ReContinue()
    {
        yield return new WaitForSeconds(2f);
        UICtl.Instance.WarmingUI.SetActive(false);
        GameObject player = GameObject.FindWithTag("Player");
        player.GetComponent<CarController>().Allive = true;
        GameObject EnemyBottle = Data.Instance.Manager.GetComponentInChildren<EnemyCtl>().EnemyBottle;
        for (int i = 0; i < EnemyBottle.transform.childCount; i++)
        {
            EnemyBottle.transform.GetChild(i).gameObject.SetActive(false);
        }

        player.transform.position = Camera.main.transform.position + new Vector3(0, -20, 10);
        Camera.main.GetComponent<FollowCamera>().Follow = true;
        transform.rotation = Quaternion.identity;
        //冻结物理
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        Data.CarSpeed = Data.NormalSpeed;
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, Data.NormalSpeed);
        Data.AllowCtlCar = true;
        Debug.Log("重生");
    }

    public void ReContinueGame()
    {
        StartCoroutine("ReContinue");
    }

    /// <summary>
    /// Refuses the shield when one is already running, when no Tool_2 is left, when the car is
    /// dead, during StartGame, or without control; otherwise it moves the car onto the Protect
    /// layer and starts the timer.
    /// </summary>
    public void ProtectSelf()
    {
        if (ProtectIng)
        {
            return;
        }
        if (Data.Tool_2 <= 0)
        {
            Debug.Log("数量不够");
            return;
        }
        if (!GameObject.FindWithTag("Player").GetComponent<CarController>().Allive)
        {
            return;
        }
        if (Data.StartGame)
        {
            return;
        }
        if (!Data.AllowCtlCar)
        {
            return;
        }
        ProtectIng = true;
        Protect.SetActive(true);
        AudioManager.Instance.UseProtect();
        //更改层级
        int layer = LayerMask.NameToLayer("Protect");
        transform.gameObject.layer = layer;
        // Hands the use to GameCtl.LossTool with 2, the same index as the Data.Tool_2 count
        // checked above.
        Data.Instance.Manager.GetComponentInChildren<GameCtl>().LossTool(2);
        SetGoLayers(transform.gameObject, layer);
        // StopCoroutine with a string only ends runs that were started by that same string, which
        // is how StartProtect is started.
        StopCoroutine("StartProtect");
        StartCoroutine("StartProtect");
    }

    /// <summary>
    /// Fills the Tool_2 parent image from 0 to 1 in 1000 steps of 0.001, each after a 0.01 s wait,
    /// so the shield lasts at least 10 seconds and longer when frames take more than 0.01 s.
    /// </summary>
    IEnumerator StartProtect()
    {
        float time = 0f;
        Image PImage = UICtl.Instance.Tool_2.transform.parent.GetComponent<Image>();
        PImage.fillAmount = 0;
        while (time < 1)
        {
            yield return new WaitForSeconds(.01f);
            time += 0.001f;
            PImage.fillAmount = time;
            if (time >= 1)
            {
                time = 1;
                PImage.fillAmount = time;
                Protect.SetActive(false);
                ProtectIng = false;
                DisableProtect();
            }
        }
    }

    /// <summary>
    /// Leaves ProtectIng unchanged; StartProtect clears it before calling here.
    /// </summary>
    public void DisableProtect()
    {
        Protect.SetActive(false);
        int layer = LayerMask.NameToLayer("Default");
        SetGoLayers(transform.gameObject, layer);
    }

    /// <summary>
    /// GetComponentsInChildren includes go itself but skips inactive children, so those keep their
    /// old layer; any exception is logged rather than passed on.
    /// </summary>
    void SetGoLayers(GameObject go, int layer)
    {
        try
        {
            //遍历改变layer
            Transform[] ts = go.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                t.gameObject.layer = layer;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Restarts the magnet timer, so a second pickup refills the bar instead of running two drains.
    /// </summary>
    public void Xitie()
    {
        StopCoroutine("XI");
        StartCoroutine("XI");
    }

    /// <summary>
    /// Drains the Citie bar from 1 to 0 by 0.003 every 0.02 s, about 334 steps or at least 6.7
    /// seconds, with Sphere shown until it empties.
    /// </summary>
    IEnumerator XI()
    {
        UICtl.Instance.Citie.gameObject.SetActive(true);
        var CitieSlider = UICtl.Instance.Citie.transform.GetChild(0).GetComponent<Image>();
        Sphere.SetActive(true);
        float X = 1f;
        while (X > 0f)
        {
            yield return new WaitForSeconds(0.02f);
            X -= 0.003f;
            CitieSlider.fillAmount = X;
            if (X <= 0f)
            {
                Sphere.SetActive(false);
                UICtl.Instance.Citie.gameObject.SetActive(false);
            }
        }
    }
}
