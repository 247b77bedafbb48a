/*
 * Spawns enemy cars from a fixed pool on a timer: every 5 to 9 whole seconds, while the player has
 * control and the first-time flag is off, it picks one of seven pooled cars, not the same index
 * twice in a row, and places it 50 units ahead of the player in the left or right lane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCtl : MonoBehaviour
{
    //释放出来的数组
    public List<GameObject> EnemyCarList;
    public GameObject EnemyBottle;
    GameObject target;

    int currentNumber;
    public void StartCreateEnemy()
    {
        target = GameObject.FindWithTag("Player");
        StartCoroutine("CreateEnemy");
    }
    public void StopCreateEnemy()
    {
        StopCoroutine("CreateEnemy");
    }
    void OnDisable()
    {
        StopCoroutine("CreateEnemy");
    }

    IEnumerator CreateEnemy()
    {
        Debug.Log("主角的名字是" + target.name);
        while (true)
        {
            // Integer Range excludes the upper bound, so waits are 5 to 9 seconds.
            int tempTime = Random.Range(5, 10);
            yield return new WaitForSeconds(tempTime);
            target = GameObject.FindWithTag("Player");
            if (Data.AllowCtlCar)
            {
                if (!GameCtl.isFirstTime)
                {
                    //随机获得下一个数
                    int number = Random.Range(0, 7);
                    // A repeat is bumped to the next index with wrap; e.g. current 6 and a draw of
                    // 6 gives 7, which wraps to 0. EnemyCarList must hold at least seven cars.
                    if (currentNumber != number)
                    {
                        currentNumber = number;
                    }
                    else
                    {
                        number++;
                        if (number == 7)
                        {
                            number = 0;
                        }
                        currentNumber = number;
                    }
                    // Indices 0 to 3 go to the left lane at -2.7, indices 4 to 6 to the right lane
                    // at 2.7.
                    float Sharp_X = currentNumber >= 4 ? 2.7f : -2.7f;
                    if (target)
                    {
                        var targetpos = target.transform.position;
                        //根据随机下一组数据创建车辆，并关闭
                        GameObject car = EnemyCarList[currentNumber];
                        // Deactivating first makes OnEnable run again on reactivation, giving a
                        // fresh speed and cleared blinkers even if the car was still active.
                        car.SetActive(false);
                        car.transform.position = new Vector3(Sharp_X, 0, targetpos.z + 50);
                        car.GetComponent<EnemyCar>().Go = true;
                        car.SetActive(true);
                        Debug.Log("创建车辆");
                    }
                    else
                    {
                        Debug.Log("被销毁");
                    }
                }
            }
        }
    }
}
