/*
 * Upgrade sub-panel for one mech. InitData looks up the upgrade step for the given Id and follows
 * the ToId chain to the final tier. It shows the current and final overall ratings, head icons,
 * price and fragments. A normal upgrade spends gold or gems and fragments for one step. The
 * one-key purchase goes through the in-app purchase manager with item 10 and jumps straight to the
 * final tier. Either way it updates PanelMechControler.m_pIns and re-initialises with the new Id.
 */
using System;
using UnityEngine;

public class PanelMechUpgradesControler : MonoBehaviour
{
    public UILabel m_OverallText;
    public UILabel F_OverallText;

    public Transform from;

    public Transform m_one;

    public UILabel m_fromText;

    public UILabel m_OneKeyText;
    public PriceIcon m_Price;
    public UILabel m_DNA;
    public GameObject m_Button_Upgrade;
    public GameObject f_Button_Upgrade;


    /// <summary>
    /// FromMechData is the current tier, ToMechData the next one (null at the top), and
    /// FullMechData the end of the upgrade chain.
    /// </summary>
    public MechData FromMechData;
    public MechData ToMechData;
    public MechData FullMechData;
    /// <summary>
    /// Upgrade step starting at FromMechData, or null when that tier is final. RefreshButton hides
    /// both buttons in that case.
    /// </summary>
    MechUpgrades mechUpgrades;

    public void InitData(int FromMechId)
    {
        gameObject.SetActive(true);
        mechUpgrades = DataManager.MechUpgrades.GetObject(FromMechId);

        FromMechData = DataManager.Mechs.GetObject(FromMechId);

        MechUpgrades tempmu = mechUpgrades;
        int id = FromMechId;
        // The first pass looks up FromMechId itself and each hit moves id to ToId. For a chain
        // A→B→C the lookups are A (id becomes B), B (id becomes C), then C (null), so FullMechData
        // is C. With no step the loop never runs and FullMechData equals FromMechData.
        while (tempmu != null)
        {
            tempmu = DataManager.MechUpgrades.GetObject(id);
            if (tempmu != null)
                id = tempmu.ToId;
        }
        FullMechData = DataManager.Mechs.GetObject(id);

        if (mechUpgrades != null)
        {
            ToMechData = DataManager.Mechs.GetObject(mechUpgrades.ToId);
        }
        else
        {
            ToMechData = null;
        }

        RefreshButton();

        RefreshParameter();
    }

    private void RefreshParameter()
    {
        m_OverallText.text = FromMechData.DisplayOverall.ToString();
        F_OverallText.text = FullMechData.DisplayOverall.ToString();
        // Removes the icons from the previous call, since each call instantiates fresh head
        // prefabs.
        from.transform.DestroyAllChild();
        m_one.transform.DestroyAllChild();
        if (FromMechData.HeadPrefab != null)
        {
            Transform trans = (UnityEngine.Object.Instantiate(FromMechData.HeadPrefab) as GameObject).transform;
            from.AttachChild(trans, true);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.GetComponent<UI2DSprite>().depth = 4;

            // The level label is only written when the current tier has a head prefab.
            m_fromText.text = Util.GetLevel(FromMechData.Id).ToString();
        }
        if (FullMechData.HeadPrefab != null)
        {
            Transform trans = (UnityEngine.Object.Instantiate(FullMechData.HeadPrefab) as GameObject).transform;
            m_one.AttachChild(trans, true);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.GetComponent<UI2DSprite>().depth = 4;
        }
        
        // At the final tier the price, fragment and tip labels keep whatever they last showed. The
        // buttons are already hidden.
        if (mechUpgrades != null)
        {
            m_Price.UpdatePrice(new PriceItem(mechUpgrades.Gold, mechUpgrades.Gems, 0f));

            // Fragments held for FromId against those the step needs, for example "3/10".
            m_DNA.text = FragmentUtils.GetMechFragment(mechUpgrades.FromId) + "/" + mechUpgrades.Fragment;

            UILabel tipsText = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel priceText = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
            tipsText.color = GlobalText.UpgradeColor;
            if (Util.CanBuy(mechUpgrades.Gold, mechUpgrades.Gems))
            {
                tipsText.text = string.Empty;
                priceText.text = GlobalText.ShengJi;
            }
            else
            {
                BuyData buyData = Util.GetBuyDataByGoldOrGem(mechUpgrades.Gold, mechUpgrades.Gems, false);
                if (buyData.Gold > 0)
                {
                    tipsText.text = string.Format(GlobalText.Not_Enough_Golds, buyData.Price, buyData.Gold);
                }
                else
                {
                    tipsText.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }

                priceText.text = GlobalText.GouMaiShengji;
            }

            // Buy data 10 is the same id that OnOneKeyFullClick passes to the purchase manager, so
            // the shown price and bundled gold match the purchase.
            BuyData buyOneData = DataManager.GetBuyDataByID(10);
            m_OneKeyText.color = GlobalText.UpgradeColor;
            m_OneKeyText.text =
                string.Format(GlobalText.OneKeyText, buyOneData.Price.ToString(), buyOneData.Gold.ToString());

            f_Button_Upgrade.GetComponent<IOSBuyButton>().Show(
                String.Format(GlobalText.BuyPrice, buyOneData.Price.ToString()), GlobalText.OneKey);
        }
    }
    private void RefreshButton()
    {
        if (mechUpgrades == null)
        {
            m_OneKeyText.text = string.Empty;
            m_Button_Upgrade.SetActive(false);
            f_Button_Upgrade.SetActive(false);
        }
        else
        {
            m_Button_Upgrade.SetActive(true);
            f_Button_Upgrade.SetActive(true);
        }
    }

