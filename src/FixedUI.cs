/*
 * Moves the top HUD images to fixed anchored positions on tall screens. Other aspect ratios keep
 * the layout as authored.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixedUI : MonoBehaviour
{
    //顶部UI适配
    public Image GoldImage;
    public Image TopImage;
    public Image SpeedImage;
    public Image BloodImage;
    // Start is called before the first frame update
    void Start()
    {
        // A 1080x1920 screen gives 1.777…, just under 1.78, so it is left unchanged; 1080x2340
        // gives about 2.17 and is adjusted.
        if ((float)Screen.height / Screen.width >= 1.78f)
        {
            Debug.Log((float)Screen.height / Screen.width);
            Debug.Log("长屏");
            GoldImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-164.735f, -120f);
            TopImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -110f);
            // The speed and blood images keep their horizontal anchors and only get the new
            // vertical offset of -240.
            Vector2 SpeedPos = SpeedImage.GetComponent<RectTransform>().anchoredPosition;
            Vector2 BloodPos = BloodImage.GetComponent<RectTransform>().anchoredPosition;
            SpeedImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(SpeedPos.x, -240f);
            BloodImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(BloodPos.x, -240f);
        }
    }
}
