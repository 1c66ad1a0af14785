/*
 * Drives an in-battle dialog for one weapon and shows one of three panels under rightTransform,
 * based on whether the weapon is owned and how far it has been upgraded: buy the base weapon, pay
 * to jump to the end of its upgrade chain, or switch to that end weapon for free. ShowBuyAmmo must
 * run first, because it sets _weaponData and _fullWeaponData, and the button handlers OnBuyWeapon,
 * OnLevelMax and OnChangeWeapon read both. An unowned weapon whose original ID is 7 skips the
 * panels and goes straight to a 5-gem ammo purchase through DialogUIControl. Each successful
 * purchase rewrites the hero's current weapon slot, saves ammo per weapon and refreshes the battle
 * UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DialogBuyAmmo : DialogBean
{
    public Transform rightTransform;
    public UILabel m_nameText;
    public UILabel buyWeapon_Gold;
    public UILabel buyWeapon_Gem;
    public UILabel buyWeapon_Power;
    public Transform buyWeapon_one;
    public UILabel levelMax_OneKeyText;
    public UILabel levelMax_Power;
    public Transform levelMax_one;
    public GameObject levelMax_Button;
    public UILabel changeWeapon_Power;
    public Transform changeWeapon_one;
    /// <summary>
    /// The weapon passed to the last ShowBuyAmmo call; every handler below dereferences it.
    /// </summary>
    WeaponData _weaponData;
    /// <summary>
    /// The last weapon reached by following WeaponUpgrades ToId links from _weaponData; it equals
    /// _weaponData when the weapon has no upgrade entry.
    /// </summary>
    WeaponData _fullWeaponData;
    /// <summary>
    /// Indexed by Quality - 1, so quality 1 uses element 0; a quality of 0, or one above the array
    /// length, throws.
    /// </summary>
    public Sprite[] bgSprites;
    public UI2DSprite levelMaxBg;
    public UI2DSprite changeWeaponBg;
    public void ShowBuyAmmo (WeaponData weaponData)
    {
        _weaponData = weaponData;
        // Ownership is keyed by original ID, so any upgraded variant of a bought weapon counts as
        // owned.
        bool buyWeaponFlag = GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(weaponData.Id));
        WeaponUpgrades weaponUpgrades = DataManager.WeaponUpgrades.GetObject(_weaponData.Id);
        // Follows ToId links until no entry is found, e.g. 101 -> 102 -> 103 with no entry for 103
        // gives toId 103. The table must not contain a cycle, or this loop never ends.
        int toId = _weaponData.Id;
        while (weaponUpgrades != null) {
            weaponUpgrades = DataManager.WeaponUpgrades.GetObject(toId);
            if(weaponUpgrades!=null)
                toId = weaponUpgrades.ToId;
        }
        _fullWeaponData = DataManager.Weapons.GetObject(toId);
        
        m_nameText.text = _weaponData.Name;
        if (buyWeaponFlag) {
            int upgradeId = Util.GetOriginalID(weaponData.Id);
            bool fullFlag = false;
            // When TryGetValue fails, upgradeId becomes 0 and fullFlag stays false. Otherwise
            // fullFlag is true only when the recorded upgrade is the end of the chain.
            if (!GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(Util.GetOriginalID(weaponData.Id), out upgradeId)) {

            } else {
                if(upgradeId == _fullWeaponData.Id)
                    fullFlag = true;
            }
            // Full upgrade not recorded yet, so the paid one-step upgrade panel is offered.
            if (!fullFlag) {
                rightTransform.SetChildActive("LevelMax");
                // Clears the previous icon so reopening the dialog does not stack icons.
                levelMax_one.DestroyAllChild();
                // The background follows the current weapon's quality, while the icon shows the
                // fully upgraded weapon.
                levelMaxBg.sprite2D = bgSprites[weaponData.Quality - 1];
                if (_fullWeaponData.IconPrefab != null) {
                    Transform obj;
                    obj = ((GameObject)Instantiate(_fullWeaponData.IconPrefab)).transform;
                    levelMax_one.AttachChild(obj);
                    // Resets the instantiated icon to the slot origin at unit scale; each sprite
                    // depth is then raised by 2 so it draws in front of the panel's own widgets.
                    obj.localPosition = Vector3.zero;
                    obj.localRotation = Quaternion.identity;
                    obj.localScale = Vector3.one;
                    UI2DSprite[] ss = obj.GetComponentsInChildren<UI2DSprite>();
                    foreach (var i in ss) {
                        i.depth += 2;
                    }
                }
                levelMax_Power.text = string.Format(GlobalText.PowerTips, _fullWeaponData.DisplayOverall.ToString());

                // Entry 10 supplies the price and gold shown here. OnLevelMax buys the same entry
                // and CallbackBuyOneKeySuccess grants its gold, so all three must agree.
                BuyData buyData = DataManager.GetBuyDataByID(10);
                levelMax_OneKeyText.color = GlobalText.UpgradeColor;

                levelMax_OneKeyText.text = string.Format(GlobalText.OneKeyText, buyData.Price.ToString(), buyData.Gold.ToString());

                IOSBuyButton button = levelMax_Button.GetComponent<IOSBuyButton>();
                button.Show(string.Format(GlobalText.BuyPrice, buyData.Price.ToString()), GlobalText.OneKey);

                // When the current weapon is already the end of its chain there is nothing to buy,
                // so the offer text and button are hidden.
                if (_weaponData.Id == _fullWeaponData.Id) {
                    levelMax_OneKeyText.text = string.Empty;
                    levelMax_Button.SetActive(false);
                } else
                    levelMax_Button.SetActive(true);
            } else {
                // The full upgrade is already recorded, so only a free switch to it is offered.
                rightTransform.SetChildActive("ChangeWeapon");
                changeWeapon_one.DestroyAllChild();
                changeWeaponBg.sprite2D = bgSprites[weaponData.Quality - 1];
                if (_fullWeaponData.IconPrefab != null) {
                    Transform obj;
                    obj = ((GameObject)Instantiate(_fullWeaponData.IconPrefab)).transform;
                    changeWeapon_one.AttachChild(obj);
                    obj.localPosition = Vector3.zero;
                    obj.localRotation = Quaternion.identity;
                    obj.localScale = Vector3.one;
                    UI2DSprite[] ss = obj.GetComponentsInChildren<UI2DSprite>();
                    foreach (var i in ss) {
                        i.depth += 2;
                    }
                }
                changeWeapon_Power.text = string.Format(GlobalText.PowerTips, _fullWeaponData.DisplayOverall.ToString());
            }
        } else {
            // The shared close at the end runs whether or not a purchase dialog opened, and the
            // early return skips the BuyWeapon panel.
            if (Util.GetOriginalID(weaponData.Id) == 7) {
                int Gem = 5;
                if (Util.CanBuy(0, Gem)) {
                    // The EventDelegate names BuyAmmoSuccess by string, so renaming that method
                    // breaks this button without a compile error.
                    DialogUIControl.Instance.ShowBuyAmmoNotPay(Gem, new EventDelegate(this, "BuyAmmoSuccess"));
                } else {
                    if (PGIAPManager.sharedInstance.MobileType == 100) {
                        // ShowBuyAmmoNotPay can return null when ShowBuyGemsDialog redirects
                        // elsewhere; the null check in the loop condition covers that.
                        Transform trans = DialogUIControl.Instance.ShowBuyAmmoNotPay(Gem, null);
                        for (int i = 0; trans != null && i < trans.childCount; i++) {
                            GameObject _gameObject = trans.GetChild(i).gameObject;

                            if (_gameObject.name.Equals("Ok")) {
                                _gameObject.GetComponentInChildren<UILabel>().text = GlobalText.Queding;
                                List<EventDelegate> onClick = _gameObject.GetComponent<UIButton>().onClick;
                                // Removes the close handler that ShowBuyAmmoNotPay attached, so Ok
                                // only closes this dialog and opens the gem purchase flow.
                                onClick.Clear();
                                EventDelegate.Add(onClick, delegate() {
                                    OnCloseClick();
                                    DialogUIControl.Instance.ShowBuyGemsDialog(true, 0, Gem, null);
                                });
                            }
                        }
                    } else {
                        // Here BuyAmmoSuccess runs through DialogUIBuyControl's buyCallback, and
                        // only after a successful store purchase.
                        DialogUIControl.Instance.ShowBuyAmmoPay(Gem, () => { BuyAmmoSuccess(); });
                    }
                }
                OnCloseClick();

                return;
            }
            rightTransform.SetChildActive("BuyWeapon");
            buyWeapon_one.DestroyAllChild();
            // Icon, power and price come from the original unupgraded weapon, because buying
            // always buys the base weapon.
            WeaponData unUpgradeWeaponData = DataManager.Weapons.GetObject(Util.GetOriginalID(_weaponData.Id));
            if (unUpgradeWeaponData.IconPrefab != null) {
                Transform obj;
                obj = ((GameObject)Instantiate(unUpgradeWeaponData.IconPrefab)).transform;
                buyWeapon_one.AttachChild(obj);
                obj.localPosition = Vector3.zero;
                obj.localRotation = Quaternion.identity;
                obj.localScale = Vector3.one;
                UI2DSprite[] tempS = obj.GetComponentsInChildren<UI2DSprite>();
                foreach (var i in tempS) {
                    i.depth += 2;
                }
            }
            buyWeapon_Power.text = string.Format(GlobalText.PowerTips, unUpgradeWeaponData.DisplayOverall.ToString());
            PriceItem priceItem = Util.GetWeaponPrice(unUpgradeWeaponData);
            // Gold wins when both prices are positive; when neither is positive, both price labels
            // are hidden.
            if (priceItem.GoldSize > 0) {
                buyWeapon_Gold.text = priceItem.GoldSize.ToString();
                buyWeapon_Gold.gameObject.SetActive(true);
                buyWeapon_Gem.gameObject.SetActive(false);
            } else if (priceItem.GemSize > 0) {
                buyWeapon_Gem.text = priceItem.GemSize.ToString();
                buyWeapon_Gold.gameObject.SetActive(false);
                buyWeapon_Gem.gameObject.SetActive(true);
            } else {
                buyWeapon_Gold.gameObject.SetActive(false);
                buyWeapon_Gem.gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Both this method and BuyAmmoSuccess hardcode 5 gems. BuyAmmoSuccess does the deduction
    /// itself, so nothing is deducted here.
    /// </summary>
    public void OnBuyAmmo()
    {
        int Gem = 5;
        if (Util.CanBuy(0, Gem)) {
            BuyAmmoSuccess();
            base.OnCloseClick();
        } else {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, 0, Gem, null);
        }
    }
    /// <summary>
    /// The purchase result arrives later in one of the two callbacks, depending on success.
    /// </summary>
    public void OnLevelMax()
    {
        PGIAPManager.sharedInstance.BuyItemTrigger(10,new EventResultWithPayItem(CallbackBuyOneKeySuccess), new EventResultWithPayItem(CallbackBuyOneKeyFailed));
    }

    private void CallbackBuyOneKeySuccess(PayItem _item)
    {
        Hero hero = BattleScene.Instance.hero as Hero;
        BuyData buyData = DataManager.GetBuyDataByID(10);
        Util.GetItem(Item_Type.Gold, 0, buyData.Gold, true);
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        AudioManager.PlaySound(AudioManager.WuXianFilePath, 0.1f);
        // Recording the full upgrade under the original ID makes the next ShowBuyAmmo show the
        // ChangeWeapon panel.
        GameRunningData.Instance.WeaponsUpgradesFlag[Util.GetOriginalID(_weaponData.Id)] = _fullWeaponData.Id;
        Util.EquipWeapon(_fullWeaponData.Id);
        int weaponIndex = hero.weaponIndex;
        BattleWeapon weapon = GameRunningData.LoadWeaponAmmo(_fullWeaponData.Id);
        // Ammo takes the capacity itself when capacity is 0 or less; otherwise it takes the saved
        // ammo. For example, capacity 30 with 12 saved gives 12.
        hero.weapons[weaponIndex] = new BattleWeapon {
            WeaponId = _fullWeaponData.Id,
            Ammo = _fullWeaponData.AmmoCapacity <= 0 ? _fullWeaponData.AmmoCapacity : weapon.Ammo,
            AmmoBox = weapon.AmmoBox,
        };
        hero.AttachWeapon (_fullWeaponData.Id, weaponIndex);
        hero.UpdateWeapon (_fullWeaponData, true);
        BattleUIController.Instance._switchButton.RefreshWeaponBar ();

        BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
        // Counts the upgrade steps skipped, e.g. level IDs 5 and 2 give 3, which feeds both the
        // achievement counter and task progress.
        int upgradeTimes = Util.GetWeaponHeroLevelID (_fullWeaponData.Id) - Util.GetWeaponHeroLevelID (_weaponData.Id);
        GameRunningData.Instance.AchievementWeaponUpgrades += upgradeTimes;
        TaskControler.TypeUpgrade (1, upgradeTimes);
        BattleUIController.Instance.ShowBuyAmmo (false);
        // Saving after the slot is rewritten keeps the stored ammo in line with the new weapon.
        GameRunningData.Save();
        GameRunningData.SaveWeaponAmmo(hero.weapons[weaponIndex]);
        OnCloseClick();
    }

    private void CallbackBuyOneKeyFailed(PayItem _item)
    {
        DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }

    /// <summary>
    /// The same slot swap as the paid path, but with no gold grant, no upgrade record and no save,
    /// and ammo always comes from saved data.
    /// </summary>
    public void OnChangeWeapon()
    {
        Hero hero = BattleScene.Instance.hero as Hero;
        int weaponIndex = hero.weaponIndex;
        BattleWeapon weapon = GameRunningData.LoadWeaponAmmo(_fullWeaponData.Id);
        hero.weapons[weaponIndex] = new BattleWeapon {
            WeaponId = _fullWeaponData.Id,
            Ammo = weapon.Ammo,
            AmmoBox = weapon.AmmoBox,
        };
        hero.AttachWeapon (_fullWeaponData.Id, weaponIndex);
        hero.UpdateWeapon (_fullWeaponData, true);
        BattleUIController.Instance._switchButton.RefreshWeaponBar ();

        BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
        BattleUIController.Instance.ShowBuyAmmo (false);
        OnCloseClick();
    }

    public void OnBuyWeapon()
    {
        // Already owned: leaves without charging anything.
        if (GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(_weaponData.Id))) {
            return;
        }
        WeaponData unUpgradeWeaponData = DataManager.Weapons.GetObject(Util.GetOriginalID(_weaponData.Id));
        PriceItem price = Util.GetWeaponPrice(unUpgradeWeaponData);
        // Gems and gold are deducted here, before BuyWeaponSuccess. When funds are short, nothing
        // is deducted and the store opens with both amounts.
        if (Util.CanBuy(price.GoldSize, price.GemSize)) {
            BattleScene.Instance.AddGem(-price.GemSize);
            BattleScene.Instance.AddGold(-price.GoldSize);
        } else {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, price.GoldSize, price.GemSize);
            return;
        }
        BuyWeaponSuccess();
    }
    private void BuyWeaponSuccess()
    {
        Hero hero = BattleScene.Instance.hero as Hero;
        WeaponData unUpgradeWeaponData = DataManager.Weapons.GetObject(Util.GetOriginalID(_weaponData.Id));
        GameRunningData.Instance.BuyWeaponID = unUpgradeWeaponData.Id;
        // Grants the base weapon by original ID, one unit.
        Util.GetItem(Item_Type.Weapon, Util.GetOriginalID(unUpgradeWeaponData.Id), 1, false);

        // Ammo is loaded for the base weapon, but the slot's WeaponId is set to _weaponData.Id,
        // which may be an upgraded variant.
        hero.weapons[hero.weaponIndex] = GameRunningData.LoadWeaponAmmo(unUpgradeWeaponData.Id);
        hero.weapons[hero.weaponIndex].WeaponId = _weaponData.Id;

        // Every non-empty slot gains 2 ammo boxes and an empty magazine is refilled, e.g. Ammo 0
        // with capacity 30 becomes 30 while Ammo 5 stays 5; each slot is then saved.
        foreach (var i in hero.weapons)
        {
            if (i == null || i.WeaponId == 0)
            {
                continue;
            }
            WeaponData weaponData = DataManager.Weapons.GetObject(i.WeaponId);
            i.AmmoBox += 2;
            i.Ammo = i.Ammo <= 0 ? weaponData.AmmoCapacity : i.Ammo;
            GameRunningData.SaveWeaponAmmo(i);
        }
        BattleUIController.Instance.RefreshAmmotext();

        BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
        GameRunningData.Save();
        OnCloseClick();
    }
    /// <summary>
    /// Deducts the 5 gems itself, so callers must not deduct them again. Every non-empty slot gets
    /// its AmmoBoxMax boxes and an empty magazine is refilled.
    /// </summary>
    private void BuyAmmoSuccess()
    {
        Hero hero = BattleScene.Instance.hero as Hero;
        int gem = 5;
        CollectInfoManager.BuyAmmoSuccess("-102");
        BattleUIController.Instance.BuyAmmoSuccess ();
        BattleScene.Instance.AddGem (-gem);
        foreach (var i in hero.weapons) {
            if (i == null || i.WeaponId == 0) {
                continue;
            }
            WeaponData weaponData = DataManager.Weapons.GetObject (i.WeaponId);
            i.Ammo = i.Ammo <= 0 ? weaponData.AmmoCapacity : i.Ammo;
            i.AmmoBox = weaponData.AmmoBoxMax;
            GameRunningData.SaveWeaponAmmo (i);
        }
        BattleUIController.Instance.RefreshAmmotext ();
    }
}
