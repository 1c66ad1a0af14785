/*
 * Fires a weapon for a Character. updateUI must run first: it stores the weapon data and cooldown,
 * and borrows one muzzle-flash object per comma-separated name in FirePrefabName under firePos.
 * Fire either launches a pooled bullet with stats copied from the data, or performs an instant hit
 * scan. The scan collects enemies in front of the shooter within a range box, sorts them by
 * distance and damages them in order with attenuation and piercing, then draws line effects.
 * DamageCorrection is the hook subclasses override to scale damage. stabCount, for Stabbed
 * weapons, switches a damage bonus and the flash effect between shots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class Weapon : MonoBehaviour
{
    public Transform firePos;
    public Character hero;
    protected WeaponSimpleData weaponData;
    protected GameObject fireAnimator;
    public Animator jumpAnimator;

    private float _cooldown;
    /// <summary>
    /// Counts stab attacks. isStab is false whenever the count is a multiple of 3.
    /// </summary>
    private int _stabCount;
    //裁剪会对伤害产生的加成
    private float _cutDamageCorrection = 1.5f;
    //默认伤害加成
    private float defaultDamageScale = 1;
    //武器的开火动画特效名字
    protected string[] _firesName;

    /// <summary>
    /// Index into _firesName of the flash effect played on the next shot.
    /// </summary>
    protected int fireIndex = 0;

    public float cooldown
    {
        get { return _cooldown; }
    }

    public bool isStab
    {
        get
        {
            // For example, counts 0 and 3 give false, while 1 and 2 give true.
            return !(_stabCount % 3 == 0);
        }
    }
    public virtual void OnEnable()
    {
        // Resetting on enable restarts the stab cycle at a count of 0.
        _stabCount = 0;
        if (firePos != null)
        {
            firePos.SetChildActive("");
        }
    }

    public virtual void updateUI(WeaponSimpleData _weaponData)
    {
        fireIndex = 0;
        weaponData = _weaponData;
        _cooldown = weaponData.Cooldown;
        if (firePos != null)
        {
            string tempWeaponResPath = weaponData.FirePrefabName;
            if (string.IsNullOrEmpty(tempWeaponResPath) || firePos == null)
            {
                Debug.LogError( weaponData.Name + "FirePrefabName is null!");
            }
            else
            {
                // Old flash children are removed before new ones are borrowed. Each new child is
                // named after its prefab so FindChild can find it by name later.
                firePos.DestroyAllChild();
                _firesName = Util.GetStringArrayFromString(tempWeaponResPath, ',');
                foreach (string fireName in _firesName)
                {
                    GameObject obj = PoolManager.Instance.BorrowResource("Prefab/Weapons/GunFrie/" + fireName);
                    obj.name = fireName;
                    firePos.AttachChild(obj.transform, true);
                    obj.SetActive(false);
                }
                // fireIndex was reset to 0 above, so the first listed flash is used.
                fireAnimator = firePos.FindChild(_firesName[fireIndex]).gameObject;
                firePos.SetChildActive("");
            }
        }
        if (jumpAnimator != null)
        {
            jumpAnimator.ResetTrigger("jump");
        }
    }
    public virtual void Fire()
    {
        AudioManager.PlaySound(weaponData.FireSoundPath,0.1f);
        string tempBulletPath = weaponData.BulletPrefab;
        if (fireAnimator != null)
        {
            // Switching the effect off and on restarts it even if the last shot's flash is still
            // playing.
            fireAnimator.SetActive(false);
            fireAnimator.SetActive(true);
        }
        if (jumpAnimator != null)
        {
            jumpAnimator.SetTrigger("jump");
        }
        if (!string.IsNullOrEmpty(tempBulletPath))
        {
            //子弹类型
            Transform bullet = PoolManager.Instance.BorrowResource(tempBulletPath).transform;

            BattleScene.Instance.enemiesRoot.AttachChild(bullet, false);
            Bullet bulletScript = bullet.GetComponent<Bullet>();
            bullet.position = firePos.position;
            // Spreads the bullet by a random angle in [-BulletYOffset, +BulletYOffset]. For
            // example, an offset of 10 and a random value of 0.75 give 5 degrees.
            bullet.localEulerAngles = new Vector3(0, 0, (UnityEngine.Random.value - 0.5f) * 2 * weaponData.BulletYOffset);
      
            // Scales the bullet by the hero's current x scale over its default, so a hero at twice
            // its default size fires bullets twice as large.
            bullet.localScale = bulletScript.defaultlocalScale * hero.transform.localScale.x / hero.defaultlocalScale.x;

            bulletScript.attackType = weaponData.AttackType;
            bulletScript.hitSound = weaponData.HitSoundPath;
            bulletScript.damage = DamageCorrection();
            bulletScript.maxDistance = weaponData.BulletsMaxRange;
            bulletScript.moveSpeed = new Vector2(weaponData.BulletsSpeed * (hero.Flipped ? -1 : 1), 0);
            bulletScript.FreezingTime = weaponData.FreezingTime;
            bulletScript.Knockback = weaponData.Knockback;
            bulletScript.damageRange = new Vector2(weaponData.RangeX, weaponData.RangeY);
            bulletScript.SetFlipped(!hero.Flipped);
          

            // Init receives the pool the bullet was borrowed from.
            bulletScript.Init(PoolManager.Instance._resourcePool[tempBulletPath]);
            BattleScene.Instance._fireCounter += 1;
        }
        else
        {

            SortedList<float, Character> targets = new SortedList<float, Character>();

            Character[] enemies = null;
            // A Hero aims at every enemy in the scene; any other character aims only at the hero.
            if (hero is Hero)
            {
                enemies = BattleScene.Instance.GetEnemies();
            }
            else
            {
                enemies = new Character[] { BattleScene.Instance.hero };
            }
            //判断是否攻击到敌
            foreach (Character c in enemies)
            {
                if (c.Dying) { continue; }
                if (c.CompareTag("Fence")) { continue; }

                Vector3 distance = c.transform.position - hero.transform.position;
                // Mirroring x when flipped makes a positive distance.x mean in front of the
                // shooter, so targets behind are dropped below.
                if (hero.Flipped)
                {
                    distance.x = -distance.x;
                }

                float tempEnemiesWidthoffset = c.colliderBorder.x * c.transform.localScale.x;
                float tempEnemiesHeightoffset = c.colliderBorder.y * c.transform.localScale.y;
                float tempHeroWidthOffset = hero.colliderBorder.x * hero.transform.localScale.x;
                float tempHeroHeightOffset = hero.colliderBorder.y * hero.transform.localScale.y;

                // The reach is the weapon range plus both scaled collider borders. For example,
                // RangeX 5, an enemy border of 0.5 at scale 2 and a hero border of 0.4 at scale 1
                // give 6.4.
                float tempWidthoffset = weaponData.RangeX + tempEnemiesWidthoffset + tempHeroWidthOffset;
                float tempHeightoffset = weaponData.RangeY + tempEnemiesHeightoffset + tempHeroHeightOffset;
                if (distance.x < 0)
                {
                    continue;
                }
                if (distance.x <= tempWidthoffset && Mathf.Abs(distance.y) <= tempHeightoffset)
                {
                    AudioManager.PlaySound(weaponData.HitSoundPath, 0.1f);
                    // The key sorts mainly by forward distance, with y as a small tie-breaker. A
                    // second target with exactly the same key is not added, though the hit sound
                    // has already played for it.
                    if (!targets.ContainsKey(distance.x + distance.y*0.001f))
                    {
                        targets.Add(distance.x + distance.y * 0.001f, c);
                    }
                    else
                    {
                        Debug.LogWarning( "target:" + c.name + " already exists in the same position!");
                    }
                }
            }
            // Only Hero shots update the counters. A shot counts as one hit however many targets
            // it reached.
            if (hero is Hero)
            {
                BattleScene.Instance._fireCounter += 1;
                if (targets.Count > 0)
                {
                    BattleScene.Instance._hitCounter += 1;
                }
            } 
            if (weaponData.AnimType == AnimType.WaveFire)
            {
                //计算所有攻击目标的线特效
                Vector3 p = firePos.position;

                // Chains lines in distance order: muzzle to the first target, then each target to
                // the next. The length of each line is scaled from the gap it spans.
                foreach (KeyValuePair<float, Character> item in targets)
                {
                    if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
                    {
                        GameObject bulletLine = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                        bulletLine.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                        bulletLine.transform.parent = BattleScene.Instance.enemiesRoot;
                        bulletLine.transform.position = Vector3.zero;
                        Vector2 spos = item.Value.transform.position - p;
                        float rotation = Mathf.Atan2(spos.y, spos.x) * Mathf.Rad2Deg;
                        bulletLine.transform.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);
                        bulletLine.transform.localScale = new Vector3(spos.magnitude / 4.3f, 1, 1);
                        bulletLine.transform.position = p;
                        p = item.Value.transform.position;
                    }
                }

            }

            // Damage absorbed by the targets hit so far, subtracted from each later target.
            float enemyDamageBuff = 0f;
            float distanceOfBullet = weaponData.RangeX;
            foreach (KeyValuePair<float, Character> item in targets)
            {
                //斩首，3级英雄，有概率直接秒僵尸
                if (Util.GetOriginalID(hero.id) == 8 && UnityEngine.Random.value < DataManager.Heroes.GetObject(hero.id).SkillParameter
                    && item.Value is Zombie && item.Value.defenceType != (int)ZombieState.Shield)
                {
                    ((Zombie)item.Value).HeadBoom();
                }
                //有穿透的武器，能伤害到多个目标，但之后的目标伤害会逐步减少至0
                float damageCorrection = DamageCorrection() - enemyDamageBuff;
                // Falls off linearly with distance. For example, damage 100, Attenuation 0.5, key
                // 2 and RangeX 4 give 100 - 100*0.5*2/4 = 75.
                damageCorrection -= damageCorrection * weaponData.Attenuation * item.Key / weaponData.RangeX;
                // Targets are sorted by distance, so once damage drops below 1 all farther targets
                // are skipped.
                if (damageCorrection < 1)
                {
                    break;
                }
                //对目标造成伤害
                item.Value.TakeDamage(damageCorrection, weaponData.AttackType);
                //当前目标的命中特效（直接长在目标身上）
                if (!string.IsNullOrEmpty(weaponData.HitEffectPrefab))
                {
                    GameObject hitfx = PoolManager.Instance.BorrowResource(weaponData.HitEffectPrefab);
                    hitfx.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.HitEffectPrefab];
                    hitfx.transform.parent = BattleScene.Instance.enemiesRoot;
                    hitfx.transform.position = item.Value.transform.position;
                }

                //冻结和击飞目标
                item.Value.Freeze(weaponData.FreezingTime);
                item.Value.Knockback(weaponData.Knockback);

                // The trail below ends at the last target hit, or at full range if nothing was
                // hit.
                distanceOfBullet = item.Key;
                // With Piercing 1 later targets lose nothing. For example, 75 dealt with Piercing
                // 0.6 takes 30 off every later target.
                enemyDamageBuff += damageCorrection * (1 - weaponData.Piercing);

            }
            // A WaveFire shot that hit something has already drawn its chain, so no straight trail
            // is drawn.
            if (weaponData.AnimType == AnimType.WaveFire && targets.Count > 0)
            {
                return;
            }
            //生成普通武器弹道
            if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
            {
                GameObject bulletLine = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                bulletLine.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                bulletLine.transform.parent = BattleScene.Instance.enemiesRoot;
                bulletLine.transform.position = Vector3.zero;
                bulletLine.transform.rotation = Quaternion.identity;
                if (hero.Flipped)
                {
                    // Turning 180 degrees about y points the trail left for a flipped shooter.
                    bulletLine.transform.Rotate(0, 180, 0);
                }
                bulletLine.transform.position = firePos.position;
                // The trail is 0.2 scale units per unit of distance, so a distance of 10 gives an
                // x scale of 2.
                bulletLine.transform.localScale = new Vector3(distanceOfBullet * 0.2f, bulletLine.transform.localScale.y);

            }
        }
    }

    public virtual float DamageCorrection()
    {
        // defaultDamageScale is 1, or 2.5 while the stab bonus is applied.
        float damage = weaponData.Damage * defaultDamageScale;
        return damage;
    }

    /// <summary>
    /// Only Stabbed weapons react. Counts 1 and 2 keep the scale at 1 and use the first flash;
    /// count 3 raises it to 2.5 and uses the second; count 4 drops it back. The equality checks
    /// stop the bonus from stacking or going below 1.
    /// </summary>
    public void stabCount()
    {
        if (weaponData.AnimType == AnimType.Stabbed)
        {
            //匕首，达到一定的伤害加成
            _stabCount++;
            if (!isStab)
            {
                //第一次前突，索引置为1，播放第二个特效
                if (defaultDamageScale == 1)
                {
                    defaultDamageScale += _cutDamageCorrection;
                }
                fireIndex = 1;
            }
            else
            {
                //第二次裁剪，去掉伤害加成
                if (defaultDamageScale != 1)
                {
                    defaultDamageScale -= _cutDamageCorrection;
                }
                fireIndex = 0;
            }

            // With only one flash name, fireAnimator stays on the first one.
            if (_firesName != null && _firesName.Length > fireIndex && firePos != null)
            {
                fireAnimator = firePos.FindChild(_firesName[fireIndex]).gameObject;
                
            }
        }
    }
}
