/*
 * Plays a two-pass reveal of four nested children each time the object is enabled, then
 * deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ShowSpeedUI : MonoBehaviour
{
    private void OnEnable()
    {
        // Stopping first means re-enabling the object restarts the sequence instead of running two
        // at once.
        StopCoroutine("ShowUI");
        StartCoroutine("ShowUI");
    }
    IEnumerator ShowUI()
    {
        // Each of Content_2 to Content_4 is the first child of the one before, so the hierarchy
        // must be at least four levels deep, and a hidden parent hides everything below it.
        GameObject Content_1 = this.transform.GetChild(0).gameObject;
        GameObject Content_2 = this.transform.GetChild(0).GetChild(0).gameObject;
        GameObject Content_3 = this.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        GameObject Content_4 = this.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        // All four are switched off first, so each pass starts from an empty display even if an
        // earlier run was cut off.
        Content_1.SetActive(false);
        Content_2.SetActive(false);
        Content_3.SetActive(false);
        Content_4.SetActive(false);
        // Each level appears 0.7 seconds after the one above it, so one pass takes 2.8 seconds and
        // the whole sequence 5.6 seconds before the object turns itself off.
        Content_1.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_2.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_3.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_4.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_1.SetActive(false);
        Content_2.SetActive(false);
        Content_3.SetActive(false);
        Content_4.SetActive(false);
        Content_1.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_2.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_3.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        Content_4.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        this.transform.gameObject.SetActive(false);


    }
}
