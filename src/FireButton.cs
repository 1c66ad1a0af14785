/*
 * Swaps the button's sprite on press and release, on top of the axis handling of InputAxisButton.
 */
using UnityEngine;

public class FireButton : InputAxisButton
{
    public Sprite PressSprite;
    public Sprite ReleaseSprite;
	//按下和松开时切换按钮图片
    public override void Press()
    {
        base.Press();
        GetComponent<UI2DSprite>().nextSprite = PressSprite;
    }

    public override void Release()
    {
        base.Release();
        GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
    }
}
