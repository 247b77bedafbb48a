/*
 * Sits on the trigger child of each road segment and extends the track when the Player enters it.
 * Each accepted entry bumps Data.RoadNumber and places a new segment 100 units per number along z.
 * Every 25th segment it also inserts a tunnel and raises the speed limits. It then recycles the
 * oldest segment in Data.RoadOnPath and may spawn a coin or item ahead. The Trigger flag lets each
 * segment fire only once until it is recycled.
 */
using UnityEngine;

public class OnTriggerCreateRoad : MonoBehaviour {
    /// <summary>
    /// Cleared on first entry so the same segment cannot add a second road; recycling sets it back
    /// to true.
    /// </summary>
    public bool Trigger = true;
    private GameObject Manager;
    private void Start()
    {
        Manager = Data.Instance.Manager;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            if (!Trigger)
            { Debug.Log("====未触发"); return;}
                Trigger = false;
                Data.RoadNumber++;
                Debug.Log(Data.RoadNumber);
                // Example: entering with RoadNumber 24 makes it 25 and takes this branch; 26
                // through 49 take the plain branch.
                if (Data.RoadNumber % 25 == 0)///每到25米创建限速通知
                {
                    // A new pool from 1 to 5 is picked here and kept for the following plain
                    // segments until the next 25th segment.
                    Data.RoadNo = Random.Range(1, 6);
                    Data.LimitedMaxSpeed += 2;
                    Data.NormalSpeed += 2;
                    UICtl.Instance.SpeedUpUI.SetActive(true);
                    Debug.Log("道路编号" + Data.RoadNo.ToString());
                    GameObject No = Manager.GetComponentInChildren<RoadController>().Pop(Data.RoadNo);
                    // This segment goes one slot further on, at (RoadNumber + 1) * 100, leaving
                    // the slot at RoadNumber * 100 for the tunnel; the count then skips that slot.
                    // Example: segment 25 goes to z = 2600, the tunnel to z = 2500, the next to 2700.
                    No.transform.position = new Vector3(0, 0, (Data.RoadNumber +1) * 100);
                    No.SetActive(true);
                    Debug.Log("====创建隧道");
                    Manager.GetComponentInChildren<RoadController>().CreateTunnel(Data.RoadNumber);
                    Data.RoadNumber++;
                }
                else///创建普通道路
                {
                    GameObject No = Manager.GetComponentInChildren<RoadController>().Pop(Data.RoadNo);
                    No.transform.position = new Vector3(0, 0, Data.RoadNumber * 100);
                    No.SetActive(true);
                }
            ///回收道路
            if (Data.RoadNumber >= 2 )
                {
                    // Pop appends to RoadOnPath, so index 0 is the oldest segment. Example: the
                    // second entry makes RoadNumber 2, adds the segment at z = 200 and recycles
                    // the one at z = 0, leaving z = 100 and z = 200.
                    GameObject Road = Data.Instance.RoadOnPath[0];
                    if (Road)
                    {
                        Road.transform.Find("trigger").GetComponent<OnTriggerCreateRoad>().Trigger = true;
                        Manager.GetComponentInChildren<RoadController>().PushRoad(Road);
                    }
                }
            CreateGold();

        }
    }

    private void CreateGold()
    {
        if (GameCtl.isFirstTime) ///新手引导第一局不产生
        {
            return;
        }
        // The integer range is 1 to 15. Values 1 to 6 each pick one spawn, so each has a 1 in 15
        // chance, and values 7 to 15 spawn nothing.
        int Rnd = Random.Range(1, 16);
        if (Rnd == 1)
        {
            Debug.Log("十分之一的概率产生金币");
            // Coin prefab 0 to 2 from GoldList, placed 100 to 199 units ahead of this trigger at
            // the trigger's own x.
            int GoldIndex = Random.Range(0, 3);
            Vector3 Pos = transform.position;
            int RndZ = Random.Range(100, 200);
            Instantiate(Data.Instance.GoldList[GoldIndex], Pos + new Vector3(0, 0, RndZ), Quaternion.identity, Data.Instance.ToolBottle.transform);
        }
        if (Rnd == 2)///产生右障碍物道具
        {
            Debug.Log("十分之一的概率产生右障碍物");
            Vector3 Pos = transform.position;
            int RndZ = Random.Range(100, 200);
            // Items ignore this trigger's x and use fixed lanes at x = 5.41, -5.41 or 0, still 100
            // to 199 units ahead.
            Instantiate(Data.Instance.Tools[2], new Vector3(5.41f, 0 , Pos.z) + new Vector3(0, 0, RndZ), Quaternion.identity, Data.Instance.ToolsBottle.transform);
        }
        if (Rnd == 3)///产生左障碍物道具
        {
            Debug.Log("十分之一的概率产生左障碍物");
            Vector3 Pos = transform.position;
            int RndZ = Random.Range(100, 200);
            Instantiate(Data.Instance.Tools[3], new Vector3(-5.41F, 0, Pos.z) + new Vector3(0, 0, RndZ), Quaternion.identity, Data.Instance.ToolsBottle.transform);
        }
        if (Rnd == 4)///产生加速道具
        {
            Debug.Log("十分之一的概率产生加速道具");
            Vector3 Pos = transform.position;
            int RndZ = Random.Range(100, 200);
            Instantiate(Data.Instance.Tools[1], new Vector3(-5.41F, 0, Pos.z) + new Vector3(0, 0, RndZ), Quaternion.identity, Data.Instance.ToolsBottle.transform);
        }
        if (Rnd == 5)///产生减速道具
        {
            Debug.Log("十分之一的概率产生减速道具");
            Vector3 Pos = transform.position;
            int RndZ = Random.Range(100, 200);
            Instantiate(Data.Instance.Tools[0], new Vector3(5.41f, 0, Pos.z) + new Vector3(0, 0, RndZ), Quaternion.identity, Data.Instance.ToolsBottle.transform);
        }
        if (Rnd == 6)///产生吸铁石道具
        {
            Debug.Log("=====十分之一的概率产生吸铁石道具");
            Vector3 Pos = transform.position;
            int RndZ = Random.Range(100, 200);
            Instantiate(Data.Instance.Tools[4], new Vector3(0, 0, Pos.z) + new Vector3(0, 0, RndZ), Quaternion.identity, Data.Instance.ToolsBottle.transform);
        }
    }
}
