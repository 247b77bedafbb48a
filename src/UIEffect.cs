/*
 * Slides a UI element between two marker objects each time it is enabled, and the direction
 * alternates on every enable. Show makes it travel from m2 to m1, Hide from m1 to m2, and both
 * work by disabling and re-enabling the object so that OnEnable runs again. With TurnRright set,
 * the element's Button stays disabled until the move ends, which takes 0.6 s towards m1 and 0.4 s
 * towards m2. Without TurnRright, both moves take 0.6 s with an OutBack overshoot.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UIEffect : MonoBehaviour
{

    public GameObject m1;
    public GameObject m2;
    public bool TurnRright;

    /// <summary>
    /// True means the next enable moves the element to m1. OnEnable flips this flag, so re-enabling
    /// without Show or Hide reverses the previous direction.
    /// </summary>
    bool Back = true;


    private void OnEnable()
    {
        //先获取点击开始游戏可以防止多次点击造成UI错乱
        if (TurnRright)
        {
            GetComponent<Button>().enabled = false;
        }

        if (TurnRright)
        {
            if (Back)
            {
                Back = false;
                // A zero-duration move snaps the element to its start point before the real move
                // begins.
                transform.DOMove(m2.transform.position, 0f).OnComplete(
                    () =>
                    {
                        transform.DOMove(m1.transform.position, 0.6f).OnComplete(
                            () =>
                            {
                                GetComponent<Button>().enabled = true;
                            }
                            );
                    }
                    );
            }
            else
            {
                Back = true;
                transform.DOMove(m1.transform.position, 0f).OnComplete(
                    () =>
                    {
                        transform.DOMove(m2.transform.position, 0.4f).OnComplete(
                            () =>
                            {
                                GetComponent<Button>().enabled = true;
                            }
                            );
                    }
                    );
            }
        }
        else
        {
            if (Back)
            {
                Back = false;
                transform.DOMove(m2.transform.position, 0f).OnComplete(
                    () =>
                    {
                        transform.DOMove(m1.transform.position, 0.6f).SetEase(Ease.OutBack);
                    }
                    );
            }
            else
            {
                Back = true;
                transform.DOMove(m1.transform.position, 0f).OnComplete(
                  () =>
                  {
                      transform.DOMove(m2.transform.position, 0.6f).SetEase(Ease.OutBack);
                  }
                  );
            }
        }
    }



    public void Hide()
    {
        //禁用并启动
        gameObject.SetActive(false);
        Back = false;
        gameObject.SetActive(true);

    }
    public void Show()
    {
        //禁用并启动
        gameObject.SetActive(false);
        Back = true;
        gameObject.SetActive(true);
    }



}
