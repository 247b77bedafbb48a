using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Scrolls the material's main texture each frame by a constant speed per axis, keeping each offset
/// near the 0..1 range.
/// </summary>
public class TextureAnimation : MonoBehaviour
{
    public float offsetSpeed_Y;
    public float offsetSpeed_X;
    
    // Update is called once per frame
    void Update()
    {
        float y_offset = GetComponent<Renderer>().material.mainTextureOffset.y;
        float x_offset = GetComponent<Renderer>().material.mainTextureOffset.x;
        y_offset += Time.deltaTime * offsetSpeed_Y;
        x_offset += Time.deltaTime * offsetSpeed_X;
        // Wraps by one tile either way so the offset never grows or falls without bound.
        if (y_offset > 1)
        { 
            y_offset--;
        }
        if (x_offset > 1)
        {
            x_offset--;
        }
        if (y_offset < 0)
        {
            y_offset++;
        }
        if (x_offset < 0)
        {
            x_offset++;
        }
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(x_offset, y_offset);
    }
}
