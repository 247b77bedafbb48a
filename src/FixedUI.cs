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
        // Ratios of at least 1.78, taller than 16:9, push the top HUD down. Example: 2340x1080
        // gives about 2.17.
        if ((float)Screen.height / Screen.width >= 1.78f)
        {
            Debug.Log((float)Screen.height / Screen.width);
            Debug.Log("长屏");
            GoldImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-164.735f, -120f);
            TopImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -110f);
            Vector2 vector2 = SpeedImage.GetComponent<RectTransform>().anchoredPosition;
            Vector2 vector22 = BloodImage.GetComponent<RectTransform>().anchoredPosition;
            // Speed and life bars keep their x and only move down to -240.
            SpeedImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(vector2.x, -240f);
            BloodImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(vector22.x, -240f);
        }
    }
}
