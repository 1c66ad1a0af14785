/*
 * Base for quest goals: counter moves toward target, subclasses set isFinished, and OnEvent
 * receives event bus notifications.
 */
using UnityEngine;

public abstract class QuestObjective : MonoBehaviour
{
    public float target;
    public float counter;
    public bool isFinished = false;
    public string	statusTextFormat;

    public virtual string GetStatusText()
    {
        // Remaining amount, truncated and floored at 0: target 10 with counter 3.5 gives 6.
        return (Mathf.Max(0, (int)(target - counter))).ToString();
    }

    public virtual void OnEvent(EventBus.EventType type, object param)
    {
    }
}
