// Replacement for NGUI's tweens: played over real time (or game time), ending on their end value, then onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, this stub plays only once, forward and linearly, with no loop or
/// ping-pong style and no animation curve.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float tweenFactor;
    float mDelay;

    public void ResetToBeginning()
    {
        tweenFactor = 0;
        mDelay = delay;
        OnUpdate(0);
    }

    public void PlayForward()
    {
        mDelay = delay;
        enabled = true;
    }

    void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (mDelay > 0) { mDelay -= dt; return; }
        tweenFactor = duration > 0 ? Mathf.Clamp01(tweenFactor + dt / duration) : 1f;
        OnUpdate(tweenFactor);
        if (tweenFactor < 1f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
