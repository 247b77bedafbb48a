/*
 * While Follow is true, eases the camera toward a point 7 units behind Target on z and keeps its x
 * and y unchanged. ResetPos returns it to where it started.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{

    //场景摄像机脚本
    public GameObject Target;//场景中车
    public bool Follow;//摄像机是否跟随的状态
    Vector3 StartPos;//摄像机的开始坐标

    float x;
    void Start()
    {
        StartPos = transform.position;
        x = transform.position.x;
        Follow = false;
    }

    void FixedUpdate()
    {
        if (Follow)
        {
            Vector3 Tg = Target.transform.position;
            // With a 0.02 s step the lerp factor is 0.1, so each physics step closes a tenth of
            // the remaining distance.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, Tg.z - 7), 5 * Time.deltaTime);
        }
    }

    //摄像机重置位置
    public void ResetPos()
    {
        transform.position = StartPos;
    }
}
