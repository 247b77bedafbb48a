/*
 * Turns a horizontal mouse or touch swipe that starts on the display model into car navigation. A
 * press whose ray hits an object named Cube arms the swipe, and the release compares x positions,
 * calling ShowUpCar for a right swipe and ShowNextCar for a left one when they differ by at least
 * 160 pixels.
 */
using UnityEngine;

public class SlashShowCar : MonoBehaviour
{

    public Camera UICamera;
    public LayerMask Target;
    Vector2 StartPos;
    Vector2 EndPos;
    bool check;
    Ray _ray;
    RaycastHit _hit;

    Switchover manager;
    // Use this for initialization
    void Start()
    {
        check = false;
        manager = UICtl.Instance.ReadyPanel.GetComponent<Switchover>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("点击左键");
            _ray = UICamera.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(UICamera.transform.position, UICamera.transform.forward * 100, Color.red);
            // Only colliders on the layers in Target are hit, at any distance.
            if (Physics.Raycast(_ray, out _hit, Mathf.Infinity, Target))
            {
                Debug.Log(_hit.transform.name);
                if (_hit.transform.name.Equals("Cube"))
                {
                    // Only a press that lands on Cube arms the swipe and records its start
                    // position.
                    check = true;
                    StartPos = Input.mousePosition;
                }
            }

        }

        if (Input.GetMouseButtonUp(0) && check)
        {
            // Cleared on every armed release, so a short swipe is dropped rather than carried
            // over.
            check = false;
            EndPos = Input.mousePosition;
            // Needs at least 160 pixels sideways; e.g. press at x 400 and release at x 600 is 200,
            // a right swipe that shows the previous car.
            if (Mathf.Abs(EndPos.x - StartPos.x) >= 160f)
            {
                if (EndPos.x > StartPos.x)
                {
                    Debug.Log("执行右滑");

                    manager.CarShow.GetComponent<ShowCar>().ShowUpCar();

                }
                else
                {
                    Debug.Log("执行左滑");
                    manager.CarShow.GetComponent<ShowCar>().ShowNextCar();

                }
            }
        }
    }
}
