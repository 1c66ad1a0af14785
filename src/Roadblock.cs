/*
 * Builds an obstacle from the zombie table that never moves: with applyData set, its life,
 * defence, sounds and scale come from the Zombies row for id, and its speed is then forced to zero
 * before the shared Character setup.
 */
using UnityEngine;

/// <summary>
/// 路障：不会移动的障碍物，挡住英雄翻滚，可以被打坏（数据同样来自 Zombies 表）
/// </summary>
public class Roadblock : Character
{
    public bool applyData;

    public override void Init(GameObjectPool pool)
    {
        if (applyData)
        {
            ZombieData data = DataManager.Zombies.GetObject(id);
            lifeMax = data.LifeMax;
            defenceType = data.DefenceType;
            hitSound = data.HitSoundPath;
            dieSound = data.DieSoundPath;
            transform.localScale = defaultlocalScale * data.PrefabScale;
        }
        moveSpeed = 0;
        base.Init(pool);
    }
}
