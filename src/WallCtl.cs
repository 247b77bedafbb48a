/*
 * Handles the player car hitting a wall. A hit by a living car flashes the warning UI, plays the
 * death sound, takes one HP, frees the rigidbody and pushes the car away. It also stops camera
 * follow and input and zeroes the speed display. The car then either resumes through
 * ReContinueGame or the run ends.
 */
using UnityEngine;

public class WallCtl : MonoBehaviour 
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag.Equals("Player"))
        {
            if (collision.transform.GetComponent<CarController>().Allive)
            {
                UICtl.Instance.WarmingUI.SetActive(true);     
                CarAudio.Instance.CarDie();

                Data.CarHP--;
                Debug.Log("Life" + Data.CarHP);
                UICtl.Instance.UpdateBloods();
                // Clearing every freeze flag lets the pushed car tumble freely.
                collision.transform.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeAll;
                GameObject Player = GameObject.FindWithTag("Player");
                if (Player.GetComponent<CarController>().Allive)
                {
                    // Setting Allive to false makes later wall contacts skip all of this until the
                    // car is revived.
                    Player.GetComponent<CarController>().Allive = false;
                    Debug.Log("西内");
                    Camera.main.GetComponent<FollowCamera>().Follow = false;


                    Data.AllowCtlCar = false;
                    Player.GetComponent<CarController>().HideDanqi();

                    // Force 100 is applied from the wall's position with a radius of 20.
                    Player.GetComponent<Rigidbody>().AddExplosionForce(100, this.transform.position, 20);
                    UICtl.Instance.SpeedSlider.fillAmount = 0;
                    UICtl.Instance.Game_Speed.text = "0";
                    UICtl.Instance.HideSpeedColors();

                    // On a first-time death the HP loss is undone at once, so the first crash
                    // costs nothing.
                    if (GameCtl.isFirstTime)
                    {
                        //如果是第一次死亡
                        Data.CarHP++;
                        Debug.Log("Life" + Data.CarHP);
                        UICtl.Instance.UpdateBloods();
                        Player.GetComponent<CarController>().ReContinueGame();
                        return;
                    }

                    // For example, 2 HP before the crash leaves 1 and the game resumes; 1 HP
                    // leaves 0 and the game ends.
                    if(Data.CarHP >= 1)
                    {
                        //剩余生命值>=1
                        Player.GetComponent<CarController>().ReContinueGame();
                    }
                    else
                    {
                        //游戏结束
                        AudioManager.Instance.PlayFailBG();
                 
                        Debug.Log("游戏失败");
                        // A score equal to the best also writes "H", since the test is
                        // greater-or-equal.
                        if (int.Parse(UICtl.Instance.Game_Score.text) >= Data.Instance.BestScore)
                        {
                            Debug.Log("刷新最高分："+ Data.Instance.BestScore);
                            PlayerPrefs.SetInt("H", int.Parse(UICtl.Instance.Game_Score.text));
                        }
                        UICtl.Instance.CallShowGameOverUI();
                    }//游戏结束
                }
            }         
            

        }
        
    }
}
