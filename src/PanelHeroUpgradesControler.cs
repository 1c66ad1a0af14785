/*
 * Shows the upgrade dialog for one hero: its current tier, the final tier reached by following
 * HeroUpgrades records, the next upgrade's price, and a one-key purchase that jumps to the final
 * tier. InitData must run first, because it fills heroUpgrades, FromHeroData, ToHeroData and
 * FullHeroData, which the other methods read. After either kind of upgrade, the new tier is stored
 * in GameRunningData.HerosUpgradesFlag. PanelHeroControler.m_pIns.HeroUpgrade then swaps the hero
 * in the main panel, and InitData runs again for the new tier.
 */
using UnityEngine;

public class PanelHeroUpgradesControler : MonoBehaviour {

    public UILabel m_OverallText;
    public UILabel F_OverallText;

    public Transform from;
    public Transform m_one;

    public UILabel m_fromText;
    public UILabel m_OneKeyText;

    public PriceIcon m_Price;

    public GameObject m_Button_Upgrade;
    public GameObject f_Button_Upgrade;

    public HeroData FromHeroData;
    public HeroData ToHeroData;
    public HeroData FullHeroData;

    /// <summary>
    /// Upgrade record for the shown hero; it is null at the final tier, and then RefreshButton
    /// hides both buttons.
    /// </summary>
    private HeroUpgrades heroUpgrades;

    public void InitData(int FromHeroId) {
        gameObject.SetActive(true);
        heroUpgrades = DataManager.HeroUpgrades.GetObject(FromHeroId);
        FromHeroData = DataManager.Heroes.GetObject(FromHeroId);

        HeroUpgrades tempheroUpgrades = heroUpgrades;
        int tToId = FromHeroId;

        // Follows ToId links until a hero has no record. For example, A→B→C with no record for C
        // ends with tToId C. With no record for A, the loop is skipped and FullHeroData equals
        // FromHeroData.
        while (tempheroUpgrades != null) {
            tempheroUpgrades = DataManager.HeroUpgrades.GetObject(tToId);
            if (tempheroUpgrades != null) {
                tToId = tempheroUpgrades.ToId;
            }
        }
        FullHeroData = DataManager.Heroes.GetObject(tToId);

        if (heroUpgrades != null) {
            ToHeroData = DataManager.Heroes.GetObject(heroUpgrades.ToId);
        } else {
            ToHeroData = null;
        }

        RefreshButton();
        RefreshParameter();
    }

