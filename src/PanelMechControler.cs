/*
 * Drives the mech selection panel. On its first enable it builds two index-aligned pooled lists
 * from the mechs that should be displayed: small icons under ZhiwawaUIGrid and large scroll items
 * under CharactorUIGrid. It marks the saved equipped mech and scrolls to it. Centering a large
 * item selects that index and refreshes the stat labels, the talent labels and the buy, upgrade or
 * equip buttons for m_CharacterData[CurrItemID]. The buy, equip and upgrade handlers change gold,
 * gems and owned items and keep the state of both lists in step. The upgrade sub-panel reports
 * back through the static m_pIns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PanelMechControler : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake. PanelMechUpgradesControler calls MechUpgrade through it after an
    /// upgrade.
    /// </summary>
    public static PanelMechControler m_pIns;

    public UILabel m_attackText;
    public UILabel m_firerateText;
    public UILabel m_speedText;
    public UILabel m_timeText;
    public UILabel m_OverallText;
    public Transform m_UpgradeDNA;
    public UILabel m_Level;
    
    public GameObject m_Button_Buy;
    public GameObject m_Button_Upgrade;
    public GameObject m_Button_UpgradeMax;
    public GameObject m_Button_Equip;

    public Transform m_Talent;
    public PriceIcon m_Price;
    public Transform ZhiwawaUIGrid;
    public Transform CharactorUIGrid;

    public PanelMechUpgradesControler m_PanelMechUpgradesControler;

    /// <summary>
    /// m_CharacterData, MechItemList (one MechIconScript per small icon) and MechIconList (one
    /// MechItemScript per large scroll item) share one index space. Index i is the same mech in all
    /// three.
    /// </summary>
    List<MechData> m_CharacterData;
    List<MechIconScript> MechItemList;
    List<MechItemScript> MechIconList;
    /// <summary>
    /// Index into the three lists, not a mech Id. It starts at 0 until a centering callback selects
    /// something.
    /// </summary>
    int CurrItemID;
    public bool InitMechFlag = false;
    GameObject SelectCharacter;
    /// <summary>
    /// List index of the equipped mech. The mech Id itself is persisted under "MechId".
    /// </summary>
    int EquipID;

    GameObject temp;
    MechItemScript tempJiJiaItemScript;
    MechIconScript currScript;


    public void OnCenterCallback(GameObject centeredObject)
    {
    	// m_id is the list index passed to InitData, so centering a large item selects the
    	// matching entry in every list.
    	int itemid = centeredObject.GetComponent<MechItemScript>().m_id;
        ItemOnClick(itemid);
    }

    void Awake()
    {
        m_pIns = this;
        InitMechFlag = false;
    }
    IEnumerator SelectEquipMech(int whichID)
    {
        // Scrolls after a short delay instead of at once. Centering the item then fires
        // OnCenterCallback, which is what actually selects it.
        yield return new WaitForSeconds(0.1f);
        MechIconList[whichID].ScrollToThis();
    }
    /// <summary>
    /// 每个使用时更新状态方法，Init则创建
    /// </summary>
    public void OnEnable()
    {
        // The lists are built once per component. Later enables only recompute the prompt markers
        // and close the sub-panel.
        if (!InitMechFlag)
        {
            AddCharacterList();
            StartCoroutine(SelectEquipMech(EquipID));
            InitMechFlag = true;
        }
        // The returned count is ignored here. The call is made so that each icon's prompt marker
        // is updated.
        GetPromptCount();
        m_PanelMechUpgradesControler.gameObject.SetActive(false);
    }

    /// <summary>
    /// 创建角色列表
    /// </summary>
    void AddCharacterList()
    {
        m_CharacterData = new List<MechData>();
        MechIconList = new List<MechItemScript>();
        MechItemList = new List<MechIconScript>();

        // Replaces the empty list created just above. The other two lists stay empty until the
        // loop fills them.
        m_CharacterData = GetAllMechDataShouldShow();

        ZhiwawaUIGrid.DestroyAllChild();//销毁列表下子物体
        CharactorUIGrid.DestroyAllChild();
        UICenterOnChild componnet = CharactorUIGrid.GetComponent<UICenterOnChild>();
        // Centering a child of CharactorUIGrid routes to OnCenterCallback, which is the only path
        // that changes the selection.
        componnet.onCenter = new UICenterOnChild.OnCenterCallback(OnCenterCallback);
        //get Latest Equip Character
        int equipIDOrigin = GameRunningData.LoadData("MechId", 51);
        for (int i = 0; i < m_CharacterData.Count; i++)
        {
            MechData data = m_CharacterData[i];
            //icon create
            Transform icon = PoolManager.Instance.BorrowResource(PoolManager.MechIconScrollViewFilePath).transform;
            ZhiwawaUIGrid.AttachChild(icon, true);
            MechItemList.Add(icon.GetComponent<MechIconScript>());
            // UNLOCK is the default, meaning not owned. RefreshParameter shows the buy button for
            // it.
            MechIconScript.CHARACHER_TATE CurrentState = MechIconScript.CHARACHER_TATE.UNLOCK;
           
            // Matching on original ids lets a saved Id from an older tier still find the upgraded
            // entry now shown at this index.
            if (Util.GetOriginalID(equipIDOrigin) == Util.GetOriginalID(data.Id))
            {
                //防止兑入mech没有数据
                if (!Util.IsHaveHeroOrMech(data.Id))
                {
                    // Grants the base mech when the saved equipped mech is not owned, so an EQUIP
                    // entry is always one the player has.
                    Util.GetItem(Item_Type.Mech, Util.GetOriginalID(data.Id), 1, false);
                }
                EquipID = i;
                CurrentState = MechIconScript.CHARACHER_TATE.EQUIP;
            }
            else if (Util.IsHaveHeroOrMech(data.Id))
            {
                CurrentState = MechIconScript.CHARACHER_TATE.NO_EQUIP;
            }
            // Both entries get the same index and state, which keeps the two lists aligned for
            // every later lookup by CurrItemID or EquipID.
            MechItemList[i].InitData(i, data, CurrentState);

            Transform item = PoolManager.Instance.BorrowResource(PoolManager.MechItemScrollViewFilePath).transform;
            CharactorUIGrid.AttachChild(item, true);
            MechItemScript mis = item.GetComponent<MechItemScript>();
            MechIconList.Add(mis);
            mis.InitData(i, data, CurrentState);
        }
    }

    /// <summary>
    /// Keeps mechs whose DisplayIndex is nonzero and sorts them ascending (DisplayIndex 3, 1, 2
    /// gives 1, 2, 3). Each is then swapped for the record Util.GetCurrMaxID(false, Id) returns.
    /// The list AddCharacterList builds and the one GetPromptCount walks therefore come from the
    /// same code.
    /// </summary>
    public static List<MechData> GetAllMechDataShouldShow()
    {
        List<MechData> result = new List<MechData>();
        List<MechData> temp = new List<MechData>();
        foreach (MechData item in DataManager.Mechs.Objects)
        {
            if (item.DisplayIndex != 0)
            {
                temp.Add(item);
            }
        }
        // Sorts by subtracting the two DisplayIndex values; a negative result puts w1 first.
        temp.Sort(new Comparison<MechData>((MechData w1, MechData w2) => { return w1.DisplayIndex - w2.DisplayIndex; }));
        for (int i = 0; i < temp.Count; i++)
        {
            result.Add(DataManager.Mechs.GetObject(Util.GetCurrMaxID(false, temp[i].Id)));
        }
        return result;
    }

    /// <summary>
    /// Counts mechs needing attention: unowned ones that are free of Money and affordable in gold
    /// and gems, and owned ones whose next upgrade is affordable with enough fragments. When the
    /// lists exist it also sets each icon's marker by position, so the fresh list must match
    /// MechItemList in order and length.
    /// </summary>
    public int GetPromptCount()
    {
        int index = 0;
        List<MechData> list = GetAllMechDataShouldShow();
        for (int i = 0; i < list.Count; i++)
        {
            MechData item = list[i];
            bool promptFlag = false;

            if (!Util.IsHaveHeroOrMech(item.Id))
            {
                PriceItem prices = Util.GetMechPrice(item);
                // Any positive Money part of the price keeps the prompt off, even when the gold
                // and gem parts are affordable.
                if (prices.Money <= 0f && Util.CanBuy(prices.GoldSize, prices.GemSize))
                {
                    promptFlag = true;
                }
                else
                {
                    promptFlag = false;
                }
            }
            else
            {
                MechUpgrades upgradeData = DataManager.MechUpgrades.GetObject(item.Id);
                if (null != upgradeData)
                {
                    // The fragments held are looked up by FromId. The upgrade panel spends
                    // fragments from the same id.
                    int haveFrag = FragmentUtils.GetMechFragment(upgradeData.FromId);
                    if (Util.CanBuy(upgradeData.Gold, upgradeData.Gems) && haveFrag >= upgradeData.Fragment)
                    {
                        promptFlag = true;
                    }
                }
            }
            // MechItemList is null until AddCharacterList has run, so a call before the first
            // enable only counts.
            if (null != MechItemList)
            {
                MechItemList[i].SetPrompt(promptFlag);
            }
            if (promptFlag)
            {
                index++;
            }
        }
        return index;
    }
    /// <summary>
    /// 上アイテムスクロール
    /// </summary>
    /// <param name="id"></param>
    void ItemOnClick(int id)
    {
        // Shows the new selection before hiding the old one. Re-centering the same id skips the
        // hide and the sound but still refreshes.
        SetItemShow(id, true);
        if (CurrItemID != id)
        {
            SetItemShow(CurrItemID, false);
            AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
            CurrItemID = id;
        }
        RefreshParameter();
    }
    public void ScrollByID(int id)
    {
        MechIconList[id].ScrollToThis();
    }

    /// <summary>
    /// 设置选中状态，可能只变更了状态图，模型创建删除在RefreshParameter
    /// </summary>
    /// <param name="id"></param>
    /// <param name="isShow"></param>
    void SetItemShow(int id, bool isShow)
    {
        // MechItemList holds the small icon's selection frame and MechIconList the large item's
        // mech display. The two are toggled together.
        MechItemList[id].ShowSelect(isShow);
        MechIconList[id].SetMechShow(isShow);
    }

    /// <summary>
    /// 刷新点击状态下的各种数值
    /// </summary>
    void RefreshParameter()
    {
        // Refreshes the fighting value and its change dialog every time the selection changes.
        GameUIControler.m_pIns.RefreshFighting();
        FightingControler.ShowChangeDialog();
        MechData data = m_CharacterData[CurrItemID];
        m_attackText.text = data.DisplayAttack.ToString();
        m_firerateText.text = data.DisplayFireRate.ToString();
        m_speedText.text = data.DisplaySpeed.ToString();
        m_timeText.text = data.DisplayTime.ToString();
        m_OverallText.text = data.DisplayOverall.ToString();
        m_Level.text = Util.GetLevel(data.Id).ToString();
        
        // Fills talent labels by child name. Children with other names are left alone.
        for (int i = 0; i < m_Talent.childCount; i++)
        {
            Transform trans = m_Talent.GetChild(i);
            if (trans.name.Equals("TalentName"))
            {
                trans.GetComponent<UILabel>().text = data.TalentName;
            }
            else if (trans.name.Equals("TalentName2"))
            {
                trans.GetComponent<UILabel>().text = data.TalentName2;
            }
            else if (trans.name.Equals("TalentText"))
            {
                trans.GetComponent<UILabel>().text = data.TalentText;
            }
        }

        MechIconScript.CHARACHER_TATE currItemState = MechItemList[CurrItemID].m_characterflag;
        // Equip is offered only for a mech that is owned but not equipped.
        m_Button_Equip.SetActive(currItemState.Equals(MechIconScript.CHARACHER_TATE.NO_EQUIP));
        // EQUIP and NO_EQUIP both show the upgrade row. Only UNLOCK shows the buy row.
        if (currItemState.Equals(MechIconScript.CHARACHER_TATE.EQUIP))
        {
            ShowBuyButton(false);
            ShowUpgradeButton(true);
        }
        else if (currItemState.Equals(MechIconScript.CHARACHER_TATE.NO_EQUIP))
        {
            ShowBuyButton(false);
            ShowUpgradeButton(true);
        }
        else if (currItemState.Equals(MechIconScript.CHARACHER_TATE.UNLOCK))
        {
            ShowBuyButton(true);
            ShowUpgradeButton(false);
        }
    }

    /// <summary>
    /// With active true, the upgrade row depends on a MechUpgrades entry for the current Id. If
    /// there is one it shows the upgrade button, price and fragments. If there is none it shows the
    /// max button, since no further tier exists. With active false the whole row is hidden.
    /// </summary>
    void ShowUpgradeButton(bool active)
    {
        if (active)
        {
            MechUpgrades mu = DataManager.MechUpgrades.GetObject(m_CharacterData[CurrItemID].Id);
            if (null != mu)
            {
                int currfrag = FragmentUtils.GetMechFragment(mu.FromId);
                m_Button_Upgrade.SetActive(true);
                m_Button_UpgradeMax.SetActive(false);

                Transform prompt = m_Button_Upgrade.transform.FindChild("Prompt");
                if (prompt != null)
                {
                    // Uses the same test as GetPromptCount: enough gold or gems and at least the
                    // required fragments.
                    prompt.gameObject.SetActive(Util.CanBuy(mu.Gold, mu.Gems) && currfrag >= mu.Fragment);
                }


                m_UpgradeDNA.gameObject.SetActive(true);
                for (int i = 0; i < m_UpgradeDNA.childCount; i++)
                {
                    Transform trans = m_UpgradeDNA.GetChild(i);
                    if (trans.name.Equals("Price"))
                    {
                        // A gem price takes precedence over gold. If both are zero the price label
                        // is not written.
                        if (mu.Gems > 0)
                        {
                            Transform tempTrans = trans.SetChildActive("Gem");
                            tempTrans.GetComponent<UILabel>().text = mu.Gems.ToString();
                        }
                        else if (mu.Gold > 0)
                        {
                            Transform tempTrans = trans.SetChildActive("Gold");
                            tempTrans.GetComponent<UILabel>().text = mu.Gold.ToString();
                        }
                    }
                    else if (trans.name.Equals("DNACount"))
                    {
                        // Shows held and needed fragments, e.g. 7 held of 10 needed gives "7/10".
                        trans.GetComponent<UILabel>().text = currfrag + "/" + mu.Fragment;
                    }
                }
            }
            else
            {
                m_Button_Upgrade.SetActive(false);
                m_Button_UpgradeMax.SetActive(true);
                m_UpgradeDNA.gameObject.SetActive(false);
            }
        }
        else
        {
            m_Button_Upgrade.SetActive(false);
            m_Button_UpgradeMax.SetActive(false);
            m_UpgradeDNA.gameObject.SetActive(false);
        }
    }

    void ShowBuyButton(bool active)
    {
        m_Button_Buy.SetActive(active);

        if (active)
        {
            MechData data = m_CharacterData[CurrItemID];
            PriceItem prices = Util.GetMechPrice(data);
            m_Price.UpdatePrice(prices);
            
            Transform prompt = m_Button_Buy.transform.FindChild("Prompt");
            UILabel tipsText = m_Button_Buy.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel priceText = m_Button_Buy.transform.FindChild("Sprite").GetComponent<UILabel>();

            tipsText.color = GlobalText.UpgradeColor;

            // When affordable, the tip is cleared, the prompt is shown and the label reads
            // LijiHuode. Otherwise the shortfall from GetBuyDataByGoldOrGem fills the gold or gem
            // tip text.
            if (Util.CanBuy(prices.GoldSize, prices.GemSize))
            {
                tipsText.text = string.Empty;
                prompt.gameObject.SetActive(true);
                priceText.text = GlobalText.LijiHuode;
            }
            else
            {
                prompt.gameObject.SetActive(false);
                BuyData buyData = Util.GetBuyDataByGoldOrGem(prices.GoldSize, prices.GemSize, false);

                if (buyData.Gold > 0)
                {
                    tipsText.text = string.Format(GlobalText.Not_Enough_Golds, buyData.Price, buyData.Gold);
                }
                else
                {
                    tipsText.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }
                priceText.text = GlobalText.Liji + GlobalText.GouMai;
            }
        }
    }
    /// <summary>
    /// If the mech is not affordable, opens the buy-gems dialog and refreshes when it calls back.
    /// Otherwise it deducts both currencies, grants the mech, marks it NO_EQUIP in both lists and
    /// equips it at once.
    /// </summary>
    public void OnBuyClick()
    {
        MechData data = m_CharacterData[CurrItemID];

        PriceItem prices = Util.GetMechPrice(data);
        if (!Util.CanBuy(prices.GoldSize, prices.GemSize))
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, prices.GoldSize, prices.GemSize, new System.Action(() =>
            {
                RefreshParameter();
            }));
            return;
        }

        //统计
        CollectInfoManager.BuyMechSuccess(new string[] { data.Name });
        GameRunningData.Instance.GemSize -= prices.GemSize;
        GameRunningData.Instance.GoldSize -= prices.GoldSize;
        Util.GetItem(Item_Type.Mech, data.Id, 1, false);
        MechItemList[CurrItemID].SetCharacterState(MechIconScript.CHARACHER_TATE.NO_EQUIP);
        MechIconList[CurrItemID].SetCharacterState(MechIconScript.CHARACHER_TATE.NO_EQUIP);
        // Buying equips right away. OnEquipClick demotes the previous EquipID and refreshes the
        // panel.
        OnEquipClick();
        ShopUIControler.m_pIns.RefreshGoldAndGem();
        RefreshParameter();
        AudioManager.PlaySound(AudioManager.EquipRoleFilePath, 0.1f);
    }

    /// <summary>
    /// Demotes the old equipped index before promoting CurrItemID. If the two are equal the entry
    /// still ends as EQUIP. The stored Id is matched by original id on the next build.
    /// </summary>
    public void OnEquipClick()
    {
        MechItemList[EquipID].SetCharacterState(MechIconScript.CHARACHER_TATE.NO_EQUIP);
        MechIconList[EquipID].SetCharacterState(MechIconScript.CHARACHER_TATE.NO_EQUIP);
        EquipID = CurrItemID;
        GameRunningData.SaveData("MechId", m_CharacterData[EquipID].Id);
        MechItemList[EquipID].SetCharacterState(MechIconScript.CHARACHER_TATE.EQUIP);
        MechIconList[EquipID].SetCharacterState(MechIconScript.CHARACHER_TATE.EQUIP);
        FightingControler.GetAllFighting().ToString();
        RefreshParameter();
    }

    public void OnUpgradeClick()
    {
        // InitData also activates the sub-panel.
        m_PanelMechUpgradesControler.InitData(m_CharacterData[CurrItemID].Id);
    }
    public void OnNextClick()
    {
        // Only scrolls. The selection changes when centering fires OnCenterCallback.
        if (CurrItemID + 1 < m_CharacterData.Count)
        {
            MechIconList[CurrItemID + 1].ScrollToThis();
        }
    }
    public void OnPreClick()
    {
        if (CurrItemID - 1 >= 0)
        {
            MechIconList[CurrItemID - 1].ScrollToThis();
        }
    }

    /// <summary>
    /// Called by the upgrade panel. It replaces the data at the current index with the new tier and
    /// reinitialises both entries with their existing state. It then scrolls to the item, which
    /// re-centers and refreshes the stats through OnCenterCallback.
    /// </summary>
    public void MechUpgrade(int ToMechId)
    {
        m_CharacterData[CurrItemID] = DataManager.Mechs.GetObject(ToMechId);
        MechIconScript.CHARACHER_TATE currentState = MechItemList[CurrItemID].m_characterflag;
        MechItemList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], currentState);
        MechIconList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], currentState);
        StartCoroutine(SelectEquipMech(CurrItemID));
    }

    public void DNABuild()
    {

    }
    public void DNABuildSuccess()
    {
        // Sets the current entry to NO_EQUIP in both lists, then refreshes the fighting value, the
        // panel and the currency display.
        MechItemList[CurrItemID].SetCharacterState(MechIconScript.CHARACHER_TATE.NO_EQUIP);
        MechIconList[CurrItemID].SetCharacterState(MechIconScript.CHARACHER_TATE.NO_EQUIP);
        FightingControler.GetAllFighting().ToString();
        RefreshParameter();
        ShopUIControler.m_pIns.RefreshGoldAndGem();
    }
}
