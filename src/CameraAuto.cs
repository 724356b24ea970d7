using UnityEngine;
/// <summary>
/// Scales the main orthographic camera so the content fits screens taller than 16:9.
/// </summary>
public class CameraAuto : MonoBehaviour
{
    private float fDefaultRatio = 0.5625f;//16:9的屏幕比例 
    public static float scaleY = 1;

    // Start is called before the first frame update

    void Start()
    {
        //屏幕高宽比乘以设定的比例得出y轴的缩放比值，
        //乘以摄像机的orthographic size
        scaleY = ((float)Screen.height / Screen.width) * fDefaultRatio;
        // 1920x1080: 1.777 * 0.5625 = 1.0, so no change. 2340x1080: 2.1667 * 0.5625 = 1.21875, so
        // a size of 5 becomes about 6.09.
        Camera.main.orthographicSize = Camera.main.orthographicSize * scaleY;
    }

}
