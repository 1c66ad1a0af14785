/*
 * The arrow returns itself to the pool given in Init once the hero's x reaches or passes its own
 * x, which is checked every frame.
 */
using UnityEngine;

/// <summary>
/// 指路箭头：放在路上提示前进方向，英雄走过后收回
/// </summary>
public class DirectionArror : MonoBehaviour
{
    public int id;

    private GameObjectPool pool;

    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
    }

    void Update()
    {
        if (BattleScene.Instance.hero.transform.position.x >= transform.position.x)
            pool.Return(gameObject);
    }
}