    /// <summary>
    /// Both head icons are rebuilt on every call, but the level label updates only when the current
    /// hero has a head prefab. Price, tip and one-key texts are set only while an upgrade exists.
    /// </summary>
    private void RefreshParameter() {
        m_OverallText.text = FromHeroData.DisplayOverall.ToString();

        F_OverallText.text = FullHeroData.DisplayOverall.ToString();

        from.DestroyAllChild();
        m_one.DestroyAllChild();

        if (FromHeroData.HeadPrefab != null) {
            Transform theadPrefab = (Instantiate(FromHeroData.HeadPrefab) as GameObject).transform;
            from.AttachChild(theadPrefab, true);
            theadPrefab.localPosition = Vector3.zero;
            theadPrefab.localRotation = Quaternion.identity;
            theadPrefab.localScale = Vector3.one;

            theadPrefab.GetComponent<UI2DSprite>().depth = 4;

            m_fromText.text = Util.GetLevel(FromHeroData.Id).ToString();
        }

   

        if (FullHeroData.HeadPrefab != null) {
            Transform theadPrefab = (Instantiate(FullHeroData.HeadPrefab) as GameObject).transform;
            m_one.AttachChild(theadPrefab, true);
            theadPrefab.localPosition = Vector3.zero;
            theadPrefab.localRotation = Quaternion.identity;
            theadPrefab.localScale = Vector3.one;
            theadPrefab.GetComponent<UI2DSprite>().depth = 4;
        }

        if (heroUpgrades != null) {
            m_Price.UpdatePrice(new PriceItem(heroUpgrades.Gold, heroUpgrades.Gems, 0));

            UILabel BuyTips = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel SpriteLabel = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
            BuyTips.color = GlobalText.UpgradeColor;
            if (Util.CanBuy(heroUpgrades.Gold, heroUpgrades.Gems)) {
                BuyTips.text = string.Empty;
                SpriteLabel.text = GlobalText.ShengJi;
            } else {
                BuyData buyData = Util.GetBuyDataByGoldOrGem(heroUpgrades.Gold, heroUpgrades.Gems, false);
                if (buyData.Gold > 0) {
                    BuyTips.text = string.Format(GlobalText.Not_Enough_Golds, buyData.Price, buyData.Gold);
                } else {
                    BuyTips.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }
                SpriteLabel.text = GlobalText.GouMaiShengji;
                
            }



            // The one-key labels read the BuyData with ID 10.
            BuyData buyData1 = DataManager.GetBuyDataByID(10);
            m_OneKeyText.color = GlobalText.UpgradeColor;
            m_OneKeyText.text = string.Format(GlobalText.OneKeyText, buyData1.Price.ToString(), buyData1.Gold.ToString());
            f_Button_Upgrade.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice, buyData1.Price.ToString()), GlobalText.OneKey);
        }
    }

    /// <summary>
    /// At the final tier both upgrade buttons are hidden and the one-key text is cleared.
    /// </summary>
    private void RefreshButton() {
        if (heroUpgrades == null) {
            m_OneKeyText.text = string.Empty;
            m_Button_Upgrade.SetActive(false);
            f_Button_Upgrade.SetActive(false);
        } else {
            m_Button_Upgrade.SetActive(true);
            f_Button_Upgrade.SetActive(true);
        }
    }

    /// <summary>
    /// Reachable only while heroUpgrades is set, since RefreshButton hides the button otherwise.
    /// When the price is unaffordable, the buy-gems dialog opens and refreshes this view on return.
    /// </summary>
    public void OnUpgradeClick() {
        if (!Util.CanBuy(heroUpgrades.Gold, heroUpgrades.Gems)) {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, heroUpgrades.Gold, heroUpgrades.Gems, delegate() { RefreshParameter(); });
            return;
        }

        GameRunningData.Instance.GemSize -= heroUpgrades.Gems;
        GameRunningData.Instance.GoldSize -= heroUpgrades.Gold;
        CollectInfoManager.RoleUpgradeSuccess(new string[] { DataManager.Heroes.GetObject(heroUpgrades.ToId).Name, heroUpgrades.ToId.ToString() });

        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath,0.1f);
        AudioManager.PlaySound(AudioManager.GongXiFilePath,0.1f);

        // Progress is keyed by the original hero ID, so every tier of one hero shares a single
        // entry that holds its current tier ID.
        GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(heroUpgrades.FromId)] = heroUpgrades.ToId;
        GameRunningData.Instance.AchievementHeroUpgrades++;
        TaskControler.TypeUpgrade((int)Task_Type.Upgrade, 1);

        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.GetAllFighting().ToString();

        FightingControler.ShowChangeDialog();

        // The main panel is updated before InitData reloads this dialog for the new tier.
        PanelHeroControler.m_pIns.HeroUpgrade(heroUpgrades.ToId);

        InitData(heroUpgrades.ToId);
    }

    public void OnOneKeyFullClick() {
        PGIAPManager.sharedInstance.BuyItemTrigger((int)PayItem_Type.InGold_NewHero,new EventResultWithPayItem(CallbackBuyOneKeySuccess),new EventResultWithPayItem(CallbackBuyOneKeyFailed));
    }

    /// <summary>
    /// Grants the purchased gold, records the final tier, and counts the skipped steps as upgrades.
    /// For example, level IDs 1 and 4 give 3 for both achievements and tasks.
    /// </summary>
    void CallbackBuyOneKeySuccess(PayItem _item) {
        BuyData buyData = DataManager.GetBuyDataByID((int)PayItem_Type.InGold_NewHero);
        Util.GetItem(Item_Type.Gold, 0, buyData.Gold, true);
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath,0.1f);

        GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(heroUpgrades.FromId)] = FullHeroData.Id;

        int times = Util.GetWeaponHeroLevelID(FullHeroData.Id) - Util.GetWeaponHeroLevelID(FromHeroData.Id);
        GameRunningData.Instance.AchievementHeroUpgrades += times;

        TaskControler.TypeUpgrade((int)Task_Type.Upgrade, times);

        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.GetAllFighting().ToString();

        FightingControler.ShowChangeDialog();

        PanelHeroControler.m_pIns.HeroUpgrade(FullHeroData.Id);

        InitData(FullHeroData.Id);
    }

    void CallbackBuyOneKeyFailed(PayItem _item) {

    }
    #region Tips
    /// <summary>
    /// Only hides the dialog; the cached hero data stays until the next InitData.
    /// </summary>
    public void On_HeroUpgrade_Close() {
        this.gameObject.SetActive(false);
    }
    #endregion
}
