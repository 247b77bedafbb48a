/*
 * Deactivates its object 1.5 seconds after each enable. Restarting the coroutine resets the
 * countdown rather than stacking timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HideUI : MonoBehaviour
{
    private void OnEnable()
    {
        StopCoroutine("HideSelf");
        StartCoroutine("HideSelf");
    }
    IEnumerator HideSelf()
    {
        yield return new WaitForSeconds(1.5f);
        this.transform.gameObject.SetActive(false);
    }
}
