/*
 * Switches the garage panel between a car tab and a shop tab, and returns to the main menu.
 * Showing cars also turns the preview car to its per-car angle. It then reads the lock string to
 * choose between buy and play buttons, shows an ad-progress counter for locked cars, and fills
 * three stat bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class Switchover : MonoBehaviour
{
    public GameObject CarsButton;
    public GameObject ItemsButton;
    public GameObject CarsContent;
    public GameObject ItemsContent;
    //小按钮
    public GameObject CarsButton_Little;
    public GameObject ItemsButton_Little;
    public GameObject BacktoMainButton_1;
    public GameObject BacktoMainButton_2;

    //切换汽车
    public GameObject CarShow;

    public GameObject VedioUI;
    void Start()
    {
        CarsButton_Little.transform.GetComponent<Button>().onClick.AddListener(ShowCars);
        ItemsButton_Little.transform.GetComponent<Button>().onClick.AddListener(ShowShop);
        BacktoMainButton_1.transform.GetComponent<Button>().onClick.AddListener(ShowMain);
        BacktoMainButton_2.transform.GetComponent<Button>().onClick.AddListener(ShowMain);
        // Start and OnEnable both call ShowCars, so the car tab is the default each time the panel
        // opens.
        ShowCars();
    }
    private void OnEnable()
    {
        ShowCars();

    }
    public void ShowShop()
    {
        //购物页面产生时更新购物数据
        UICtl.Instance.UpdateShopData();
        CarsButton.SetActive(false);
        ItemsButton.SetActive(true);
        CarsContent.SetActive(false);
        ItemsContent.SetActive(true);
        
    }

    public void ShowCars()
    {
        CarsButton.SetActive(true);
        ItemsButton.SetActive(false);
        CarsContent.SetActive(true);
        ItemsContent.SetActive(false);


        ShowCar show = CarShow.GetComponent<ShowCar>();
        GameObject car = CarShow.GetComponent<ShowCar>().CarF;
        Vector3 v = new Vector3(0, CarShow.GetComponent<ShowCar>().CarAngel[Data.CarNo], 0);
        car.transform.rotation = Quaternion.Euler(v);
        // Each car has one character in the LockCAR string, and "A" marks a locked car; the string
        // must have a character at Data.CarNo or Substring throws.
        if (PlayerPrefs.GetString(ShowCar.LockCAR).Substring(Data.CarNo,1).Equals("A"))
        {
            //如果此车车需要解锁
            show.BuyButton.SetActive(true);
            show.PlayButton.SetActive(false);            
            VedioUI.SetActive(true);

            Text Number = VedioUI.transform.GetChild(0).GetComponent<Text>();
            // LCC and LC are also read one character per car, so each count is a single digit and
            // shows as, for example, "1/3".
            string now = PlayerPrefs.GetString("LCC").Substring(Data.CarNo, 1);
            string need = PlayerPrefs.GetString("LC").Substring(Data.CarNo, 1);
            Number.text = now+"/"+need;
        }
        else
        {
            //显示操作按钮
            show.BuyButton.SetActive(false);
            show.PlayButton.SetActive(true);
            VedioUI.SetActive(false);
        }
             
        // Stats count in thirds: a value of 2 fills 0.667 of the bar, and 3 fills it completely.
        show.Slider_Life.fillAmount = 1f/3 * show.CarLife[Data.CarNo];
        show.Slider_Accaleration.fillAmount = 1f/3 * show.CarAccaleration[Data.CarNo];
        show.Slider_Deceleration.fillAmount = 1f / 3 * show.CarDeceleration[Data.CarNo];
    }
    /// <summary>
    /// Hides ReadyPanel and brings back the main menu buttons.
    /// </summary>
    public void ShowMain()
    {
        UICtl.Instance.ReadyPanel.SetActive(false);
        UICtl.Instance.ShowMainButton();
    }

}
