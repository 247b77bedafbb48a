/*
 * Sets the Player car's SpeedDown flag while it is inside this trigger.
 */
using UnityEngine;

public class SpeedDown : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            Debug.Log("===经过玩家");
            GameObject Player =other.transform.gameObject;
            // The flag is set only for a living car, but it is cleared on exit in any case, so it
            // never outlasts the zone.
            if (Player.GetComponent<CarController>().Allive)
            {
                Player.GetComponent<CarController>().SpeedDown = true;
            }


        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            Debug.Log("===经过玩家");
            other.transform.gameObject.GetComponent<CarController>().SpeedDown = false;
        }
    }

}
