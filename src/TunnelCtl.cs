/*
 * Receives trigger entries on the tunnel but takes no action on them.
 */
using UnityEngine;

public class TunnelCtl : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        
    }

}
