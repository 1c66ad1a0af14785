/*
 * Table row for a hero weapon that adds to WeaponSimpleData the magazine and ammo-box prices,
 * firing behaviour, sounds, shop display figures, purchase prices and unlock requirements.
 */
using UnityEngine;

/// <summary>
/// 角色武器（Weapons 表）
/// </summary>
public class WeaponData : WeaponSimpleData
{
    public int AmmoCapacity;        // 弹匣容量，0 为无限
    public int AmmoBoxMax;
    public int AmmoBoxGold;
    public int AmmoBoxGem;
    public float AmmoBoxMoney;
    public int WeaponType;          // 1 开火时减速，2 开火时不能移动
    public bool TriggerFireByAnimation;
    public string EquipSoundPath;
    public string OutOfAmmoSoundPath;
    public GameObject IconPrefab;
    /// <summary>
    /// WeaponItemScript picks the name colours at index Quality - 1, so quality 1 uses the first
    /// entry.
    /// </summary>
    public int Quality;             // 1~5
    public int DisplayIndex;        // 商店中的顺序，升级后的武器为 0
    public int DisplayAttack;
    public int DisplayRate;
    public int DisplayOverall;
    public string DisplayFeature;
    public string WeaponDescribe;
    public int PriceGold;
    public int PriceGems;
    public float PriceMoney;
    public int UnlockLevel;
    public int UnlockGold;
    public int UnlockGems;
}
