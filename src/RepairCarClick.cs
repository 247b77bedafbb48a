/*
 * A repair button. With at least one repair item it asks UICtl to repair; otherwise it asks
 * AdManager for an ad that grants a repair tool. Either way the button is then disabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class RepairCarClick : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    public void Click()
    {
        GameObject Manager = Data.Instance.Manager;
        if (Data.RepairNumber >= 1)
        {
            //点击使用道具
            UICtl.Instance.RepairCar();
            transform.GetComponent<Button>().enabled = false;

        }
        else
        {
            //弹出广告
            Manager.GetComponentInChildren<AdManager>().WatchAdToAddRepairTool();
            transform.GetComponent<Button>().enabled = false;

        }
      
    }
}
