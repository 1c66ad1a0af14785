/*
 * Mech weapon damage: the base damage is scaled by (1 + FightingBuff), and again by (1 +
 * SkillParameter) when the mech's original id is 1.
 */
using UnityEngine;



public class Weapon_Mech : Weapon
{
    public override float DamageCorrection()
    {
        float damage = base.DamageCorrection();
        damage *= (1 + BattleScene.Instance.FightingBuff);
        // The skill is read from the mech held by BattleUIController, not from this weapon's hero
        // field.
        Character mech = BattleUIController.Instance.mechControl.hero;
        //梵克尔战机，铳高爆弹伤害增加，二级机甲
        if (Util.GetOriginalID(mech.id) == 1)
        {
                damage *= (1 + DataManager.Heroes.GetObject(mech.id).SkillParameter);
        }
        return damage;
    }
}
