/*
 * Holds one multicast delegate: listeners subscribe with += and receive each event type together
 * with an untyped parameter.
 */
using UnityEngine;

/// <summary>
/// 战斗事件总线：角色死亡、僵尸被击杀等事件分发给关注者（BattleScene、任务目标）
/// </summary>
public class EventBus
{
    public enum EventType
    {
        Kill,
        UnitDead,
        ZombieKilled,
    }

    public delegate void EventListener(EventType type, object param);

    public EventListener listeners;
}
