/*
 * One row of the Heroes table: combat stats, talent texts, sounds, shop display values, fragment
 * and price data, and unlock requirements. HeroItemScript borrows the model from PrefabPath and
 * equips FavoriteWeaponID, while HeroIconScript instantiates HeadPrefab for the thumbnail.
 */
using UnityEngine;

/// <summary>
/// 角色（Heroes 表），升级后的角色 ID 为 原始ID*100 + 等级-1
/// </summary>
public class HeroData
{
    public int Id;
    public string Name;
    public string PrefabPath;
    public float PrefabScale;
    public GameObject HeadPrefab;
    public float LifeMax;
    public float MoveSpeed;
    public float Armor;
    public float RollCoolDown;
    public float RollSpeedScaleCorrection;
    public float SkillParameter;     // 天赋参数
    public int FavoriteWeaponID;
    public float WeaponBuff;         // 使用喜爱武器的伤害加成
    public string HurtSoundPath;
    public string DieSoundPath;
    public string TalentName;
    public string TalentText;
    public int DisplayIndex;         // 商店中的顺序，升级后的角色为 0
    public int DisplayHealth;
    public int DisplaySpeed;
    public int DisplayArmor;
    public int DisplayOverall;
    public int FragmentTotal;
    public int FragmentExchangePrice;
    public int PriceGold;
    public int PriceGem;
    public float PriceMoney;
    public int UnlockLevel;
    public int UnlockGold;
    public int UnlockGems;
}
