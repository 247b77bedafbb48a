/*
 * Keeps five lists of pre-placed road segments, one per road type, and hands them out by a 1-based
 * number. Pop takes the head of the matching list while it has more than one entry; otherwise it
 * instantiates a fresh copy of that type's prefab under Data.RoadBottle. Either way the segment is
 * appended to Data.RoadOnPath. PushRoad removes a segment from RoadOnPath and destroys it. A
 * single Tunel object is moved into place on demand and hidden again by the next Pop.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadController : MonoBehaviour {

    /// <summary>
    /// Filled in Awake in order from RoadList_1 to RoadList_5, so road number N lives at index N -
    /// 1.
    /// </summary>
    public List<List<GameObject>> RoadList_All = new List<List<GameObject>>(); ///路面总容器
    public GameObject L1;
    public List<GameObject> RoadList_1;
    public GameObject L2;
    public List<GameObject> RoadList_2;
    public GameObject L3;
    public List<GameObject> RoadList_3;
    public GameObject L4;
    public List<GameObject> RoadList_4;
    public GameObject L5;
    public List<GameObject> RoadList_5;



    public GameObject Tunel;

    /// <summary>
    ///最大道路数量
    /// </summary>
    private int MaxNumber = 3;

    private void Awake()
    {
        RoadList_All.Add(RoadList_1);
        RoadList_All.Add(RoadList_2);
        RoadList_All.Add(RoadList_3);
        RoadList_All.Add(RoadList_4);
        RoadList_All.Add(RoadList_5);
    }
    /// <summary>
    /// 取出道路并失活一部分
    /// </summary>
    /// <returns></returns>
    public GameObject Pop(int RoadNo)
    {
        if (Tunel.activeSelf)
        {
            Tunel.SetActive(false);
        }
        // Example: with RoadNo 3 and two entries left, the first is taken; with only one left, a
        // new copy of L3 is made instead.
        if (RoadList_All[RoadNo - 1].Count > 1)///评估道路总数量大于1则取出道路
        {
            GameObject No1 = RoadList_All[RoadNo - 1][0];
            RoadList_All[RoadNo - 1].Remove(No1);
            Data.Instance.RoadOnPath.Add(No1);
            Debug.Log("创建道路" + No1.name + " "+No1.transform.GetSiblingIndex().ToString());
            No1.SetActive(true);
            Debug.Log("够用");
            return No1;
        }
        else
        {
            switch (RoadNo)
            {
                case 1:
                    {
                        GameObject No1 = Instantiate(L1,Data.Instance.RoadBottle.transform);
                        Data.Instance.RoadOnPath.Add(No1);
                        No1.SetActive(true);
                        return No1;
                    }
                case 2:
                    {
                        GameObject No1 = Instantiate(L2,Data.Instance.RoadBottle.transform);
                        Data.Instance.RoadOnPath.Add(No1);
                        No1.SetActive(true);
                        return No1;
                        
                    }
                case 3:
                    {
                        GameObject No1 = Instantiate(L3, Data.Instance.RoadBottle.transform);
                        Data.Instance.RoadOnPath.Add(No1);
                        No1.SetActive(true);
                        return No1;
                    }
                case 4:
                    {
                        GameObject No1 = Instantiate(L4,Data.Instance.RoadBottle.transform);
                        Data.Instance.RoadOnPath.Add(No1);
                        No1.SetActive(true);
                        return No1;
                    }
                case 5:
                    {
                        GameObject No1 = Instantiate(L5, Data.Instance.RoadBottle.transform);
                        Data.Instance.RoadOnPath.Add(No1);
                        No1.SetActive(true);
                        return No1;
                    }
                // Numbers outside 1 to 5 return null.
                default:
                    {
                        Debug.Log("取道路失败");
                        return null;
                    }
            }
        }

    }
    /// <summary>
    /// 回收
    /// </summary>
    public void PushRoad(GameObject Road)
    {
        ///取出编号
        int RoadNo = int.Parse(Road.transform.name.Substring(1, 1));
        Road.transform.Find("trigger").GetComponent<OnTriggerCreateRoad>().Trigger = true;
        Data.Instance.RoadOnPath.Remove(Road);
        if (RoadList_All[RoadNo - 1].Count > MaxNumber)
        {
            Destroy(Road);
            return;
        }
        Destroy(Road);
    }
    /// <summary>
    /// Moves the one shared tunnel to z = 100 × Data.RoadNumber and shows it, so only one tunnel
    /// can be visible at a time.
    /// </summary>
    public void CreateTunnel(int Number)
    {
        Tunel.transform.position = new Vector3(0,0,100 * Data.RoadNumber);
        Tunel.gameObject.SetActive(true);
    }
}
