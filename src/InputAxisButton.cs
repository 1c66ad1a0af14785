/*
 * Maps an on-screen NGUI control onto SimInput. A press writes value to the axis, or true to the
 * button in buttonMode, and a release writes 0 or false. Release comes from NGUI OnPress(false),
 * from a tracked touch that has ended, from being enabled again while still marked as down, and in
 * buttonMode from each frame the control is not down.
 */
using UnityEngine;

public class InputAxisButton : MonoBehaviour
{
    public string axisName;
    public float value = 1;
    public bool buttonMode;

    private bool _isButtonDown;
    /// <summary>
    /// Touch is a struct, so this holds the value given to SetTouch, and Update checks that value's
    /// phase.
    /// </summary>
    private Touch? touch = null;

    //移动射击等控件传递修改新的touch
    public void SetTouch(Touch touch)
    {
        this.touch = touch;
    }

    private void OnEnable()
    {
        // A control disabled while held is released when it is enabled again, so the axis is not
        // left set.
        if(_isButtonDown)
        {
            Release();
        }
    }

    void Update()
    {
        //如果是按键判断下_isButtonDown为false
        if(buttonMode && !_isButtonDown)
        {
            // In buttonMode this writes false to the button every frame the control is not held.
            Release();
        }


		//检查touch赋值后，每帧检查下touch手机即时检测结束
        if(touch != null)
        {
            if(touch.Value.phase == TouchPhase.Ended)
            {
                touch = null;
                Release();
            }
        }
    }

    public virtual void Press()
    {
        _isButtonDown = true;
        if (buttonMode)
        {
            SimInput.SetButton(axisName, true);
        }
        else
        {
            SimInput.SetAxis(axisName, value);
        }
    }

    public virtual void Release()
    {
        _isButtonDown = false;
        if (buttonMode)
        {
            SimInput.SetButton(axisName, false);
        }
        else
        {
            SimInput.SetAxis(axisName, 0);
        }
    }


    //------NGUI------touch isDown --NGUI的靠的是darg或者press方法
    void OnPress(bool isDown)
    {
        if(isDown)
        {
            Press();
        }
        else
        {
            Release();
        }
    }
}
