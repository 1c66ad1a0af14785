/*
 * Stores fragment counts in the save under string keys built by Key: hero and mech fragments as
 * one shared count per base id, and weapon fragments as four flags of 0 or 1. AddFragment writes
 * the counts, and BuildByFragment checks them, consumes them and grants the item through
 * Util.GetItem.
 */
using UnityEngine;

/// <summary>
/// 碎片。角色和机甲的碎片按原始 ID 计数（碎片 ID = 原始ID*100，二者共用计数，所以机甲也能用角色碎片类型扣除）；
/// 武器碎片分 4 块，每块有或没有（碎片 ID = 武器ID*100 + 第几块）。
/// </summary>
public static class FragmentUtils
{
    public const int WeaponFragmentCount = 4;

    private static string Key(Fragment_Type type, int fragmentId)
    {
        if (type == Fragment_Type.Weapon)
            return "WeaponFragment" + (GetFragmentBaseID(fragmentId) * 100 + GetWhichFragment(fragmentId));
        return "Fragment" + GetFragmentBaseID(fragmentId);
    }

    public static void AddFragment(Fragment_Type type, int fragmentId, int num)
    {
        string key = Key(type, fragmentId);
        // Counts never go below zero and weapon flags are capped at 1, so a duplicate weapon piece
        // does not stack.
        int count = Mathf.Max(0, GameRunningData.LoadData(key, 0) + num);
        GameRunningData.SaveData(key, type == Fragment_Type.Weapon ? Mathf.Min(count, 1) : count);
    }

    public static int GetHeroFragment(int heroId)
    {
        return GameRunningData.LoadData(Key(Fragment_Type.Hero, GetFragmentIDByHeroMechID(heroId)), 0);
    }

    public static int GetMechFragment(int mechId)
    {
        return GameRunningData.LoadData(Key(Fragment_Type.Mech, GetFragmentIDByHeroMechID(mechId)), 0);
    }

    /// <summary>
    /// 武器的 4 块碎片，1 为已有
    /// </summary>
    public static int[] GetWeaponFragment(int weaponId)
    {
        int[] fragments = new int[WeaponFragmentCount];
        for (int i = 0; i < fragments.Length; i++)
            fragments[i] = GameRunningData.LoadData(Key(Fragment_Type.Weapon, Util.GetOriginalID(weaponId) * 100 + i + 1), 0);
        return fragments;
    }

    /// <summary>
    /// Takes the last two digits, so 1203 gives piece 3.
    /// </summary>
    public static int GetWhichFragment(int fragmentId)
    {
        return fragmentId % 100;
    }

    public static int GetFragmentBaseID(int fragmentId)
    {
        // 没有碎片（0）的奖励行没有对应的英雄
        return fragmentId < 100 ? -1 : Util.GetOriginalID(fragmentId / 100);
    }

    public static int GetFragmentIDByHeroMechID(int id)
    {
        return Util.GetOriginalID(id) * 100;
    }

    /// <summary>
    /// 碎片集齐时合成（消耗碎片并获得），否则返回 false
    /// </summary>
    public static bool BuildByFragment(Fragment_Type type, int id)
    {
        if (type == Fragment_Type.Weapon)
        {
            int[] fragments = GetWeaponFragment(id);
            // All four pieces must be present before any of them is consumed, so a partial set is
            // left untouched.
            for (int i = 0; i < fragments.Length; i++)
            {
                if (fragments[i] < 1)
                    return false;
            }
            for (int i = 0; i < fragments.Length; i++)
                AddFragment(type, Util.GetOriginalID(id) * 100 + i + 1, -1);
            Util.GetItem(Item_Type.Weapon, id, 1, false);
            return true;
        }

        // Hero and mech totals come from their own tables, but both read and spend the same shared
        // count under the same key.
        int total = type == Fragment_Type.Hero ? DataManager.Heroes.GetObject(id).FragmentTotal : DataManager.Mechs.GetObject(id).FragmentTotal;
        if (GameRunningData.LoadData(Key(type, GetFragmentIDByHeroMechID(id)), 0) < total)
            return false;
        AddFragment(type, GetFragmentIDByHeroMechID(id), -total);
        Util.GetItem(type == Fragment_Type.Hero ? Item_Type.Character : Item_Type.Mech, id, 1, false);
        return true;
    }
}
