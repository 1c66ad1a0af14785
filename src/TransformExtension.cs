/*
 * Transform extension helpers that show exactly the chosen children, set position axes, reparent
 * while keeping local values, set layers recursively and destroy children.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// 如果 index == -1 则不激活任何物体
    /// </summary>
    /// <param name="index"></param>
    /// <returns>如果成功返回激活的child transform, 否则返回null</returns>
    public static Transform SetChildActive(this Transform t, int index = -1)
    {
        // Only the child at index is activated and every other child is hidden, so -1 or an
        // out-of-range index hides all children and returns null.
        Transform retVal = null;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (i == index)
            {
                child.SetActive(true);
                retVal = child.transform;
            }
            else
            {
                child.SetActive(false);
            }
        }
        return retVal;
    }

    public static Transform SetChildActive(this Transform t, string childName)
    {
        // Every child whose name matches is activated, and the last match is returned.
        Transform retVal = null;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (child.name.Equals(childName))
            {
                child.SetActive(true);
                retVal = child.transform;
            }
            else
            {
                child.SetActive(false);
            }
        }
        return retVal;
    }

    public static void SetAllChildActive(this Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            child.SetActive(true);
        }
    }

    public static void SetX(this Transform t, float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    public static void SetY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    /// <summary>
    /// 将物体挂在某子物体下, 会保留它的局部坐标
    /// </summary>
    public static void AttachChild(this Transform t, Transform child, bool changeLayer = false)
    {
        // Assigning parent keeps the world position and changes the local values, so they are
        // saved first and restored after reparenting.
        var pos = child.localPosition;
        var rot = child.localRotation;
        var scale = child.localScale;
        child.parent = t;
        child.localPosition = pos;
        child.localRotation = rot;
        child.localScale = scale;
        if (changeLayer)
        {
            child.ChangeLayer(t.gameObject.layer);
        }
    }

    public static void ChangeLayer(this Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++)
        {
            // Recurses through the whole hierarchy so each descendant gets the layer.
            ChangeLayer(t.GetChild(i), layer);
        }
    }

    /// <summary>
    /// 将物体的所有子物体删除
    /// </summary>
    public static void DestroyAllChild(this Transform t)
    {
        // Destroy is deferred until the end of the frame, so childCount does not shrink inside
        // this loop and each child is visited.
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject.Destroy(t.GetChild(i).gameObject);
        }
    }
}
