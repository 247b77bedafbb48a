/*
 * Hooks its Button to Buy, which takes NeedMoneyNumber gold from PlayerPrefs key G and adds tool
 * ToolNo through GameCtl, or else warns and opens the low-money panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuyShop : MonoBehaviour {

    public int ToolNo;//0代表修车道具 ;1代表转灯道具 ;2代表保护道具

    public int NeedMoneyNumber;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Buy);
    }
    public void Buy()
    {
        if (Data.GoldNumber >= NeedMoneyNumber)
        {
            // The balance is written before AddTool runs, so the display shows the new amount
            // first.
            PlayerPrefs.SetInt("G", Data.GoldNumber - NeedMoneyNumber);
            UICtl.Instance.UpdateGoldNumberText();
           Data.Instance.Manager.GetComponentInChildren<GameCtl>().AddTool(ToolNo);
        }
        else
        {
            AudioManager.Instance.MoneyWarm();
            UICtl.Instance.MoneyUI.SetActive(true);
        }
    }
}
