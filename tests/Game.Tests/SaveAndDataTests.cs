/*
 * Checks persistence and the static game data tables. The first test writes currency, an owned
 * weapon with its ammo, and a level score. It saves, flushes PlayerPrefs and resets the engine,
 * then expects Load to build a new GameRunningData instance holding the same values. The second
 * test walks every DataManager table and checks that each cross-table id it holds resolves to an
 * existing row, and that the remaining tables are not empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveAndDataTests : GameTest
{
    [Fact]
    public void SaveIsReadBackByTheNextLoad()
    {
        GameRunningData save = GameRunningData.Instance;
        // A fresh save starts with CurrLevel -1; asserting it first shows the test runs on an
        // untouched save.
        Assert.Equal(-1, save.CurrLevel);
        save.GoldSize = 1234;
        save.GemSize = 56;
        save.WeaponsBuyFlag.Add(4);
        save.Weapons[1] = new BattleWeapon() { WeaponId = 4, Ammo = 7, AmmoBox = 2 };
        // Weapon ammo is written through its own call rather than by Save alone, so it is stored
        // before the general save.
        GameRunningData.SaveWeaponAmmo(save.Weapons[1]);
        save.LevelScore[3] = 2;
        GameRunningData.Save();

        // The flush and reset come before Load, so the loaded values can only come from stored
        // prefs and not from the old in-memory object.
        PlayerPrefs.Save();
        Engine.Reset();
        GameRunningData.Load();
        GameRunningData loaded = GameRunningData.Instance;
        Assert.NotSame(save, loaded);
        Assert.Equal(1234, loaded.GoldSize);
        Assert.Equal(56, loaded.GemSize);
        Assert.Contains(4, loaded.WeaponsBuyFlag);
        Assert.Equal(4, loaded.Weapons[1].WeaponId);
        Assert.Equal(7, loaded.Weapons[1].Ammo);
        Assert.Equal(2, loaded.LevelScore[3]);
    }

    [Fact]
    public void EveryTableLoadsAndItsReferencesExist()
    {
        foreach (LevelData level in DataManager.Levels.Objects)
        {
            LevelSpawnerData[] spawners = DataManager.GetLevelSpawners(level.Id).Objects;
            Assert.NotEmpty(spawners);
            // Spawner rows whose ZombieId is 0 are exempt; every other ZombieId must name a row in
            // the zombie table.
            Assert.All(spawners.Where(s => s.ZombieId != 0), s => Assert.NotNull(DataManager.Zombies.GetObject(s.ZombieId)));
            // Each level needs at least one reward row carrying its Id.
            Assert.Contains(DataManager.LevelRewads.Objects, r => r.LevelId == level.Id);
        }
        // Each upgrade row's ToId must point at an existing weapon, hero or mech of the matching
        // kind.
        foreach (WeaponUpgrades u in DataManager.WeaponUpgrades.Objects)
            Assert.NotNull(DataManager.Weapons.GetObject(u.ToId));
        foreach (HeroUpgrades u in DataManager.HeroUpgrades.Objects)
            Assert.NotNull(DataManager.Heroes.GetObject(u.ToId));
        foreach (MechUpgrades u in DataManager.MechUpgrades.Objects)
            Assert.NotNull(DataManager.Mechs.GetObject(u.ToId));
        foreach (MechData mech in DataManager.Mechs.Objects)
        {
            Assert.NotNull(DataManager.MechWeapons.GetObject(mech.FireGunId));
            Assert.NotNull(DataManager.MechWeapons.GetObject(mech.MainBatteryId));
        }
        foreach (HeroData hero in DataManager.Heroes.Objects)
            Assert.NotNull(DataManager.Weapons.GetObject(hero.FavoriteWeaponID));
        // Buy data ids 1 through 8 must each resolve, covering the packs the shop looks up by id.
        for (int i = 1; i <= 8; i++) Assert.NotNull(DataManager.GetBuyDataByID(i));
        Assert.NotNull(DataManager.ItemDatas.GetObject(1));
        Assert.NotNull(DataManager.ItemDatas.GetObject(2));
        Assert.NotEmpty(DataManager.GiftDatas.Objects);
        Assert.NotEmpty(DataManager.DailyAwardsDatas.Objects);
        Assert.NotEmpty(DataManager.Achievements.Objects);
        Assert.NotEmpty(DataManager.DailyDatas.Objects);
        Assert.NotEmpty(DataManager.TaskData.Objects);
        Assert.NotEmpty(DataManager.GuideDatas.Objects);
        Assert.NotEmpty(DataManager.SlotDatas.Objects);
        Assert.NotEmpty(DataManager.EndSlotDatas.Objects);
    }
}
