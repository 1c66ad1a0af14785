/*
 * Base for battlefield objects: each frame z is copied from y for draw depth, and the prefab's own
 * localScale is captured once, in Start or on the first defaultlocalScale read if that comes
 * sooner.
 */
using UnityEngine;

/// <summary>
/// 战场上的物体（角色、掉落物、炮弹）：按 y 排前后，记住预制体自身的缩放
/// </summary>
public class SceneObject : MonoBehaviour
{
    private bool _hasDefaultScale;
    private Vector3 _defaultlocalScale;

    /// <summary>
    /// 预制体自身的 localScale（开始时记下；在开始前就要用时，第一次取用时记下）
    /// </summary>
    public Vector3 defaultlocalScale
    {
        get
        {
            TakeDefaultScale();
            return _defaultlocalScale;
        }
    }

    protected virtual void Start()
    {
        TakeDefaultScale();
    }

    private void TakeDefaultScale()
    {
        // Capturing only once keeps pooled objects from compounding their scale, since Zombie and
        // Roadblock set localScale to defaultlocalScale times a table factor on every Init.
        if (_hasDefaultScale)
            return;
        _defaultlocalScale = transform.localScale;
        _hasDefaultScale = true;
    }

    protected virtual void Update()
    {
        // 越靠下的物体越靠前
        Vector3 pos = transform.position;
        pos.z = pos.y;
        transform.position = pos;
    }
}
