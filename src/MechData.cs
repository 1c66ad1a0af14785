/*
 * One row of the Mechs table: lifetime, speed, cooldown, the two MechWeapons IDs, sounds, talent
 * texts, shop display values, fragment total and prices. MechItemScript borrows the model from
 * PrefabPath, while HeadPrefab is a direct prefab reference rather than a path.
 */
using UnityEngine;

/// <summary>
/// 机甲（Mechs 表），基础 ID 从 51 开始
/// </summary>
public class MechData
{
    public int Id;
    public string Name;
    public string PrefabPath;
    public float PrefabScale;
    public GameObject HeadPrefab;
    public float LifeMax;            // 存在时间（秒）
    public float MoveSpeed;
    public float CoolDown;
    public int FireGunId;            // MechWeapons
    public int MainBatteryId;        // MechWeapons
    public string HurtSoundPath;
    public string DieSoundPath;
    public string MoveSoundPath;
    public string DieSprintSoundPath;
    public string AlarmSoundPath;
    public string ChangeSoundPath;
    public string TalentName;
    public string TalentName2;
    public string TalentText;
    public int DisplayIndex;
    public int DisplayAttack;
    public int DisplayFireRate;
    public int DisplaySpeed;
    public int DisplayTime;
    public int DisplayOverall;
    public int FragmentTotal;
    public int PriceGold;
    public int PriceGem;
    public float PriceMoney;
}