    /// <summary>
    /// Checks currency first, then fragments; either failure opens a dialog and returns. On success
    /// it removes fragments by a negative count and deducts currency. It then records the new tier
    /// under the original id and counts one upgrade.
    /// </summary>
    public void OnUpgradeClick()
    {
		if (!Util.CanBuy(mechUpgrades.Gold, mechUpgrades.Gems))
		{
		    DialogUIControl.Instance.ShowBuyGemsDialog(false, mechUpgrades.Gold, mechUpgrades.Gems, new System.Action(()=>
			{
				RefreshParameter();
			}));
			return;
		}
        int frag = FragmentUtils.GetMechFragment(mechUpgrades.FromId);
        if (frag < mechUpgrades.Fragment)
        {
            DialogUIControl.Instance.ShowGetFragment();
            return;
        }
        Util.GetItem(Item_Type.MechFragment, FragmentUtils.GetFragmentIDByHeroMechID(mechUpgrades.FromId), -mechUpgrades.Fragment, false);
        GameRunningData.Instance.GemSize -= mechUpgrades.Gems;
        GameRunningData.Instance.GoldSize -= mechUpgrades.Gold;
        //统计
        CollectInfoManager.MechUpgradeSuccess(new string[] { DataManager.Mechs.GetObject(mechUpgrades.ToId).Name, mechUpgrades.ToId.ToString() });
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        AudioManager.PlaySound(AudioManager.GongXiFilePath, 0.1f);
        GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(mechUpgrades.FromId)] = mechUpgrades.ToId;
        GameRunningData.Instance.AchievementHeroUpgrades += 1;
        TaskControler.TypeUpgrade((int)Task_Type.Upgrade, 1);
        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.GetAllFighting().ToString();
        FightingControler.ShowChangeDialog();
        // Updates the list entry first, then re-initialises this panel for the next step from the
        // new tier.
        PanelMechControler.m_pIns.MechUpgrade(mechUpgrades.ToId);
        InitData(mechUpgrades.ToId);
    }
    public void OnOneKeyFullClick()
    {
        PGIAPManager.sharedInstance.BuyItemTrigger(10, new EventResultWithPayItem(CallbackBuyOneKeySuccess), new EventResultWithPayItem(CallbackBuyOneKeyFailed));
    }

    /// <summary>
    /// Runs on purchase success. It grants the bundled gold and records the final tier. It counts
    /// the tier levels skipped, e.g. level ids 2 to 5 count 3 upgrades. No fragments or gold and
    /// gems are deducted here.
    /// </summary>
    private void CallbackBuyOneKeySuccess(PayItem _item)
    {
        BuyData buyOneData = DataManager.GetBuyDataByID(10);
        Util.GetItem(Item_Type.Gold, 0, buyOneData.Gold, true);

        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);

        GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(mechUpgrades.FromId)] = FullMechData.Id;
        int subLevel = Util.GetWeaponHeroLevelID(FullMechData.Id) - Util.GetWeaponHeroLevelID(FromMechData.Id);
        GameRunningData.Instance.AchievementHeroUpgrades += subLevel;
        TaskControler.TypeUpgrade((int)Task_Type.Upgrade, subLevel);
        ShopUIControler.m_pIns.RefreshGoldAndGem();

        FightingControler.GetAllFighting().ToString();
        FightingControler.ShowChangeDialog();
        PanelMechControler.m_pIns.MechUpgrade(FullMechData.Id);
        InitData(FullMechData.Id);
    }

    private void CallbackBuyOneKeyFailed(PayItem _item)
    {
    }

    public void On_HeroUpgrade_Close()
    {
        // Only hides the panel. PanelMechControler was already updated when the upgrade happened.
        gameObject.SetActive(false);
    }
}
