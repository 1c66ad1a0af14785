/*
 * Each LateUpdate moves the camera to the target's x, clamped to rangeX, and keeps the y and z it
 * started with; with rangeX (0, 10), a target at x 12 leaves the camera at 10.
 */
using UnityEngine;

/// <summary>
/// 镜头跟随目标的 x，限制在 rangeX（当前段的左右边界）之内
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public Transform target;
    public Vector2 rangeX;

    private Vector3 _startPos;

    void Awake()
    {
        _startPos = transform.position;
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        transform.position = new Vector3(Mathf.Clamp(target.position.x, rangeX.x, rangeX.y), _startPos.y, _startPos.z);
    }
}
