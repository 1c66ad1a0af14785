/*
 * On Awake, sets the camera's viewport rect so the visible height-to-width ratio stays between
 * 0.56 and 0.61, adding side or top bars as needed. The screen size is read only here.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenAdapt : MonoBehaviour
{
    public float screenHeight;
    public float screenWidth;

	void Awake ()
	{
	    screenHeight = Screen.height;
        screenWidth = Screen.width;
        Rect r = new Rect();
        // For 2340×1080 the ratio is ≈0.46, so width = (1080/0.56)/2340 ≈ 0.824 and x ≈ 0.088.
        if ((float)screenHeight/(float)screenWidth < 0.56f)
        {
            //宽屏
            r.width = ((float)screenHeight/0.56f)/(float)screenWidth;
            r.height = 1.0f;
            r.x = (1.0f - r.width)/2;
            r.y = 0;
        }
        else if ((float)screenHeight/(float)screenWidth > 0.61f)
        {
            //窄屏
            r.width = 1.0f;
            r.height = ((float)screenWidth*0.61f/(float)screenHeight);
            r.x = 0;
            r.y = (1.0f - r.height)/2.0f;
        }
        else
        {
            //标准
            r.width = 1.0f;
            r.height = 1.0f;
            r.x = 0;
            r.y = 0;
        }

        //rect 参数分别四是取值范围0.00 -- - 1.00对应的是与摄像机职望宽高的比
	    camera.rect = r;
	}

}
