/*
 * Weapon upgrade popup. InitData loads the next upgrade step for the weapon and follows the
 * WeaponUpgrades chain to find the fully upgraded weapon; RefreshParameter then shows both icons,
 * their ratings, the level and the price. OnUpgradeClick pays gold and gems for one step, or opens
 * the buy dialog when the player is short. OnOneKeyFullClick starts the InGold_NewHero purchase,
 * and its success callback grants that package's gold and jumps straight to full level. Both paths
 * end in Upgraded, which saves the new ID and reruns InitData on it.
 */
using UnityEngine;

/// <summary>
/// 武器升级：当前等级升到下一级（金币/钻石），或一键满级（计费点 10）
/// </summary>
public class PanelWeaponUpgradesControler : MonoBehaviour
{
    public UILabel m_OverallText;
    public UILabel F_OverallText;

    public Transform from;
    public Transform m_one;

    public UILabel m_fromText;
    public UILabel m_OneKeyText;

    public PriceIcon m_Price;

    public GameObject m_Button_Upgrade;
    public GameObject f_Button_Upgrade;

    public WeaponData FromWeaponData;
    public WeaponData FullWeaponData;

    private WeaponUpgrades weaponUpgrades;

    public void InitData(int FromWeaponId)
    {
        gameObject.SetActive(true);
        weaponUpgrades = DataManager.WeaponUpgrades.GetObject(FromWeaponId);
        FromWeaponData = DataManager.Weapons.GetObject(FromWeaponId);

        int toId = FromWeaponId;
        // The loop follows FromId→ToId rows until no row exists. For example, 301→302→303 with no
        // row for 303 gives 303; with no upgrade row at all, toId stays FromWeaponId and both
        // sides show the same weapon.
        for (WeaponUpgrades temp = weaponUpgrades; temp != null; temp = DataManager.WeaponUpgrades.GetObject(toId))
        {
            toId = temp.ToId;
        }
        FullWeaponData = DataManager.Weapons.GetObject(toId);

        // At full level both buttons are hidden and RefreshParameter skips the price part.
        m_Button_Upgrade.SetActive(weaponUpgrades != null);
        f_Button_Upgrade.SetActive(weaponUpgrades != null);
        // Cleared so the full-level view shows no one-key text.
        m_OneKeyText.text = string.Empty;
        RefreshParameter();
    }

    private void ShowIcon(Transform root, WeaponData data)
    {
        root.DestroyAllChild();
        Transform icon = (Instantiate(data.IconPrefab) as GameObject).transform;
        root.AttachChild(icon, true);
        icon.localPosition = Vector3.zero;
        icon.localScale = Vector3.one;
    }

    private void RefreshParameter()
    {
        m_OverallText.text = FromWeaponData.DisplayOverall.ToString();
        F_OverallText.text = FullWeaponData.DisplayOverall.ToString();
        m_fromText.text = Util.GetLevel(FromWeaponData.Id).ToString();
        ShowIcon(from, FromWeaponData);
        ShowIcon(m_one, FullWeaponData);

        if (weaponUpgrades != null)
        {
            m_Price.UpdatePrice(new PriceItem(weaponUpgrades.Gold, weaponUpgrades.Gems, 0));

            // Assumes the upgrade button has children named Tips and Sprite with UILabel
            // components.
            UILabel BuyTips = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel SpriteLabel = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
            BuyTips.color = GlobalText.UpgradeColor;
            if (Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
            {
                BuyTips.text = string.Empty;
                SpriteLabel.text = GlobalText.ShengJi;
            }
            else
            {
                // When the player can't afford the step, the tip names a purchase package; it uses
                // the gold wording if that package gives gold, otherwise the gem wording.
                BuyData buyData = Util.GetBuyDataByGoldOrGem(weaponUpgrades.Gold, weaponUpgrades.Gems, false);
                BuyTips.text = buyData.Gold > 0 ? string.Format(GlobalText.Not_Enough_Golds, buyData.Price, buyData.Gold)
                    : string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                SpriteLabel.text = GlobalText.GouMaiShengji;
            }

            BuyData oneKey = DataManager.GetBuyDataByID((int)PayItem_Type.InGold_NewHero);
            m_OneKeyText.color = GlobalText.UpgradeColor;
            m_OneKeyText.text = string.Format(GlobalText.OneKeyText, oneKey.Price.ToString(), oneKey.Gold.ToString());
            f_Button_Upgrade.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice, oneKey.Price.ToString()), GlobalText.OneKey);
        }
    }

    public void OnUpgradeClick()
    {
        if (!Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
        {
            // The callback repaints the price and button text after the buy dialog finishes.
            DialogUIControl.Instance.ShowBuyGemsDialog(false, weaponUpgrades.Gold, weaponUpgrades.Gems, delegate() { RefreshParameter(); });
            return;
        }

        GameRunningData.Instance.GemSize -= weaponUpgrades.Gems;
        GameRunningData.Instance.GoldSize -= weaponUpgrades.Gold;
        AudioManager.PlaySound(AudioManager.EnhancedSuccessFilePath, 0.1f);
        Upgraded(weaponUpgrades.ToId);
    }

    public void OnOneKeyFullClick()
    {
        PGIAPManager.sharedInstance.BuyItemTrigger((int)PayItem_Type.InGold_NewHero, new EventResultWithPayItem(CallbackBuyOneKeySuccess), new EventResultWithPayItem(CallbackBuyOneKeyFailed));
    }

    void CallbackBuyOneKeySuccess(PayItem _item)
    {
        // Grants the package's gold and then upgrades to full level without deducting any gold.
        Util.GetItem(Item_Type.Gold, 0, DataManager.GetBuyDataByID((int)PayItem_Type.InGold_NewHero).Gold, true);
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        AudioManager.PlaySound(AudioManager.WuXianFilePath, 0.1f);
        Upgraded(FullWeaponData.Id);
    }

    void CallbackBuyOneKeyFailed(PayItem _item)
    {
        DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }

    // 拥有的武器升到 toId：记入存档、成就和任务，刷新武器界面
    private void Upgraded(int toId)
    {
        // times is the difference between the level numbers; for example, going from level 2 to 5
        // counts 3 steps for achievements and tasks.
        int times = Util.GetWeaponHeroLevelID(toId) - Util.GetWeaponHeroLevelID(FromWeaponData.Id);
        // Keyed by the original weapon ID, so one entry tracks each upgrade line.
        GameRunningData.Instance.WeaponsUpgradesFlag[Util.GetOriginalID(FromWeaponData.Id)] = toId;
        GameRunningData.Instance.AchievementWeaponUpgrades += times;
        TaskControler.TypeUpgrade(1, times);
        // 装备着的槽位也换成升级后的 id（武器界面关闭时才整体同步槽位）
        foreach (BattleWeapon w in GameRunningData.Instance.Weapons)
            if (w != null && w.WeaponId == FromWeaponData.Id) w.WeaponId = toId;
        GameRunningData.Save();

        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.ShowChangeDialog();
        PanelWeaponControler.m_pIns.WeaponUpgrade(toId);
        // Reloading on the new ID hides the buttons once the top of the chain is reached.
        InitData(toId);
    }

    public void On_WeaponUpgrade_Close()
    {
        gameObject.SetActive(false);
    }
}
