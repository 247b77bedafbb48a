/*
 * Runs a seven-day sign-in calendar saved in PlayerPrefs: SignTime holds the streak day to offer
 * next, and LastS holds the date of the last sign-in. Awake seeds both keys, then Start hides the
 * panel and calls Check. Check compares LastS with today and yesterday to skip, continue the
 * streak or restart it at day one, then shows the panel and paints each button's sprite. A
 * ClickSign click then calls SignMark, which stores today's date and advances the day.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Qiandao : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject SignPanel;
    void Start()
    {
        SignPanel.SetActive(false);
        Check();
    }

    /// <summary>
    /// Check addresses index 6 directly, so the list is expected to hold seven buttons in day
    /// order.
    /// </summary>
    public List<GameObject> SignButtons;
    public Sprite NotSigned;
    public Sprite HasSigned;
    public Sprite NowSigned;
    /// <summary>
    /// Awake runs before Start, so both keys exist when Check first reads them.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("SignTime"))//如果没有存储签到时间数据
        {
            PlayerPrefs.SetInt("SignTime", 0);//连续签到为0
        }
        if (!PlayerPrefs.HasKey("LastS"))
        {
            // "1" never equals a date, so a fresh install always falls to the reset branch.
            PlayerPrefs.SetString("LastS", "1");//上一次登录的，连续签到为0，上一次登录时间为1
        }
    }
    public  void Check()
    {
        // Whole dates are compared, so a gap of whole weeks does not look like yesterday or today.
        string Yesterday = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        string Today = System.DateTime.Now.ToString("yyyy-MM-dd");

        if (Yesterday.Equals(PlayerPrefs.GetString("LastS")))
        {
            ShowSignUI();
            Debug.Log("====启动签到方法第" + PlayerPrefs.GetInt("SignTime") + "天");
            // SignTime 0 after a streak means the last slot is offered; with seven buttons that is
            // index 6, and the six before it are signed.
            if (PlayerPrefs.GetInt("SignTime") == 0)
            {
                for (int i = 0; i < SignButtons.Count - 1; i++)
                {
                    SignButtons[i].GetComponent<Button>().enabled = false;
                    SignButtons[i].GetComponent<Image>().sprite = HasSigned;
                }
                SignButtons[SignButtons.Count - 1].GetComponent<Image>().sprite = NowSigned;
            }
            else if (PlayerPrefs.GetInt("SignTime") <= 6)
            {
                // For example, with SignTime 3, index 2 is offered, 0 and 1 show as signed and 3
                // to 6 as unsigned; every button except the offered one is disabled.
                SignButtons[PlayerPrefs.GetInt("SignTime") - 1].GetComponent<Image>().sprite = NowSigned;
                for (int i = 0; i < PlayerPrefs.GetInt("SignTime") - 1; i++)
                {
                    SignButtons[i].GetComponent<Button>().enabled = false;
                    SignButtons[i].GetComponent<Image>().sprite = HasSigned;
                }
                for (int i = PlayerPrefs.GetInt("SignTime"); i < SignButtons.Count; i++)
                {
                    SignButtons[i].GetComponent<Button>().enabled = false;
                    SignButtons[i].GetComponent<Image>().sprite = NotSigned;
                }
            }
            else if (PlayerPrefs.GetInt("SignTime") == 7)
            {
                for (int i = 0; i < SignButtons.Count - 1; i++)
                {
                    SignButtons[i].GetComponent<Button>().enabled = false;
                    SignButtons[i].GetComponent<Image>().sprite = HasSigned;
                }
                SignButtons[6].GetComponent<Image>().sprite = NowSigned;
            }
        }
        else
        {
            // Already signed today: the method returns before ShowSignUI, so the panel stays
            // hidden.
            if (PlayerPrefs.GetString("LastS").Equals(Today))
            {
                Debug.Log("====今天签到过了");
                return;
            }
            else
            {
                ShowSignUI();
                // SignTime becomes 1 before the click, so SignMark later moves it to 2 for
                // tomorrow.
                PlayerPrefs.SetInt("SignTime",1);
                Debug.Log("====没有连续签到，重新启动签到方法");
                for (int i = 1; i < SignButtons.Count; i++)
                {
                    SignButtons[i].GetComponent<Button>().enabled = false;
                    SignButtons[i].GetComponent<Image>().sprite = NotSigned;
                }
                SignButtons[0].GetComponent<Image>().sprite = NowSigned;
            }
        }

    }
    public void SignMark()
    {
        string datetime;
        datetime = System.DateTime.Now.ToString("yyyy-MM-dd");
        PlayerPrefs.SetString("LastS", datetime);
        // Signing day six raises SignTime to 7, which wraps to 0 so the next day's Check offers
        // the final slot; signing that slot gives 1 and starts a new week.
        PlayerPrefs.SetInt("SignTime", PlayerPrefs.GetInt("SignTime") + 1);
        if(PlayerPrefs.GetInt("SignTime") >= 7)
        {
            PlayerPrefs.SetInt("SignTime", 0);
        }


    }

    public void ShowSignUI()
    {
        SignPanel.gameObject.SetActive(true);
        Transform Panel = SignPanel.transform.GetChild(0);
        // The first child starts at half size, and DOTween grows it to full size over one second.
        Panel.transform.localScale = Vector3.one * 0.5f;
       
        Panel.transform.DOScale(Vector3.one, 1f);
    }

}
