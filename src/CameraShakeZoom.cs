/*
 * Holds two timed camera effects that LateUpdate applies on top of the position the follower has
 * just set: a random shake and a slow-motion zoom toward a point. SlowAndZoomIn changes
 * Time.timeScale and the orthographic size at once. LateUpdate counts both timers down, and when
 * the slow-motion time runs out it restores timescale 1 and the default size.
 */
using UnityEngine;

/// <summary>
/// 镜头震动，慢镜头并拉近（按真实时间计时，暂停时不计，结束后恢复）；须挂在 CameraFollower 之后
/// </summary>
public class CameraShakeZoom : MonoBehaviour
{
    private float _shakeAmplitude, _shakeTime;
    private float _slowTime, _zoom = 1, _defaultSize;
    private Vector3 _center;

    void Awake()
    {
        _defaultSize = camera.orthographicSize;
    }

    public void ShakeScreen(float amplitude, float duration)
    {
        _shakeAmplitude = amplitude;
        _shakeTime = duration;
    }

    public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration)
    {
        Time.timeScale = timeScale;
        _center = center;
        _zoom = zoom;
        _slowTime = duration;
        camera.orthographicSize = _defaultSize / zoom;
    }

    void LateUpdate()
    {
        if (_slowTime > 0 && Time.timeScale > 0)
        {
            _slowTime -= RealTime.deltaTime;
            if (_slowTime > 0)
            {
                Vector3 pos = transform.position;
                // The blend weight is 1 - 1/zoom, so zoom 2 moves the camera halfway to the center
                // and zoom 1 does not move it at all.
                transform.position = Vector3.Lerp(pos, new Vector3(_center.x, _center.y, pos.z), 1 - 1 / _zoom);
            }
            else
            {
                Time.timeScale = 1;
                camera.orthographicSize = _defaultSize;
            }
        }
        if (_shakeTime > 0)
        {
            _shakeTime -= RealTime.deltaTime;
            Vector3 offset = Random.insideUnitSphere * _shakeAmplitude;
            offset.z = 0;
            transform.position += offset;
        }
    }
}
