/*
 * Hero weapon that picks its fire point and visible parts from the weapon's level, with tiers
 * above 10 and above 20, before the base setup runs. It also adds battle buffs and hero skill
 * bonuses to the base damage.
 */
using UnityEngine;



public class Weapon_Hero : Weapon
{
    public GameObject[] level1;
    public GameObject[] level2;
    public Transform[] firePoses;

    public override void updateUI(WeaponSimpleData weaponData)
    {
        int level = Util.GetLevel(weaponData.Id);
        if (firePoses != null && firePoses.Length > 0)
        {
            // Level 10 or below uses the first point. Levels 11 to 20 use the second if one
            // exists, otherwise firePos is left unchanged. Above 20 the last point is used.
            if (level <= 10)
            {
                firePos = firePoses[0];
            }
            else if (level > 10 && level <= 20)
            {
                if (firePoses.Length > 1)
                {
                    firePos = firePoses[1];
                }
            }
            else if (level > 20)
            {
                firePos = firePoses[firePoses.Length - 1];
            }
        }

        // level1 parts show above level 10 and level2 parts above level 20.
        foreach (GameObject g in level1)
        {
            g.SetActive(level > 10);
        }
        foreach (GameObject g in level2)
        {
            g.SetActive(level > 20);
        }
        // The base call comes after firePos is chosen, so the flash effects attach to the selected
        // point.
        base.updateUI(weaponData);
    }
    public override float DamageCorrection()
    {
        float damage = base.DamageCorrection();
        if (hero is Zombie)
        {
            Zombie zombie = hero as Zombie;
            // A weapon held by a Zombie is scaled only by the zombie's LevelDamageScale.
            return damage * zombie.LevelDamageScale;
        }
        else
        {
            // For example, a FightingBuff of 0.2 multiplies damage by 1.2.
            damage *= (1 + BattleScene.Instance.FightingBuff);

            //子弹类型的武器，真正的附加技能在子弹射出时生效
            if (!string.IsNullOrEmpty(weaponData.BulletPrefab))
            {
                //射击，生命比20%低时伤害增加，四级英雄
                if (Util.GetOriginalID(hero.id) == 7 && hero.life / hero.lifeMax < 0.2f)
                {
                    damage *= 1 + DataManager.Heroes.GetObject(hero.id).SkillParameter;
                }
                //闪电，有连击时伤害增加，六级英雄
                if (Util.GetOriginalID(hero.id) == 9)
                {   
                    // The combo is capped at 100. For example, combo 30 with a SkillParameter of
                    // 0.01 gives a factor of 1.3.
                    damage *= (1 + Mathf.Min(BattleUIController.Instance.combo._comboCounter, 100)*DataManager.Heroes.GetObject(hero.id).SkillParameter);
                }
            }
            //非子弹类型的武器，真正的附加技能在开枪时生效
            else
            {
                //武器专精伤害加成（同类型武器则伤害增加）
                if (Util.GetOriginalID(weaponData.Id) == (hero as Hero).favoriteWeapon)
                {
                    // The favourite-weapon bonus applies only here, for bulletless weapons. The
                    // low-life threshold is also higher here, 50% against 20% for bullets.
                    damage += damage * (hero as Hero).weaponBuff;
                }

                //射击，生命比50%低时伤害增加，四级英雄
                if (Util.GetOriginalID(hero.id) == 7 && hero.life / hero.lifeMax < 0.5f)
                {
                    damage *= 1 + DataManager.Heroes.GetObject(hero.id).SkillParameter;
                }
                //闪电，有连击时伤害增加，六级英雄
                if (Util.GetOriginalID(hero.id) == 9)
                {
                    damage *= (1 + Mathf.Min(BattleUIController.Instance.combo._comboCounter, 100)*DataManager.Heroes.GetObject(hero.id).SkillParameter);
                }
            }
            return damage;
        }
    }
}
