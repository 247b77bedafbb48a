/*
 * Pooled enemy car that drives forward at a random speed, swerves across lanes with a blinker when
 * Block is called, and resolves crashes with the player. OnEnable resets its state each time
 * EnemyCtl reactivates it, and FixedUpdate sets its velocity while Run is true. A hit on a live
 * player costs one HP and then either shows game over or starts the respawn.
 */
using UnityEngine;
using DG.Tweening;
public class EnemyCar : MonoBehaviour
{
    public GameObject Light_L;
    public GameObject Light_R;
    int Speed;
    //敌人X轴速度
    public float Spped_X;
    /// <summary>
    /// Lets Block act once per spawn; EnemyCtl sets it back to true before reactivating the car.
    /// </summary>
    public bool Go = true;
    bool Run = true;
    private void OnEnable()
    {
        Run = true;
        Light_L.SetActive(false);
        Light_R.SetActive(false);
        // The integer overload excludes the upper bound, so forward speed is 5 to 9.
        Speed = Random.Range(5, 10);
        Spped_X = 0;
    }
    void FixedUpdate()
    {
        //设置敌人是数据
        if (transform.gameObject.activeSelf && Run)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(Spped_X, 0, Speed);
        }
    }

    public void Block()
    {
        if (!Go)
        {
            return;
        }
        float R_Time = Random.Range(.3f, 1f);
        Go = false;
        // A car on the right half turns left; x exactly 0 counts as the left side and turns right.
        if (transform.position.x > 0)
        {
            Light_L.SetActive(true);
            //向左走
            Invoke("TurnLeft", R_Time);
        }
        else
        {
            Light_R.SetActive(true);
            //向右走
            Invoke("TrunRight", R_Time);
        }
    }

    public void TurnLeft()
    {
        float Sharp = Random.Range(1f, 3f);
        // DOMoveX goes to an absolute x between -1 and -3 over one second, not an offset from
        // where the car is.
        transform.DOMoveX(-Sharp, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Light_L.SetActive(false);
            Light_R.SetActive(false);
        });
    }
    public void TrunRight()
    {
        float Sharp = Random.Range(1f, 3f);
        transform.DOMoveX(Sharp, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Light_R.SetActive(false);
        });
    }
    /// <summary>
    /// 碰撞来控制游戏输赢
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        //判断是否撞到玩家
        if (collision.transform.tag.Equals("Player")
            )
        {
            GameObject player = collision.transform.gameObject;
            if (player.GetComponent<CarController>().Allive)
            {
                CarAudio.Instance.CarDie();
                Data.CarHP -= 1;
                UICtl.Instance.UpdateBloods();
                // The complement of FreezeAll has none of the freeze bits set, so the explosion
                // below can move and spin the car until a respawn refreezes rotation.
                collision.transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeAll;
                player.GetComponent<CarController>().Allive = false;
                Debug.Log("西内");
                Camera.main.GetComponent<FollowCamera>().Follow = false;
                Data.AllowCtlCar = false;
                player.GetComponent<CarController>().HideDanqi();
                //敌人停止向前
                Run = false;
                player.GetComponent<Rigidbody>().AddExplosionForce(100, transform.position, 20);
                UICtl.Instance.SpeedSlider.fillAmount = 0f;
                UICtl.Instance.Game_Speed.text = "0";
                UICtl.Instance.HideSpeedColors();

                // At zero HP the run ends; otherwise the car respawns through ReContinue after its
                // delay.
                if (Data.CarHP < 1)//正常结束
                {
                    Debug.Log("游戏失败");
                    AudioManager.Instance.PlayFailBG();
                    // The score is read back from the UI text CarController writes; a tie with the
                    // best score is also saved under key H.
                    if (int.Parse(UICtl.Instance.Game_Score.text) >= Data.Instance.BestScore)
                    {
                        Debug.Log("刷新最高分：" + Data.Instance.BestScore);
                        PlayerPrefs.SetInt("H", int.Parse(UICtl.Instance.Game_Score.text));
                    }
                    UICtl.Instance.CallShowGameOverUI();
                }
                else
                {
                    player.GetComponent<CarController>().ReContinueGame();
                }
            }
            else
            {
                return;
            }
        }
    }
}
