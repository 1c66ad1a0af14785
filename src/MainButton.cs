/*
 * Radio-style tab button. Activating one button deactivates every other MainButton under the same
 * parent, swaps the alpha of the active and inactive widgets, and raises the static
 * OnGroupButtonClick event with its Group and ButtonID.
 */
using UnityEngine;

/// <summary>
/// MainMenuScene脚本
/// </summary>
[AddComponentMenu("UI/Main Button")]
public class MainButton : MonoBehaviour
{
    /// <summary>
    /// NGUI 组件
    /// </summary>
    public int ButtonID;
    public UIWidget activeSprite;
    public UIWidget UNactiveSprite;

    public bool startsActive;
    public bool mIsActive;

    public int Group;
    public delegate void EventGroupButton(int Group,int ID);
    public static event EventGroupButton OnGroupButtonClick;
    void Start()
    {
        // mIsActive is set to the opposite so that Set(startsActive) always applies the visuals.
        // Afterwards it equals startsActive, so only buttons that start active raise the event
        // here.
        mIsActive = !startsActive;
        Set(startsActive);
        if (mIsActive)
        {
            // The event is raised without a null check, so a listener must already be subscribed
            // when this Start runs.
            OnGroupButtonClick(Group, ButtonID);
        }
    }

    public void OnClick()
    {
        Set(true);
        OnGroupButtonClick(Group, ButtonID);
    }

    void Set(bool state)
    {
        if (mIsActive != state)
        {
            if (state)
            {
                // Un-check all other buttons
                foreach (MainButton cb in transform.parent.GetComponentsInChildren<MainButton>())
                {
                    if (cb != this)
                    {
                       cb.Set(false);
                    }
                }
            }
            mIsActive = state;
            
            if (activeSprite != null)
            {
                activeSprite.alpha = mIsActive ? 1.0f : 0f;
            }

            if (UNactiveSprite != null)
            {
                UNactiveSprite.alpha = mIsActive ? 0f : 1f;
            }
        }
    }
}
