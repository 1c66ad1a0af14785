/*
 * Keeps one lazily loaded save object and persists its public fields by reflection. Load starts
 * from a new instance and overwrites only the fields that have a PlayerPrefs key, while Save
 * writes every supported field back and flushes. Lists and dictionaries are stored as comma-joined
 * text and weapon slots as weapon ids, with ammo kept under separate per-weapon keys. LoadData and
 * SaveData store extra values as strings outside the instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 玩家存档：公共字段由 Save 逐个写入 PlayerPrefs（同名键，列表/字典存为字符串），由 Load 读回；
/// 没有存档的字段保持下面的新游戏初始值。
/// </summary>
public class GameRunningData
{
    private static GameRunningData m_pIns;
    public static GameRunningData Instance
    {
        get
        {
            // The first access loads the save, and every later access returns the same object
            // until Load is called again and replaces it.
            if (m_pIns == null)
                Load();
            return m_pIns;
        }
    }

    public int CurrLevel = -1;          // 已通过的最高主线关卡，-1 为新玩家
    public int LevelId;                 // 正在进入的关卡
    public int HeroId = 1;
    public int GoldSize = 500;
    public int GemSize = 20;
    /// <summary>
    /// There are three slots; null marks an empty slot, which is saved as id 0.
    /// </summary>
    public BattleWeapon[] Weapons = new BattleWeapon[3];
    public List<int> WeaponsBuyFlag = new List<int> { 1 };
    public List<int> CharactersBuyFlag = new List<int> { 1 };    // 角色与机甲的原始 ID
    public Dictionary<int, int> HerosUpgradesFlag = new Dictionary<int, int>();     // 原始 ID -> 当前升级 ID（角色与机甲）
    public Dictionary<int, int> WeaponsUpgradesFlag = new Dictionary<int, int>();
    public Dictionary<int, int> LevelScore = new Dictionary<int, int>();
    public List<int> TJLScore = new List<int>();                 // 已通过的挑战关卡
    public int TJLSize = 3;
    public Dictionary<int, int> DailyTask = new Dictionary<int, int>();          // 每日任务 ID -> 领取时的基准值
    public bool DailyAwardsHasReceived;
    public int Last_Award_Which;
    public int AchievementKill;
    public int AchievementBoss;
    public float AchievementPlayTime;
    public int AchievementWeaponUpgrades;
    public int AchievementHeroUpgrades;
    public List<int> ReceivedAchievement = new List<int>();
    public List<int> ReceivedDaily = new List<int>();
    public float musicVolume = 1;
    public float soundVolume = 1;
    public string m_ServerTime = string.Empty;
    public bool isGuide = true;
    public List<int> FinishedGuideZoneID = new List<int>();
    public int MedicalCount = 1;
    public int GrenadesCount = 1;
    public bool LuckyGiftIsBuy;
    public int BuyWeaponID = -2;
    public int BuyHeroID = -2;
    public bool LastResult;

    /// <summary>
    /// Both Load and Save walk this list. A public field of any type other than int, float, bool,
    /// string, List&lt;int&gt;, Dictionary&lt;int, int&gt; or BattleWeapon[] is neither saved nor
    /// loaded.
    /// </summary>
    private static FieldInfo[] Fields
    {
        get { return typeof(GameRunningData).GetFields(BindingFlags.Public | BindingFlags.Instance); }
    }

    public static void Load()
    {
        m_pIns = new GameRunningData();
        foreach (FieldInfo f in Fields)
        {
            if (!PlayerPrefs.HasKey(f.Name))
                continue;
            Type t = f.FieldType;
            if (t == typeof(int))
                f.SetValue(m_pIns, PlayerPrefs.GetInt(f.Name));
            else if (t == typeof(float))
                f.SetValue(m_pIns, PlayerPrefs.GetFloat(f.Name));
            else if (t == typeof(bool))
                f.SetValue(m_pIns, PlayerPrefs.GetInt(f.Name) != 0);
            else if (t == typeof(string))
                f.SetValue(m_pIns, PlayerPrefs.GetString(f.Name));
            else
            {
                // Empty entries are dropped, so a collection saved as an empty string loads back
                // empty.
                string[] items = PlayerPrefs.GetString(f.Name).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Dictionaries are stored as key:value pairs, for example 3:120,4:80.
                if (t == typeof(List<int>))
                    f.SetValue(m_pIns, items.Select(int.Parse).ToList());
                else if (t == typeof(Dictionary<int, int>))
                    f.SetValue(m_pIns, items.Select(s => s.Split(':')).ToDictionary(p => int.Parse(p[0]), p => int.Parse(p[1])));
                else if (t == typeof(BattleWeapon[]))
                    f.SetValue(m_pIns, items.Select(s => s == "0" ? null : LoadWeaponAmmo(int.Parse(s))).ToArray());
            }
        }
        // A save without a Weapons key gets weapon 1 in the first slot, with full ammo unless an
        // ammo key for it already exists.
        if (!PlayerPrefs.HasKey("Weapons"))
            m_pIns.Weapons[0] = LoadWeaponAmmo(1);
    }

    /// <summary>
    /// Weapon slots are written as ids only: [weapon 5, empty, empty] becomes 5,0,0, which Load
    /// turns back into LoadWeaponAmmo(5), null, null. Ammo has to be saved separately with
    /// SaveWeaponAmmo.
    /// </summary>
    public static void Save()
    {
        foreach (FieldInfo f in Fields)
        {
            object v = f.GetValue(Instance);
            if (v is int)
                PlayerPrefs.SetInt(f.Name, (int)v);
            else if (v is float)
                PlayerPrefs.SetFloat(f.Name, (float)v);
            else if (v is bool)
                PlayerPrefs.SetInt(f.Name, (bool)v ? 1 : 0);
            else if (v is string)
                PlayerPrefs.SetString(f.Name, (string)v);
            else if (v is List<int>)
                PlayerPrefs.SetString(f.Name, string.Join(",", (List<int>)v));
            else if (v is Dictionary<int, int>)
                PlayerPrefs.SetString(f.Name, string.Join(",", ((Dictionary<int, int>)v).Select(p => p.Key + ":" + p.Value)));
            else if (v is BattleWeapon[])
                PlayerPrefs.SetString(f.Name, string.Join(",", ((BattleWeapon[])v).Select(w => w == null ? 0 : w.WeaponId)));
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 读取存档中的其他数据（机甲、礼包时间等），没有时返回 defaultValue
    /// </summary>
    public static T LoadData<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;
        // Reads the key with GetString and converts it, so it expects text written by SaveData.
        // Numbers use the invariant culture, so 1.5 reads the same in any locale.
        return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
    }

    public static void SaveData<T>(string key, T value)
    {
        // Unlike Save, this does not call PlayerPrefs.Save.
        PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// 武器的弹药按原始武器 ID 存档；没有存过的武器为满弹匣、满弹匣数
    /// </summary>
    public static BattleWeapon LoadWeaponAmmo(int weaponId)
    {
        // The weapon id is kept as given, and only the ammo key is reduced.
        BattleWeapon weapon = new BattleWeapon() { WeaponId = weaponId };
        string key = AmmoKey(weaponId);
        if (PlayerPrefs.HasKey(key))
        {
            string[] s = PlayerPrefs.GetString(key).Split(',');
            weapon.Ammo = int.Parse(s[0]);
            weapon.AmmoBox = int.Parse(s[1]);
        }
        else
        {
            // Unsaved ammo comes from the weapon row for this exact id, and with no row both
            // counts stay 0.
            WeaponData data = DataManager.Weapons.GetObject(weaponId);
            if (data != null)
            {
                weapon.Ammo = data.AmmoCapacity;
                weapon.AmmoBox = data.AmmoBoxMax;
            }
        }
        return weapon;
    }

    public static void SaveWeaponAmmo(BattleWeapon weapon)
    {
        if (weapon != null && weapon.WeaponId != 0)
            PlayerPrefs.SetString(AmmoKey(weapon.WeaponId), weapon.Ammo + "," + weapon.AmmoBox);
    }

    private static string AmmoKey(int weaponId)
    {
        // Ids above 100 are divided by 100, so 1203 and 12 both use Ammo12, while 7 uses Ammo7.
        return "Ammo" + (weaponId > 100 ? weaponId / 100 : weaponId);
    }
}
