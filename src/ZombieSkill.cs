/*
 * Shield skill driven by animation events: Cast marks the zombie as casting and fires the trigger
 * named id; TakeEffects sets isShield and spawns the shield effect for duration; OnFinishCasting
 * starts the cooldown and lets the zombie act again.
 */
using UnityEngine;

/// <summary>
/// 僵尸技能（护盾）：英雄靠近时施放，播放与技能同名的动画；动画事件 OnSkillTakeEffect 时张开护盾，
/// 护盾持续期间受到的伤害变为回血；OnSkillFinishCasting 时施放结束，进入冷却
/// </summary>
public class ZombieSkill : MonoBehaviour
{
    public string id = "Shield";
    public float cooldown = 10;
    public float range = 3;
    public float duration = 3;

    private Zombie _zombie;
    private float _cooldown;

    void Awake()
    {
        _zombie = GetComponent<Zombie>();
    }

    void Update()
    {
        // _cooldown starts at 0, so the skill is ready on the first frame the hero comes within
        // range.
        _cooldown -= Time.deltaTime;
    }

    public bool CanCast(Vector3 distanceToHero)
    {
        return _cooldown <= 0 && Mathf.Abs(distanceToHero.x) <= range;
    }

    public void Cast()
    {
        _zombie.castingSkill = this;
        _zombie.animator.SetBool("moving", false);
        _zombie.animator.SetTrigger(id);
    }

    public void TakeEffects()
    {
        AudioManager.PlaySound(AudioManager.shieldSoundFilePath, 0.1f);
        _zombie.isShield = true;
        // The lambda given to AddExtraPrefab clears isShield again.
        _zombie.AddExtraPrefab(PoolManager.shieldFilePath, Vector3.zero, duration, null, () => _zombie.isShield = false);
    }

    public void OnFinishCasting()
    {
        _cooldown = cooldown;
        _zombie.castingSkill = null;
    }
}
