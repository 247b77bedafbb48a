/*
 * When a collider tagged AI leaves this trigger, UICtl is told that car has been overtaken.
 */
using UnityEngine;

public class Chaoche : MonoBehaviour
{
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag.Equals("AI"))
        {
            Debug.Log("超车");
            UICtl.Instance.ChaoChe(other.gameObject);
        }
    }
}
