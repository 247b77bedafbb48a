/*
 * Any Gold object entering this trigger gets this object set as its GoldCtl target.
 */
using UnityEngine;

public class XiTie : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Gold"))
        {
           other.GetComponent<GoldCtl>().Target = transform.gameObject;
          
        }
    }
}
