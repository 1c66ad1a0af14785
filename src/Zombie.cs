/*
 * Runs a zombie each frame through UpdateBehaviour. The attack mode decides whether it is engaged
 * with the hero; an engaged zombie first tries its ZombieSkill components, then attacks if in
 * range or walks up beside the hero, while one that is not engaged wanders, goes home or stands.
 * Damage lands later through OnAttack, which checks the range again. Init resets the per-spawn
 * state for pooled reuse and may switch the last boss to the boss health bar at the top of the
 * screen, and Die raises the UnitDead and ZombieKilled events.
 */
using UnityEngine;

/// <summary>
/// 僵尸：按 ZombieData 初始化，按 ZombieAttackMode 行动，走到英雄身边攻击（动画事件 OnAttack 时造成伤害），可施放技能
/// </summary>
public class Zombie : Character
{
    /// <summary>
    /// 刷怪点没有指定掉落物时僵尸的掉落物
    /// </summary>
    public static string lootPrefabPath = PoolManager.GoldFilePath;

    public ZombieAttackMode attackMode = ZombieAttackMode.Attacking;
    public bool applyData;

    public float damage = 10;
    public int attackType;
    public Vector2 attackRange = new Vector2(0.8f, 0.3f);
    public float attackCooldown = 1.5f;
    /// <summary>
    /// 自由、守卫模式下发现英雄的距离
    /// </summary>
    public float sightRange = 4;

    // BOSS 血条显示
    public int lifeSplit = 1;
    public string zombieName;
    public int zombieLevel = 1;

    /// <summary>
    /// 僵尸拿英雄武器时的伤害倍率（按等级）
    /// </summary>
    public float LevelDamageScale
    {
        // Level 1 gives 1.0 and each further level adds 0.1, so level 3 gives 1.2.
        get { return 1 + (zombieLevel - 1) * 0.1f; }
    }

    public ZombieSkill castingSkill { get; set; }
    public ZombieSkill[] skills { get; private set; }

    private float _attackTimer;
    /// <summary>
    /// Set by any damage taken; Passive and Free zombies use it to engage, and Init clears it.
    /// </summary>
    private bool _provoked;
    /// <summary>
    /// Spawn position from Init: the centre the Guard mode measures from and the point Free zombies
    /// wander around.
    /// </summary>
    private Vector3 _homePos;
    private Vector3 _wanderPos;

    void Awake()
    {
        // All ZombieSkill components on the object; UpdateBehaviour tries them in this order.
        skills = GetComponents<ZombieSkill>();
    }

    public override void Init(GameObjectPool pool)
    {
        if (applyData)
            ApplyData();
        base.Init(pool);
        castingSkill = null;
        isShield = false;
        _attackTimer = 0;
        _provoked = false;
        _homePos = _wanderPos = transform.position;

        // 最后一个 BOSS 用屏幕上方的大血条
        if (defenceType == (int)ZombieState.Shield)
        {
            foreach (QuestObjective q in BattleScene.Instance.quest.objectives)
            {
                // The check passes only when at most one boss kill remains, e.g. target 3 and
                // counter 2; the zombie then hides its own bar and writes to the shared boss bar.
                if (q is QuestObjective_Boss && q.target - q.counter < 1.5f)
                {
                    lifeBar.HideBlood();
                    lifeBar = BattleUIController.Instance._bossBlood;
                    BattleUIController.Instance._bossBlood.ShowBossBlood(lifeSplit, zombieName, zombieLevel);
                }
            }
        }
    }

    private void ApplyData()
    {
        ZombieData data = DataManager.Zombies.GetObject(id);
        zombieName = data.Name;
        zombieLevel = data.Level;
        lifeSplit = data.LifeSplit;
        lifeMax = data.LifeMax;
        moveSpeed = data.MoveSpeed;
        damage = data.Damage;
        attackType = data.AttackType;
        defenceType = data.DefenceType;
        attackRange = new Vector2(data.AttackRangeX, data.AttackRangeY);
        attackCooldown = data.AttackCooldown;
        hitSound = data.HitSoundPath;
        dieSound = data.DieSoundPath;
        transform.localScale = defaultlocalScale * data.PrefabScale;
    }

