/// <summary>
/// 战斗力 = 出战角色、装备的武器、出战机甲（按当前升级）的 DisplayOverall 之和 + 奖励累积的基础战斗力
/// </summary>
public static class FightingControler
{
    // 上次显示过的战斗力，第一次计算时记下
    private static int _shownFighting = -1;

    /// <summary>
    /// Adds the saved base value to the DisplayOverall of the current hero, each equipped weapon
    /// and the selected mech if it is owned, each looked up through Util.GetCurrMaxID. Rows missing
    /// from the tables add nothing.
    /// </summary>
    public static int GetAllFighting()
    {
        GameRunningData data = GameRunningData.Instance;
        int fighting = GameRunningData.LoadData("BaseFighting", 0);

        HeroData hero = DataManager.Heroes.GetObject(Util.GetCurrMaxID(false, data.HeroId));
        if (hero != null)
            fighting += hero.DisplayOverall;

        foreach (BattleWeapon w in data.Weapons)
        {
            if (w == null || w.WeaponId == 0)
                continue;
            WeaponData weapon = DataManager.Weapons.GetObject(Util.GetCurrMaxID(true, w.WeaponId));
            if (weapon != null)
                fighting += weapon.DisplayOverall;
        }

        // 51 is the mech id used when none has been saved.
        int mechId = GameRunningData.LoadData("MechId", 51);
        if (Util.IsHaveHeroOrMech(mechId))
        {
            MechData mech = DataManager.Mechs.GetObject(Util.GetCurrMaxID(false, mechId));
            if (mech != null)
                fighting += mech.DisplayOverall;
        }

        // The first call only records the value, so the first run of ShowChangeDialog shows no
        // tip.
        if (_shownFighting < 0)
            _shownFighting = fighting;
        return fighting;
    }

    public static void AddBaseFighting(int value)
    {
        GameRunningData.SaveData("BaseFighting", GameRunningData.LoadData("BaseFighting", 0) + value);
    }

    // 每 100 金币 1 点
    public static void AddBaseFightingByGold(int gold)
    {
        // Uses integer division, so 250 gold adds 2 points and 99 gold adds none.
        AddBaseFighting(gold / 100);
    }

    // 每个钻石 1 点
    public static void AddBaseFightingByGem(int gem)
    {
        AddBaseFighting(gem);
    }

    /// <summary>
    /// 战斗力比上次显示时提高了，就提示新的战斗力
    /// </summary>
    public static void ShowChangeDialog()
    {
        int fighting = GetAllFighting();
        // Only an increase is shown. A drop still updates the remembered value below, so the next
        // tip's (+n) counts from the lower value.
        if (fighting > _shownFighting && SimpleDialog.Instance != null)
        {
            AudioManager.PlaySound(AudioManager.PowerAddFilePath, 0.1f);
            SimpleDialog.Instance.ShowTips(string.Format(GlobalText.PowerTips, fighting) + " (+" + (fighting - _shownFighting) + ")");
        }
        _shownFighting = fighting;
    }
}
