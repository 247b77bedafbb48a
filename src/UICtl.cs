/*
 * Drives the game's canvas UI through one scene instance that other code reaches via Instance:
 * main menu, options, shop and ready panel, in-game HUD, game-over panel, repair animation,
 * overtake score popup and the first-run guide. Its public methods copy values from Data into Text
 * and Image widgets. Menu elements move through their UIEffect components. Most transitions are
 * DOTween tweens whose OnComplete callbacks start the next step. Start records the option panel
 * and repair icon positions, so ShowOption and RepairCar depend on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using Path = DG.Tweening.Plugins.Core.PathCore.Path;
using UnityEngine.UI;

using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class UICtl : MonoBehaviour
{

    #region 游戏整体UI控制
    /// <summary>
    /// Cleared once the first guide image is shown, so ShowGuide_1 can fade it in only once for the
    /// lifetime of this component.
    /// </summary>
    bool GuideReady = true;

    static UICtl _instance;
    /// <summary>
    /// Holds whichever UICtl ran Awake most recently, and is null before any Awake has run.
    /// </summary>
    public static UICtl Instance { get { return _instance; } }

    //===========提示UI

    public GameObject Main_Panel;

    public GameObject Main_PlayerButton;
    public GameObject Main_OptionButton;
    public GameObject Main_Tittle;
    public GameObject Main_Car;

    [Header("游戏画布")]
    public Canvas GameCanvas;




    /// <summary>
    /// Awake runs before any Start in the same scene load, so code in Start methods can already use
    /// Instance.
    /// </summary>
    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Shows exactly one control-scheme image from the saved "zhuanwan" preference. A value of 0
    /// shows CtlPro; any other value shows CtlNormal. A key that was never saved reads as 0.
    /// </summary>
    public void CheckCtlOption()
    {
        if (PlayerPrefs.GetInt("zhuanwan") == 0)
        {
            CtlPro.gameObject.SetActive(true);
            CtlNormal.gameObject.SetActive(false);
        }
        else
        {
            CtlPro.gameObject.SetActive(false);
            CtlNormal.gameObject.SetActive(true);
        }
    }

    #region 准备界面道具信息显
    //还在商店界面时候实时更新道具信息
    public void UpdateShopData()
    {
        // The shop labels only mirror Data's counts, so call this again whenever those counts
        // change.
        Tool_1_Shop.text = Data.Tool_1.ToString();
        Tool_2_Shop.text = Data.Tool_2.ToString();
        RepairText_Shop.text = Data.RepairNumber.ToString();
    }
    #endregion

    #region 按钮控制
    /// <summary>
    /// Flips the saved preference between 0 and 1 and then refreshes the images. Start wires both
    /// control images to this method, so a click on either one switches the scheme. Because a
    /// missing key reads as 0, the first click stores 1 and shows CtlNormal.
    /// </summary>
    public void SetCtlOption()
    {
        if (PlayerPrefs.GetInt("zhuanwan") == 0)
        {
            PlayerPrefs.SetInt("zhuanwan", 1);
            Debug.Log("Pro");
        }
        else
        {
            PlayerPrefs.SetInt("zhuanwan", 0);
            Debug.Log("Normal");
        }
        CheckCtlOption();
    }

    //隐藏界面所有UI的入口
    public void HideMainButton()
    {
        // Hide restarts each element's UIEffect so that it slides from its m1 marker to its m2
        // marker. CarShow is switched on at the same moment.
        Main_OptionButton.GetComponent<UIEffect>().Hide();
        Main_PlayerButton.GetComponent<UIEffect>().Hide();
        Main_Tittle.GetComponent<UIEffect>().Hide();
        Main_Car.GetComponent<UIEffect>().Hide();
        Data.Instance.CarShow.SetActive(true);
    }

    //显示UI界面的入口
    public void ShowMainButton()
    {
        // Reactivates the main panel and sets the main camera's AudioSource volume to 1, which
        // requires that component on the camera. Each element then slides from m2 back to m1.
        Main_Panel.SetActive(true);
        Camera.main.GetComponent<AudioSource>().volume = 1;
        Main_OptionButton.GetComponent<UIEffect>().Show();
        Main_PlayerButton.GetComponent<UIEffect>().Show();
        Main_Tittle.GetComponent<UIEffect>().Show();
        Main_Car.GetComponent<UIEffect>().Show();
    }
    #endregion


    #region 控制按钮界面
    public Image CtlNormal;
    public Image CtlPro;
    #endregion





    /// <summary>
    /// Wires both control images to the toggle and applies the saved scheme. Hides the speed-up,
    /// warning and Citie overlays and fills in the gold text.
    /// </summary>
    void Start()
    {
        CtlNormal.GetComponent<Button>().onClick.AddListener(SetCtlOption);
        CtlPro.GetComponent<Button>().onClick.AddListener(SetCtlOption);

        CheckCtlOption();
        SpeedUpUI.SetActive(false);
        Citie.gameObject.SetActive(false);

        WarmingUI.SetActive(false);
        // Recorded once here. ShowOption snaps the panel back to this point before every slide-in,
        // so each open starts from the same place.
        optionOriginPos = Option_Panel.transform.position;
        UpdateGoldNumberText();

        //存储设置界面扳手的位置
        markPos = RepairCar_UI.transform.position;
    }

    /// <summary>
    /// Polled every frame: Space calls HideMainButton and S calls ShowMainButton.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            HideMainButton();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            ShowMainButton();
        }
    }



    #region 设置界面
    public GameObject Option_Panel;
    Vector3 optionOriginPos;
    public Text GoldNumberText;

    public void UpdateGoldNumberText()
    {
        GoldNumberText.text = Data.GoldNumber.ToString();
    }
    /// <summary>
    /// Hides the menu and snaps the panel to its recorded start. It then tweens the panel over 0.5
    /// s to the canvas transform's position.
    /// </summary>
    public void ShowOption()
    {
        //设置界面隐藏游戏界面
        HideMainButton();
        Option_Panel.transform.position = optionOriginPos;
        Option_Panel.gameObject.SetActive(true);

        Option_Panel.transform.DOMove(GameCanvas.transform.position, 0.5f);

    }
    /// <summary>
    /// Disables the panel without reversing its tween. The next ShowOption resets the position
    /// anyway.
    /// </summary>
    public void CloseOption()
    {
        Option_Panel.SetActive(false);
        ShowMainButton();
    }

    #endregion







    #region 准备界面
    public GameObject ReadyPanel;

    /// <summary>
    /// Called by name through Invoke in ShowShopPanel, so renaming it breaks that call without any
    /// compile error.
    /// </summary>
    void ShowShop()
    {
        UpdateGoldNumberText();
        ReadyPanel.SetActive(true);
    }
    public void ShowShopPanel()
    {
        HideMainButton();
        // The ready panel appears half a second after the menu slide-out begins.
        Invoke("ShowShop", 0.5f);
    }


    //【重要】点击main的play之后执行的开始游戏玩法过度动画
    public void HideMainAndReadyPanel()
    {
        Main_Panel.SetActive(false);
        ReadyPanel.SetActive(false);
    }
    #endregion



    #region 游戏场景
    public Text Game_GoldNumber;
    public Text Game_Score;
    public Text Game_Speed;
    /// <summary>
    /// UpdateBloods enables these images from index 0 upward, one for each hit point.
    /// </summary>
    public List<Image> Bloods;
    public Image SpeedSlider;
    /// <summary>
    /// Ordered from slowest to fastest. UpdateCarSpeed uses indexes 0 to 4, so the list needs at
    /// least five entries.
    /// </summary>
    public List<GameObject> SpeedColors;
    public List<Image> CountDowns;
    public Text CountNumber;
    public GameObject PauseButton;
    public GameObject WarmingUI;
    public GameObject MoneyUI;
    public Image Citie;
    public GameObject SpeedUpUI;

    public Text Tool_1;
    public Text Tool_2;

    /// <summary>
    /// Slider colours for the five speed bands, with Color_1 for the slowest band and Color_5 for
    /// the fastest.
    /// </summary>
    public Color Color_1;
    public Color Color_2;
    public Color Color_3;
    public Color Color_4;
    public Color Color_5;

    /// <summary>
    /// Set to true once the second guide image starts fading in.
    /// </summary>
    [HideInInspector]
    public bool Show1 = false;

    //游戏场景查看
    public void UpdateGoldNumber_GameScene()
    {
        Game_GoldNumber.text = Data.GoldNumber.ToString();
    }

    //【重要】刷新游戏界面的道具信息
    public void UpDateToolNumber()
    {
        //激活游戏界面的道具展示panel
        Tool_1.transform.parent.gameObject.SetActive(true);
        // Tool_2's panel is its grandparent, while Tool_1's panel is its direct parent.
        // HideToolImage toggles the same two objects, so the hierarchy depths must stay as they
        // are.
        Tool_2.transform.parent.parent.gameObject.SetActive(true);
        Tool_1.text = Data.Tool_1.ToString();
        Tool_2.text = Data.Tool_2.ToString();
    }

    //游戏中隐藏道具UI
    public void HideToolImage()
    {
        Tool_1.transform.parent.gameObject.SetActive(false);
        Tool_2.transform.parent.parent.gameObject.SetActive(false);
    }

    //【重要】刷新游戏界面的生命值
    public void UpdateBloods()
    {
        // Hides every image, then enables the first CarHP of them. For example, CarHP 2 with three
        // images shows images 0 and 1. Zero or negative HP leaves all of them hidden. CarHP must
        // not exceed Bloods.Count.
        for (int x = 0; x < Bloods.Count; x++)
        {
            Bloods[x].GetComponent<Image>().enabled = false;
        }
        if (Data.CarHP <= 0)
        {
            return;
        }
        for (int x = 0; x < Data.CarHP; x++)
        {
            Bloods[x].GetComponent<Image>().enabled = true;
        }
    }

    //【重要】刷新游戏界面的速度变色条

    public void HideSpeedColors()
    {
        for (int x = 0; x < SpeedColors.Count; x++)
        {
            SpeedColors[x].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// NO is 1-based and must lie between 1 and SpeedColors.Count. Hides all bars, resets the
    /// chosen bar to scale 1, and pulses it to 1.1 and back over 0.3 s each way. The bar is
    /// activated after the tween is created, and the tween runs anyway.
    /// </summary>
    public void ShowSpeedColorWithEffect(int NO)
    {
        for (int x = 0; x < SpeedColors.Count; x++)
        {
            SpeedColors[x].gameObject.SetActive(false);
        }

        SpeedColors[NO - 1].transform.localScale = Vector3.one;
        SpeedColors[NO - 1].transform.DOScale(1.1f, 0.3f).OnComplete(
               () =>
               {
                   SpeedColors[NO - 1].transform.DOScale(1f, 0.3f);
               }
           );
        SpeedColors[NO - 1].SetActive(true);

    }

    public void HideSpeedColor()
    {
        for (int x = 0; x < SpeedColors.Count; x++)
        {
            SpeedColors[x].gameObject.SetActive(false);
        }
    }


    //实时更新车速
    public void UpdateCarSpeed()
    {
        // The shown speed is 4 times CarSpeed, truncated, with a floor of 60 whenever CarSpeed is
        // 15 or less. For example, CarSpeed 12 shows 60 and CarSpeed 20 shows 80.
        if (Data.CarSpeed <= 15)
        {
            Game_Speed.text = "60";
        }
        else
        {
            int speed = (int)(4 * Data.CarSpeed);
            Game_Speed.text = speed.ToString();
        }


        //更新速度条
        float x = (Data.CarSpeed - Data.NormalSpeed) / (30f);
        // The fill is (CarSpeed − NormalSpeed) / 30, and fillAmount clamps it to the range 0 to 1.
        // For example, a car 15 above NormalSpeed fills half the bar, and anything at or below
        // NormalSpeed shows an empty bar.
        UICtl.Instance.SpeedSlider.fillAmount = x;

        //更新颜色条

        //更新当前是哪一个速度颜色
        Image img = UICtl.Instance.SpeedSlider;

        // Bands on the shown speed: up to 75, 76 to 85, 86 to 95, 96 to 105, then 106 and up; a
        // band only animates when its own bar is not already active.
        int Speed = (int)(4 * Data.CarSpeed);
        // The bands do not overlap, so exactly one branch sets the slider colour. Speed here has
        // no floor of 60, so slow cars still fall into the first band. For example, CarSpeed 22
        // gives 88, which is the third band.
        if (Speed <= 75)//60-75
        {
            if (!SpeedColors[0].gameObject.activeSelf)
            {
                ShowSpeedColorWithEffect(1);
            }
            img.color = Color_1;
        }
        if (Speed > 75 && Speed <= 85)//75-85
        {
            if (!SpeedColors[1].gameObject.activeSelf)
            {
                ShowSpeedColorWithEffect(2);
            }
            img.color = Color_2;
        }
        if (Speed > 85 && Speed <= 95)//85-95
        {
            if (!SpeedColors[2].gameObject.activeSelf)
            {
                ShowSpeedColorWithEffect(3);
            }
            img.color = Color_3;
        }
        if (Speed > 95 && Speed <= 105)//95-105
        {
            if (!SpeedColors[3].gameObject.activeSelf)
            {
                ShowSpeedColorWithEffect(4);
            }
            img.color = Color_4;
        }
        if (Speed > 105)
        {
            if (!SpeedColors[4].gameObject.activeSelf)
            {
                ShowSpeedColorWithEffect(5);
            }
            img.color = Color_5;
        }
    }

    #endregion








    #region 游戏结束界面

    public GameObject GameOverPanel;
    public Text EndScore_Gamevoer;
    public Text BestScore_Gamevoer;
    public Text GoldText_Gamevoer;
    public Text Repair_Gameover;
    public Text RepairText_Shop;
    public Text Tool_1_Shop;
    public Text Tool_2_Shop;
    /// <summary>
    /// Hides the speed bars and empties the slider. The slider keeps the colour it was last given.
    /// </summary>
    public void ResetGameUI()
    {
        HideSpeedColor();

        SpeedSlider.fillAmount = 0;
    }

    /// <summary>
    /// Fills in and opens the game-over panel only when an object tagged Player exists and its
    /// Rigidbody speed is 9 or less. Otherwise the method only hides the warning overlay.
    /// </summary>
    public void ShowGameOverUI()
    {
        Instance.WarmingUI.SetActive(false);
        //显示结算界面
        //【重要】_______判断是否可以复活(车速没有变成0)

        GameObject CarObj = GameObject.FindWithTag("Player");

        if (CarObj)
        {
            Debug.Log("车速为”："+ CarObj.GetComponent<Rigidbody>().velocity.magnitude);
            //撞友的是车的时候才可以复活
            if (CarObj.GetComponent<Rigidbody>().velocity.magnitude <= 9)
            {
                // The repair button is always enabled at this point. With no cards it gets the
                // NotHave sprite and its count label is hidden, and RepairCar itself returns early
                // when the count is zero.
                RepairButton.GetComponent<Button>().enabled = true;
                if (Data.RepairNumber >= 1)
                {
                    RepairButton.GetComponent<Image>().sprite = Have;
                    RepairButton.transform.GetChild(0).gameObject.SetActive(true);
                    RepairButton.transform.GetChild(0).GetComponent<Text>().text = Data.RepairNumber.ToString();
                }
                else
                {
                    RepairButton.GetComponent<Image>().sprite = NotHave;
                    RepairButton.transform.GetChild(0).gameObject.SetActive(false);
                }




                //刷新记录
                //最好记录
                BestScore_Gamevoer.text = Data.Instance.BestScore.ToString();
                //这次得分
                EndScore_Gamevoer.text = Game_Score.text;

                //游戏币
                GoldText_Gamevoer.text = Data.GoldNumber.ToString();

                //维修card
                Repair_Gameover.text = Data.RepairNumber.ToString();


                Nativebridge.Instance.ShowBanner(true);
                //激活结束面板
                PauseButton.SetActive(false);
                GameOverPanel.SetActive(true);

                // The panel grows from 0.6 to full scale over 0.5 s. Only after that does the
                // interstitial check run, which fires when PlayTimeSinceAd reaches 50 and resets
                // it to 0.
                Transform Panel = GameOverPanel.transform.GetChild(0);
                Panel.transform.localScale = Vector3.one * 0.6f;
                Panel.transform.DOScale(Vector3.one, 0.5f).OnComplete(
                    () =>
                    {
                        if (Nativebridge.PlayTimeSinceAd >= 50)
                        {
                            Nativebridge.PlayTimeSinceAd = 0;
                            Nativebridge.Instance.ShowInterstitialAd();
                        }
                    }
                    );

                // The tool panels are hidden last, after the game-over panel is already active.
                HideToolImage();
            }
        }
    }



    /// <summary>
    /// ShowGameOverUI runs 1.5 s later, so the Player's velocity is checked at that later moment,
    /// not when this is called.
    /// </summary>
    public void CallShowGameOverUI()
    {
        Invoke("ShowGameOverUI", 1.5f);
    }
    #endregion


    #region 游戏场景中修复功能
    //【重要】点击修复按钮执行调用的函数
    public void RepairCar()
    {
        // Returns without any animation when no repair cards are left. Otherwise the wrench icon
        // snaps to the position recorded in Start and moves to RepariMark over 0.6 s. Only when it
        // arrives does GameCtl.RepairCar run; this method itself leaves the card count unchanged.
        if (Data.RepairNumber <= 0)
        {
            return;
        }

        RepairCar_UI.transform.position = markPos;

        // Read before the tween starts, so the callback uses this object even if Data's reference
        // changes in the meantime.
        GameObject Manager = Data.Instance.Manager;

        RepairCar_UI.transform.DOMove(RepariMark.transform.position, 0.6f).OnComplete(
            () =>
            {
                Manager.GetComponentInChildren<GameCtl>().RepairCar();
            }
            );
    }

    public Image RepairCar_UI;
    public Image RepariMark;
    Vector3 markPos;

    #endregion



    #region 游戏中的定义

    /// <summary>
    /// Its first child holds the Text that shows the repair-card count.
    /// </summary>
    public GameObject RepairButton;

    public Sprite Have;
    public Sprite NotHave;

    #endregion






    #region 游戏途中撞车ui显示

    public GameObject AddScore;

    //【重要】撞车之后UICtl调用的函数
    public void ChaoChe(GameObject Target)
    {

        // Deactivating the popup first restarts it even while an earlier one is still rising.
        AudioManager.Instance.Chaoche();
        AddScore.SetActive(false);
        //先找到撞上车的3D屏幕坐标
        Vector2 screenPos = Camera.main.WorldToScreenPoint(Target.transform.position);

        //再将得到的值变为canvas下的2D的真实位置
        Vector2 myposition = Vector2.zero;

        // The canvas size is in canvas units, which can differ from the screen size in pixels.
        Vector2 size = GameCanvas.GetComponent<RectTransform>().sizeDelta;


        // Scales screen pixels to canvas units by proportion. For example, on a 1080-pixel-wide
        // screen with a 720-unit-wide canvas, pixel x 540 becomes 360. Because anchoredPosition is
        // measured from the anchor, the popup lines up with the car only when AddScore is anchored
        // at the canvas's bottom-left corner.
        myposition.x = screenPos.x / Screen.width  *size.x;
        myposition.y = screenPos.y / Screen.height * size.y;

        //再将这个真实位置设为AddScore的位置
        AddScore.transform.GetComponent<RectTransform>().anchoredPosition = myposition;
        Debug.Log(myposition);
        AddScore.SetActive(true);

        // Rises one world unit over one second, then hides; another overtake kills the rise and
        // restarts it.
        AddScore.transform.DOKill();
        AddScore.transform.DOMoveY(AddScore.transform.position.y + 1, 1).OnComplete(
            () =>
            {
                AddScore.SetActive(false);
            }
            );
    }


    #endregion


    //UI提示机制
    [Header("提示")]
    public GameObject Tip;

    /// <summary>
    /// Writes "COIN+" followed by the amount into the first child's Text. For example, 30 becomes
    /// COIN+30.
    /// </summary>
    public void ShowTip(int GoldNumber)
    {
        Tip.gameObject.SetActive(true);
        Tip.transform.GetChild(0).GetComponent<Text>().text = "COIN+" + GoldNumber;
    }


    #region 新手导航

    public GameObject GuidePanel;

    /// <summary>
    /// Fades the first guide image to full opacity over 1 s, but only if GuideReady is still set
    /// and that image is inactive. Once it runs, every later call returns early.
    /// </summary>
    public void ShowGuide_1()
    {
        if (GuideReady == false)
        {
            return;
        }
        Debug.Log("新手指导 ====1");
        Transform G1 = GuidePanel.transform.GetChild(0);
        if (!G1.gameObject.activeSelf)
        {
            G1.gameObject.SetActive(true);
            GuideReady = false;
            G1.transform.GetComponent<Image>().DOFade(1, 1);
        }
    }

    /// <summary>
    /// Each of these lets its guide step's hide method run only once; nothing sets them back to
    /// true.
    /// </summary>
    bool Hide1 = true;
    bool Hide2 = true;

    /// <summary>
    /// The guide images are GuidePanel's children 0 to 3, in order. This fades image 0 out over 1
    /// s, then activates image 1 and fades it in.
    /// </summary>
    public void HideGuide_1()
    {
        Debug.Log("隐藏导航1111");
        if (Hide1 == false)
        {
            return;
        }
        Hide1 = false;
        Transform G1 = GuidePanel.transform.GetChild(0);
        G1.transform.GetComponent<Image>().DOFade(0, 1).OnComplete(
            () =>
            {
                Transform G2 = GuidePanel.transform.GetChild(1);
                G2.gameObject.SetActive(true);
                G2.transform.GetComponent<Image>().DOFade(1, 1);
                Show1 = true;
            }
            );
    }

    /// <summary>
    /// Runs the rest of the guide as nested callbacks. Image 2 fades in, holds for 2 s by fading to
    /// its current alpha, then fades out. Image 3 fades in and holds for 1 s. About 7 s after the
    /// call, image 3 starts a 0.5 s fade-out, the pause button returns and "First" is saved as 1.
    /// </summary>
    public void HideGuide_2()
    {
        Debug.Log("隐藏导航1111");
        if (Hide2 == false)
        {
            return;
        }
        Hide2 = false;
        Transform G2 = GuidePanel.transform.GetChild(1);
        G2.transform.GetComponent<Image>().DOFade(0, 1).OnComplete(
            () =>
            {
                Transform G3 = GuidePanel.transform.GetChild(2);
                G3.gameObject.SetActive(true);
                G3.transform.GetComponent<Image>().DOFade(1, 1).OnComplete(
                    () =>
                    {
                        //保持2秒
                        G3.transform.GetComponent<Image>().DOFade(1, 2).OnComplete(
                            () =>
                            {
                                G3.transform.GetComponent<Image>().DOFade(0, 1).OnComplete(
                                 () =>
                                 {

                                     //第四个面板
                                     Transform G4 = GuidePanel.transform.GetChild(3);
                                     G4.gameObject.SetActive(true);
                                     G4.transform.GetComponent<Image>().DOFade(1, 1).OnComplete(
                                    () =>
                                    {
                                        //保持1秒
                                        G4.transform.GetComponent<Image>().DOFade(1, 1).OnComplete(
                                            () =>
                                            {
                                                //连续2个进度条之后停顿1秒才消失
                                                G4.transform.GetComponent<Image>().DOFade(0, 0.5f);
                                                Instance.PauseButton.SetActive(true);

                                                PlayerPrefs.SetInt("First", 1);
                                            }
                                            );
                                    }
                                    );


                                 }
                                 );
                            }
                            );
                    }
                    );
            }
            );
    }

    #endregion

    #endregion
}
