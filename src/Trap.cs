/*
 * Trigger hazard that takes its pool in Init and, for a nonzero id, the Zombies row's damage and
 * attack type; the hero's first contact deals that damage and returns the trap to the pool.
 */
using UnityEngine;

/// <summary>
/// 陷阱：英雄踩上去就受伤（伤害与攻击类型来自 Zombies 表），触发一次后收回
/// </summary>
public class Trap : MonoBehaviour
{
    public int id;
    public float damage = 20;
    public int attackType;

    private GameObjectPool pool;

    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
        // With id 0, the inspector values of damage and attackType are kept.
        if (id != 0)
        {
            ZombieData data = DataManager.Zombies.GetObject(id);
            damage = data.Damage;
            attackType = data.AttackType;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        Character hero = BattleScene.Instance.hero;
        if (coll.gameObject != hero.gameObject)
            return;
        AudioManager.PlaySound(AudioManager.boomFilePath, 0.1f);
        hero.TakeDamage(damage, attackType);
        pool.Return(gameObject);
    }
}
