/*
 * When the Player touches this trigger, its CarController gets an Xitie call, and this object is
 * hidden so it cannot trigger again while inactive.
 */
using UnityEngine;

public class Ctieshi : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            other.GetComponent<CarController>().Xitie();
            transform.gameObject.SetActive(false);
        }
    }
}
