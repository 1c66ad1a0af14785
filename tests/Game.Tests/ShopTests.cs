/*
 * Drives the map shop through its UI and checks what each purchase leaves in the save. EnterShop
 * writes a saved player with chosen gold and gems and plays the Level scene. It then clicks a
 * MainBar tab, and ChooseWeapon selects a row in the weapon list. Each test then issues clicks
 * through Do and checks the resulting gold, gems, fragments and owned ids. Tests that persist
 * results re-read them with Load. The purchases covered are buying a hero, a gold pack that goes
 * to payment, a weapon upgrade, an ammo box and a mech upgrade.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>A player well into the game opens a tab of the shop from the map's main bar.</summary>
    static void EnterShop(string tab, int gold, int gems)
    {
        // The save is written before Play so the scene starts from this state; guide zones 1 to 80
        // are all marked finished.
        Save.CurrLevel = 5;
        Save.GoldSize = gold;
        Save.GemSize = gems;
        Save.FinishedGuideZoneID.AddRange(Enumerable.Range(1, 80));
        GameRunningData.Save();
        Play("Level");
        Engine.Step();
        // The tab is found by path, so tab "Hero" clicks MainBar/Hero.
        Click(MapUIControler.m_pIns.transform.Find("MainBar/" + tab));
        Engine.Run(1);
    }

    /// <summary>Clicks a weapon in the weapon tab's list.</summary>
    static void ChooseWeapon(int weaponId)
    {
        string name = DataManager.Weapons.GetObject(weaponId).Name;
        // The row is matched by its displayed name text; First throws if no row shows that
        // weapon's name.
        Click(PanelWeaponControler.m_pIns.GetComponentsInChildren<WeaponItemScript>().First(w => w.m_Name.text == name).transform);
    }

    /// <summary>
    /// The two cases sit on the price boundary. With 2000 gold the hero is bought, leaving 0 gold
    /// and HeroId 4. With 1999 the gold stays at 1999 and HeroId stays 1.
    /// </summary>
    [Theory]
    [InlineData(2000, true)]
    [InlineData(1999, false)]
    public void BuyingAHeroWithGoldOwnsAndEquipsItOnlyWhenPaid(int gold, bool bought)
    {
        EnterShop("Hero", gold, 0);
        Do("click PanelHeroControler OnNextClick", "click PanelHeroControler OnBuyClick");
        Assert.Equal(bought, Util.IsHaveHeroOrMech(4));
        Assert.Equal(bought ? 0 : gold, Save.GoldSize);
        Assert.Equal(bought ? 4 : 1, Save.HeroId);
        NoExceptions();
    }

    [Fact]
    public void GoldPackGoesToPaymentAndGrantsNothingUnpaid()
    {
        EnterShop("Buy", 500, 40);
        Do("click PaneBuyControler OnBuyClick 2");
        Transform dialog = DialogUIControl.Instance.OtherTransform.Find("BuyGold");
        // The dialog's Count label must read "x" followed by pack 2's Gold value.
        Assert.Equal("x" + DataManager.GetBuyDataByID(2).Gold, dialog.Find("Count").GetComponent<UILabel>().text);
        Click(dialog.Find("Ok"));
        Engine.Step(2);
        // Confirming only hands off to payment, so gold and gems keep their starting 500 and 40.
        Assert.Equal(500, Save.GoldSize);
        Assert.Equal(40, Save.GemSize);
        NoExceptions();
    }

    [Fact]
    public void WeaponUpgradeMovesTheOwnedWeaponToItsNextIdForItsPrice()
    {
        EnterShop("Weapon", 1000, 0);
        ChooseWeapon(1);
        Do("click PanelWeaponControler OnUpgradeClick", "click PanelWeaponUpgradesControler OnUpgradeClick");
        // Weapon 1's next id is 101, and the price is that upgrade row's Gold.
        Assert.Equal(101, Util.GetCurrMaxID(true, 1));
        Assert.Equal(1000 - DataManager.WeaponUpgrades.GetObject(1).Gold, Save.GoldSize);
        // Reloading shows the upgrade was persisted. Both the upgrade flag and the weapon in slot
        // 0 now carry 101.
        GameRunningData.Load();
        Assert.Equal(101, GameRunningData.Instance.WeaponsUpgradesFlag[1]);
        Assert.Equal(101, GameRunningData.Instance.Weapons[0].WeaponId);
        NoExceptions();
    }

    [Fact]
    public void AmmoBoxBoughtWithGoldIsAddedToTheSave()
    {
        Save.WeaponsBuyFlag.Add(4);
        GameRunningData.SaveWeaponAmmo(new BattleWeapon() { WeaponId = 4, Ammo = 10, AmmoBox = 2 });
        EnterShop("Weapon", 500, 0);
        ChooseWeapon(4);
        Do("click PanelWeaponControler OnBuyAmmoBox");
        // The box count starts at 2 here, so one purchase must make it 3.
        Assert.Equal(3, GameRunningData.LoadWeaponAmmo(4).AmmoBox);
        Assert.Equal(500 - DataManager.Weapons.GetObject(4).AmmoBoxGold, Save.GoldSize);
        NoExceptions();
    }

    [Fact]
    public void MechUpgradeTakesGoldAndFragments()
    {
        MechUpgrades upgrade = DataManager.MechUpgrades.GetObject(51);
        // Fragments are seeded at the upgrade's need plus 2, and gold at exactly its price. After
        // paying, exactly 0 gold and 2 fragments should remain.
        FragmentUtils.AddFragment(Fragment_Type.Mech, FragmentUtils.GetFragmentIDByHeroMechID(51), upgrade.Fragment + 2);
        EnterShop("Mech", upgrade.Gold, 0);
        Do("click PanelMechControler OnUpgradeClick", "click PanelMechUpgradesControler OnUpgradeClick");
        Assert.Equal(upgrade.ToId, Util.GetCurrMaxID(false, 51));
        Assert.Equal(0, Save.GoldSize);
        Assert.Equal(2, FragmentUtils.GetMechFragment(51));
        NoExceptions();
    }
}
