// Replacement for NGUI's widgets: their state (text, colour, sprite, depth, fill, value), no drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    /// <summary>Replaces sprite2D on the next update.</summary>
    public Sprite nextSprite;
    public float fillAmount = 1f;

    void Update()
    {
        if (nextSprite == null) return;
        sprite2D = nextSprite;
        nextSprite = null;
    }
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public int sortingOrder;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>Runs its onClick list when its object is clicked (the OnClick message).</summary>
public class UIButton : MonoBehaviour
{
    public System.Collections.Generic.List<EventDelegate> onClick = new System.Collections.Generic.List<EventDelegate>();
    public bool isEnabled = true;

    void OnClick()
    {
        if (isEnabled && enabled) EventDelegate.Execute(onClick);
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch { public Vector2 pos; }
    /// <summary>The touch being handled (set by the host when it presses a control).</summary>
    public static MouseOrTouch currentTouch;
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;

    /// <summary>Centers the scroll view on the target (no scrolling here) and notifies onCenter.</summary>
    public void CenterOn(Transform target)
    {
        if (onCenter != null) onCenter(target.gameObject);
    }
}
