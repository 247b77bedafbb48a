/*
 * Spins the coin about its own up axis each frame and, once Target is set, pulls it toward Target
 * by up to one unit per physics step. Touching the Player adds one gold to key G, refreshes the
 * display and hides the coin.
 */
using UnityEngine;
public class GoldCtl : MonoBehaviour {

    public GameObject Target;
    void Update()
    {
        transform.RotateAround(transform.position, transform.up, 1);
    }
    void FixedUpdate()
    {
        if (Target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position,Target.transform.position, 1);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            PlayerPrefs.SetInt("G", Data.GoldNumber + 1);
            UICtl.Instance.UpdateGoldNumber_GameScene();
            this.transform.gameObject.SetActive(false);
            AudioManager.Instance.GetGold();
        }
    }
}
