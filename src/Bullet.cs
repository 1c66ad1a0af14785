/*
 * Moves a pooled projectile along its own rotation and explodes it on first contact with a living
 * character that is neither the hero nor a fence, or once it has travelled maxDistance. Explode
 * hits every enemy inside a box around the blast, spawns the pooled blast animation, shakes the
 * screen and hands the bullet back to the pool it was given in Init.
 */
using UnityEngine;

/// <summary>
/// 子弹（火箭弹等）：按 moveSpeed 飞行，碰到敌人或飞满 maxDistance 时爆炸，伤害 damageRange 范围内的敌人
/// </summary>
public class Bullet : SceneObject
{
    public float damage;
    public int attackType;
    public string hitSound;
    public float maxDistance;
    public Vector2 moveSpeed;
    public float FreezingTime;
    public float Knockback;
    public Vector2 damageRange;

    private GameObjectPool pool;
    private float _distance;
    private bool _exploded;

    /// <summary>
    /// Must be called every time the bullet is borrowed, because a reused bullet otherwise keeps
    /// its old travelled distance and exploded flag.
    /// </summary>
    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
        _distance = 0;
        _exploded = false;
    }

    public void SetFlipped(bool flipped)
    {
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (flipped ? -1 : 1);
        transform.localScale = scale;
    }

    protected override void Update()
    {
        base.Update();
        // moveSpeed is in local space, so rotating it by the bullet's rotation makes the bullet
        // fly where it points.
        Vector3 move = transform.rotation * (Vector3)moveSpeed * Time.deltaTime;
        transform.position += move;
        _distance += move.magnitude;
        if (_distance >= maxDistance)
            Explode(transform.position);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        Character target = coll.GetComponent<Character>();
        if (_exploded || target == null || target.Dying || target == BattleScene.Instance.hero || target.CompareTag("Fence"))
            return;
        BattleScene.Instance._hitCounter += 1;
        Explode(target.transform.position);
    }

    private void Explode(Vector3 center)
    {
        _exploded = true;
        AudioManager.PlaySound(hitSound, 0.1f);
        foreach (Character c in BattleScene.Instance.GetEnemies())
        {
            if (c.Dying || c.CompareTag("Fence"))
                continue;
            Vector3 d = c.transform.position - center;
            // This is a box test, not a circle: with damageRange (2, 1), an enemy 1.5 to the right
            // and 0.5 up is hit, but one 2.5 to the right is not.
            if (Mathf.Abs(d.x) > damageRange.x || Mathf.Abs(d.y) > damageRange.y)
                continue;
            c.TakeDamage(damage, attackType);
            c.Freeze(FreezingTime);
            c.Knockback(Knockback);
        }
        GameObject bomb = PoolManager.Instance.BorrowResource(PoolManager.BombAnimFilePath);
        bomb.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.BombAnimFilePath];
        bomb.transform.parent = BattleScene.Instance.enemiesRoot;
        bomb.transform.position = center;
        BattleScene.Instance.ShakeScreen(0.05f, 0.2f);
        pool.Return(gameObject);
    }
}
