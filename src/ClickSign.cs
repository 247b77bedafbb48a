/*
 * A daily sign-in button. Clicking it shows its fourth child as a mark and stores the gold total
 * plus this button's GoldNumber under "G". It then swaps to Qiandao's signed sprite, disables
 * itself and has Qiandao record the sign-in.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSign : MonoBehaviour
{

    public int GoldNumber;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Sign);

        // The fourth child starts hidden, so the mark appears only after a click.
        if (transform.GetChild(3).gameObject.activeSelf)
        {
            transform.GetChild(3).gameObject.SetActive(false);
        }


    }
    private void Sign()
    {
        transform.GetChild(3).gameObject.SetActive(true);
        
        AudioManager.Instance.ClickButton();
      
        PlayerPrefs.SetInt("G", Data.GoldNumber + GoldNumber);
        UICtl.Instance.UpdateGoldNumberText();
        Debug.Log(Data.GoldNumber);
        GameObject Manager = Data.Instance.Manager;
        GetComponent<Image>().sprite = Manager.GetComponentInChildren<Qiandao>().HasSigned;
        // Disabling the button keeps the same reward from being claimed twice while this screen
        // stays up.
        GetComponent<Button>().enabled = false;
        Manager.GetComponentInChildren<Qiandao>().SignMark();

        UICtl.Instance.ShowTip(GoldNumber);

    }

}
