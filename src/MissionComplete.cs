/*
 * Ends the battle once: the hero must be alive, the quest finished and the hero's pivot inside
 * this collider, and the collider is then disabled so Complete isn't called again.
 */
using UnityEngine;

/// <summary>
/// 任务完成后来接英雄的飞机（BattleScene.missionComplete）：任务完成后英雄走到飞机上（脚下进入飞机的触发区）即结束战斗
/// </summary>
public class MissionComplete : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D coll)
    {
        Character hero = BattleScene.Instance.hero;
        if (coll.gameObject != hero.gameObject || hero.Dying || !BattleScene.Instance.quest.isFinished || !collider2D.OverlapPoint(hero.transform.position))
            return;
        collider2D.enabled = false;
        BattleScene.Instance.Complete();
    }
}
