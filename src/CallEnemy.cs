/*
 * Collision trigger that sits under the player car. An AI car that enters is blocked unless the
 * parent CarController has GreenLight on. On exit, AI cars (only while Data.AllowCtlCar is set)
 * and gold are deactivated, and tools are destroyed.
 */
using UnityEngine;

public class CallEnemy : MonoBehaviour
{
    //赛道上的碰撞检测脚本
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("AI"))
        {
            if (!transform.parent.GetComponent<CarController>().GreenLight)
            {
                other.GetComponent<EnemyCar>().Block();
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag.Equals("AI") && Data.AllowCtlCar)
        {
            other.gameObject.SetActive(false);
        }
        //碰维金币
        if (other.transform.tag.Equals("Gold"))
        {
            other.gameObject.SetActive(false);
        }
        //碰维道具，销毁
        if (other.transform.tag.Equals("Tool"))
        {
            Destroy(other.gameObject);
        }
    } 
}