    protected override void UpdateBehaviour()
    {
        Character hero = BattleScene.Instance.hero;
        // While a skill plays, when there is no living hero, or after the level is complete, the
        // zombie only stands.
        if (castingSkill != null || hero == null || hero.Dying || BattleScene.Instance.isComplete)
        {
            animator.SetBool("moving", false);
            return;
        }
        // The cooldown timer runs down even out of range, so an attack can start as soon as the
        // hero is reached.
        _attackTimer -= Time.deltaTime;
        Vector3 dis = hero.transform.position - transform.position;

        bool engaged;
        switch (attackMode)
        {
            case ZombieAttackMode.Passive:  // 被打了才还手
                engaged = _provoked;
                break;
            case ZombieAttackMode.Guard:    // 英雄进入守卫范围才出击
                // Guard measures the hero's x distance from home, not from the zombie, so the
                // zombie goes back once the hero leaves that band.
                engaged = Mathf.Abs(hero.transform.position.x - _homePos.x) <= sightRange;
                break;
            case ZombieAttackMode.Free:     // 闲逛，看到英雄就追
                engaged = _provoked || Mathf.Abs(dis.x) <= sightRange;
                break;
            default:                        // Static 原地攻击，Attacking 一直追
                engaged = true;
                break;
        }

        if (engaged)
        {
            foreach (ZombieSkill skill in skills)
            {
                // The first skill that can cast ends this frame's behaviour; Cast sets
                // castingSkill, which keeps the zombie standing until the skill finishes.
                if (skill.CanCast(dis))
                {
                    skill.Cast();
                    return;
                }
            }
            if (InAttackRange(dis))
            {
                animator.SetBool("moving", false);
                UpdateFlipping(dis);
                // The trigger only starts the animation; damage is dealt when that animation calls
                // OnAttack.
                if (_attackTimer <= 0)
                {
                    _attackTimer = attackCooldown;
                    animator.SetTrigger("attack");
                }
                return;
            }
        }

        // The goal is attackRange.x from the hero on the zombie's side: hero at x 5 and zombie at
        // x 2 give dis.x 3 and a goal at x 4.2 with the default 0.8. An engaged Static zombie out
        // of range and an unprovoked Passive one fall through to the last branch and stand still.
        if (engaged && attackMode != ZombieAttackMode.Static)
        {
            // 走到英雄身边
            MoveTo(hero.transform.position + new Vector3(dis.x > 0 ? -attackRange.x : attackRange.x, 0));
        }
        else if (attackMode == ZombieAttackMode.Free)
        {
            // On arrival, a Free zombie picks a new point within 2 units across and 0.5 up or down
            // of home.
            if (MoveTo(_wanderPos))
                _wanderPos = _homePos + new Vector3(Random.Range(-2f, 2f), Random.Range(-0.5f, 0.5f));
        }
        else if (attackMode == ZombieAttackMode.Guard)
        {
            MoveTo(_homePos);
        }
        else
        {
            animator.SetBool("moving", false);
        }
    }

    /// <summary>
    /// 向目的地走一步，到达时返回 true
    /// </summary>
    private bool MoveTo(Vector3 dest)
    {
        Vector3 dir = dest - transform.position;
        // z is left out because SceneObject sets it from y for draw depth.
        dir.z = 0;
        float step = ActualMoveSpeed * Time.deltaTime;
        // Within one step the zombie moves exactly to the goal, so it does not overshoot and
        // reports arrival.
        bool arrived = dir.magnitude <= step;
        transform.position += arrived ? dir : dir.normalized * step;
        UpdateFlipping(dir);
        animator.SetBool("moving", !arrived);
        return arrived;
    }

    private bool InAttackRange(Vector3 dis)
    {
        // The x reach adds colliderBorder.x to attackRange.x, while y uses attackRange.y alone.
        return Mathf.Abs(dis.x) <= attackRange.x + colliderBorder.x && Mathf.Abs(dis.y) <= attackRange.y;
    }

    /// <summary>
    /// 攻击动画打中的时刻
    /// </summary>
    public override void OnAttack()
    {
        Character hero = BattleScene.Instance.hero;
        if (Dying || hero == null || hero.Dying)
            return;
        // The range is checked again at the moment of the hit, so a hero who stepped away during
        // the swing takes no damage.
        if (InAttackRange(hero.transform.position - transform.position))
            hero.TakeDamage(damage, attackType);
    }

    public override bool TakeDamage(float damage, int attackType = 0)
    {
        // Marks the zombie provoked before the base damage, so Passive and Free zombies start
        // chasing from the next frame.
        _provoked = true;
        return base.TakeDamage(damage, attackType);
    }

    /// <summary>
    /// 爆头秒杀
    /// </summary>
    public void HeadBoom()
    {
        if (Dying)
            return;
        // Life is set to zero and the bar redrawn before Die, then the head effect is spawned at
        // offset (0, 1.2).
        life = 0;
        UpdateLifeBar();
        Die();
        AddExtraPrefab(PoolManager.HeadBoomFilePath, new Vector3(0, 1.2f), 0.5f);
    }

    public override void Die()
    {
        // Returning early means a zombie that is already dying raises no second set of events.
        if (Dying)
            return;
        base.Die();
        castingSkill = null;
        EventBus bus = BattleScene.Instance.EventBus;
        // listeners is null when nothing has subscribed, and invoking a null delegate would throw.
        if (bus.listeners != null)
        {
            bus.listeners(EventBus.EventType.UnitDead, this);
            bus.listeners(EventBus.EventType.ZombieKilled, this);
        }
    }
}
