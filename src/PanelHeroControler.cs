/*
 * Drives the hero selection screen. It builds two rows from the displayable hero list: small icons
 * in ZhiwawaUIGrid and large items in CharactorUIGrid. m_CharacterData, characterList and
 * jueseList stay aligned by index. The grid's onCenter callback feeds ItemOnClick, which records
 * the selection and calls RefreshParameter to show stats, favourite weapon, prices and buttons.
 * Buying, equipping, fragment exchange and upgrades change game data, set the slot state on both
 * rows, then refresh the panel, and PanelHeroUpgradesControler calls back through the static
 * m_pIns after an upgrade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PanelHeroControler : MonoBehaviour {


    /// <summary>
    /// Set in Awake; PanelHeroUpgradesControler reaches this panel through it to report upgrades.
    /// </summary>
    public static PanelHeroControler m_pIns;

    public UILabel m_healthText;
    public UILabel m_speedText;
    public UILabel m_armorText;
    public UILabel m_OverallText;

    public UILabel m_DNACount;
    public UILabel m_DNAButton;

    public UILabel m_Level;

    public GameObject m_Button_Buy;
    public GameObject m_Button_Upgrade;
    public GameObject m_Button_UpgradeMax;
    public GameObject m_Button_Equip;
    public UILabel m_TalentName;
    public UILabel m_TalentText;
    public UILabel m_FavoriteWeaponText;

    public UILabel lockTip;

    public Transform m_FavoriteWeapon;

    public PriceIcon m_Price;

    public Transform ZhiwawaUIGrid;
    public Transform CharactorUIGrid;

    public PanelHeroUpgradesControler m_PanelHeroUpgradesControler;

    public DNADialog _dnaDialog;


    /// <summary>
    /// m_CharacterData, characterList and jueseList are parallel lists: index i in each refers to
    /// the same hero, in the order returned by GetAllHeroDataShouldShow.
    /// </summary>
    private List<HeroData> m_CharacterData;
    private List<HeroIconScript> characterList;
    private List<HeroItemScript> jueseList;

    /// <summary>
    /// Index of the selected hero in the parallel lists; it starts at 0 and only ItemOnClick
    /// changes it.
    /// </summary>
    private int CurrItemID;

    /// <summary>
    /// False until AddCharacterList has filled the lists; before that, ItemOnClick and ScrollByID
    /// return early and GetPromptCount skips setting icon prompts.
    /// </summary>
    public bool InitCharacterFlag;
    private GameObject SelectCharacter;

    /// <summary>
    /// Index of the equipped hero, found while building the lists and moved by OnEquipClick.
    /// </summary>
    private int EquipID;

    private GameObject temp;
    private HeroItemScript tempJueseItemScript;
    private HeroIconScript currScript;

    /// <summary>
    /// One-shot slot index that InitOver scrolls to instead of the equipped hero; it is reset to -1
    /// once used.
    /// </summary>
    public static int selCharacterId = -1;
    /// <summary>
    /// Receives the centered object from the grid's UICenterOnChild and selects the hero by the
    /// index its HeroItemScript was initialised with.
    /// </summary>
    public void OnCenterCallback(GameObject centeredObject) {
        ItemOnClick(centeredObject.GetComponent<HeroItemScript>().m_id);
    }

    private void Awake() {
        m_pIns = this;
        InitCharacterFlag = false;
    }

    /// <summary>
    /// The lists are built only once; later activations just run InitOver again after 0.1 s. Both
    /// sub-dialogs are hidden every time the panel is enabled.
    /// </summary>
    public void OnEnable() {
        if (!InitCharacterFlag) {
            // The gift offer is skipped only while guide zone 3 has an active guide.
            if (GuideUIControler.m_pIns.ZoneID != 3 || GuideUIControler.m_pIns.currGuide == null) {
                GiftUIControl.Instance.ShowHUANGJIN(null);
            }
            StartCoroutine(AddCharacterList(delegate() { InitOver(); }));
        } else {
            Invoke("InitOver",0.1f);
        }
        m_PanelHeroUpgradesControler.gameObject.SetActive(false);
        _dnaDialog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scrolls to the requested hero or else the equipped one, then refreshes the icon prompts; the
    /// count GetPromptCount returns is not used here.
    /// </summary>
    private void InitOver() {
        if (selCharacterId >= 0) {
            jueseList[selCharacterId].ScrollToThis();
            selCharacterId = -1;
        } else {
            jueseList[EquipID].ScrollToThis();
        }
        GetPromptCount();
    }

    /// <summary>
    /// Coroutine that rebuilds both rows from scratch and waits 0.1 s after each hero, so eight
    /// heroes take about 0.8 s before InitCharacterFlag is set and the callback runs.
    /// </summary>
    private IEnumerator AddCharacterList(Action callback)
    {
        m_CharacterData = new List<HeroData>();
        jueseList = new List<HeroItemScript>();
        characterList = new List<HeroIconScript>();

        m_CharacterData = GetAllHeroDataShouldShow();

        // Old children are destroyed first, so the new grid children line up with the freshly
        // created lists starting at index 0.
        TransformExtension.DestroyAllChild(ZhiwawaUIGrid);
        TransformExtension.DestroyAllChild(CharactorUIGrid);

        UICenterOnChild centerChild = CharactorUIGrid.GetComponent<UICenterOnChild>();
        centerChild.onCenter = OnCenterCallback;

        for (int i = 0; i < m_CharacterData.Count; i++)
        {
            HeroData data = m_CharacterData[i];
            data.FavoriteWeaponID = Util.GetCurrMaxID(true, data.FavoriteWeaponID);

            Transform HeroIconScrollView = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
            ZhiwawaUIGrid.AttachChild(HeroIconScrollView, true);

            characterList.Add(HeroIconScrollView.GetComponent<HeroIconScript>());

            // The state is chosen in priority order: EQUIP if the hero shares its original ID with
            // the current hero, else NO_EQUIP if owned, else UNLOCK if the current level has
            // reached UnlockLevel, else LOCK. For example, an unowned hero with UnlockLevel 5 at
            // level 7 gets UNLOCK.
            HeroIconScript.CHARACHER_TATE characterflag = HeroIconScript.CHARACHER_TATE.LOCK;
            if (Util.GetOriginalID(GameRunningData.Instance.HeroId) == Util.GetOriginalID(data.Id)) {
                // If no hero matches, EquipID keeps its earlier value (0 on the first build).
                EquipID = i;
                characterflag = HeroIconScript.CHARACHER_TATE.EQUIP;
            } else if (Util.IsHaveHeroOrMech(data.Id)) {
                characterflag = HeroIconScript.CHARACHER_TATE.NO_EQUIP;
            } else if (data.UnlockLevel <= GameRunningData.Instance.CurrLevel) {
                characterflag = HeroIconScript.CHARACHER_TATE.UNLOCK;
            }
            characterList[i].InitData(i, data, characterflag);

            Transform HeroItemScrollView = PoolManager.Instance.BorrowResource(PoolManager.HeroItemScrollViewFilePath).transform;
            CharactorUIGrid.AttachChild(HeroItemScrollView, true);
            jueseList.Add(HeroItemScrollView.GetComponent<HeroItemScript>());
            jueseList[i].InitData(i, data, characterflag);
            
            yield return new  UnityEngine.WaitForSeconds(0.1f);
        }

        InitCharacterFlag = true;

        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Keeps heroes whose DisplayIndex is non-zero and sorts them ascending by it, so indexes 3, 1,
    /// 2 become 1, 2, 3. Each entry is then replaced by the record for Util.GetCurrMaxID(false,
    /// id). This order defines every slot index on the panel.
    /// </summary>
    public static List<HeroData> GetAllHeroDataShouldShow() {
        List<HeroData> lst = new List<HeroData>();
        List<HeroData> heroList = new List<HeroData>();
        foreach (HeroData _heroData in DataManager.Heroes.Objects) {
            if (_heroData.DisplayIndex != 0) {
                heroList.Add(_heroData);
            }
        }

        heroList.Sort(delegate(HeroData w1, HeroData w2) {
            return w1.DisplayIndex - w2.DisplayIndex;
        });

        for (int i = 0; i < heroList.Count; i++) {
            lst.Add(DataManager.Heroes.GetObject(Util.GetCurrMaxID(false, heroList[i].Id)));
        }
        return lst;
    }

    /// <summary>
    /// Counts heroes that can be bought or upgraded with current funds. An unowned hero counts when
    /// its price has no Money part and CanBuy passes; an owned hero counts when it has an
    /// affordable HeroUpgrades record. Once the rows exist it also sets each icon's prompt, relying
    /// on this list having the same order as characterList.
    /// </summary>
    public int GetPromptCount() {
        int count = 0;
        List<HeroData> data = GetAllHeroDataShouldShow();
        for (int i = 0; i < data.Count; i++) {
            HeroData _heroData = data[i];
            bool flag = false;
            if (!Util.IsHaveHeroOrMech(_heroData.Id)) {
                PriceItem item = Util.GetHeroPrice(_heroData);
                if (item.Money <= 0 && Util.CanBuy(item.GoldSize, item.GemSize)) {
                    flag = true;
                } else {
                    flag = false;
                }
            } else {
                HeroUpgrades heroUpgrade = DataManager.HeroUpgrades.GetObject(_heroData.Id);
                if (heroUpgrade != null && Util.CanBuy(heroUpgrade.Gold, heroUpgrade.Gems)) {
                    flag = true;
                }
            }
            if (characterList != null && InitCharacterFlag) {
                characterList[i].SetPrompt(flag);
            }
            if (flag) {
                count++;
            }
        }
        return count;
    }


    /// <summary>
    /// The new selection is shown before the old one is hidden. Re-selecting the same index only
    /// refreshes the panel, with no sound.
    /// </summary>
    void ItemOnClick(int id) {
        if (!InitCharacterFlag) {
            return;
        }
        SetItemShow(id, true);
        if (CurrItemID != id) {
            SetItemShow(CurrItemID, false);
            AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
            CurrItemID = id;
        }
        RefreshParameter();

    }

    /// <summary>
    /// Ignored before the lists are built; id must be a valid slot index.
    /// </summary>
    public void ScrollByID(int id) {
        if (InitCharacterFlag == true) {
            jueseList[id].ScrollToThis();
        }
    }

    /// <summary>
    /// Keeps the icon row and the large item row in step for one slot.
    /// </summary>
    void SetItemShow(int id,bool isShow) {
        characterList[id].ShowSelect(isShow);
        jueseList[id].SetHeroShow(isShow);
    }

	/// <summary>
	/// Redraws the detail panel for CurrItemID: stats, level, talent, favourite weapon icon, and a
	/// button layout chosen by the slot's state.
	/// </summary>
	void RefreshParameter()
    {
        GameUIControler.m_pIns.RefreshFighting();

        FightingControler.ShowChangeDialog();

        HeroData _heroData = m_CharacterData[CurrItemID];

        m_healthText.text = _heroData.DisplayHealth.ToString();
        m_speedText.text = _heroData.DisplaySpeed.ToString();
        m_armorText.text = _heroData.DisplayArmor.ToString();
        m_OverallText.text = _heroData.DisplayOverall.ToString();

        m_Level.text = Util.GetLevel(_heroData.Id).ToString();

        m_TalentText.text = _heroData.TalentText;
        if (m_TalentName != null) {
            m_TalentName.text = _heroData.TalentName;
        }

        // When a newer favourite weapon ID is current, the shown item's weapon and the cached
        // HeroData are updated, so later refreshes skip this step.
        int currWeaponID = Util.GetCurrMaxID(true, _heroData.FavoriteWeaponID);
        if (_heroData.FavoriteWeaponID != currWeaponID) {
            jueseList[CurrItemID].ChangeWeapon(currWeaponID);
            _heroData.FavoriteWeaponID = currWeaponID;
        }

        WeaponData weaponData = DataManager.Weapons.GetObject(_heroData.FavoriteWeaponID);

        // The previous weapon icon is always removed; when the weapon record or its icon prefab is
        // missing, nothing replaces it.
        m_FavoriteWeapon.DestroyAllChild();

        if (weaponData != null && weaponData.IconPrefab != null) {
            m_FavoriteWeaponText.text = string.Format(GlobalText.FavoriteWeaponText, Util.ToPercentage(_heroData.WeaponBuff), weaponData.Name);
            
            GameObject weapon = Instantiate(weaponData.IconPrefab) as GameObject;
            Transform tweapon = weapon.transform;
            m_FavoriteWeapon.AttachChild(tweapon, true);
            tweapon.localPosition = Vector3.zero;
            tweapon.localRotation = Quaternion.identity;
            tweapon.localScale = Vector3.one;

            weapon.SetActive(true);
        }

        int fragment = FragmentUtils.GetHeroFragment(_heroData.Id);

        // Each state branch returns, so exactly one layout applies. EQUIP and NO_EQUIP show the
        // upgrade button, and show the fragment panel only when fragments exist. LOCK and UNLOCK
        // show the buy button and fragment progress, for example 3 of 10 as "3/10".
        HeroIconScript.CHARACHER_TATE characterflag = characterList[CurrItemID].m_characterflag;
        // The unlock tip is visible only for LOCK, and the equip button only for NO_EQUIP.
        lockTip.gameObject.SetActive(characterflag.Equals(HeroIconScript.CHARACHER_TATE.LOCK));
        m_Button_Equip.SetActive( characterflag.Equals(HeroIconScript.CHARACHER_TATE.NO_EQUIP));
        if (characterflag.Equals(HeroIconScript.CHARACHER_TATE.EQUIP)) {
            ShowBuyButton(false);
            ShowUpgradeButton(true);
            if (fragment > 0) {
                m_DNACount.transform.parent.gameObject.SetActive(true);
                m_DNACount.text = fragment.ToString();
                m_DNAButton.text = GlobalText.DuiHuan;
            } else {
                m_DNACount.transform.parent.gameObject.SetActive(false);
            }
            return;
        } 
        if (characterflag.Equals(HeroIconScript.CHARACHER_TATE.NO_EQUIP)) {
            ShowBuyButton(false);
            ShowUpgradeButton(true);
            if (fragment > 0) {
                m_DNACount.transform.parent.gameObject.SetActive(true);
                m_DNACount.text = fragment.ToString();
                m_DNAButton.text = GlobalText.DuiHuan;
            } else {
                m_DNACount.transform.parent.gameObject.SetActive(false);
            }
           
            return;
        } 
        if (characterflag.Equals(HeroIconScript.CHARACHER_TATE.LOCK)) {
            ShowBuyButton(true);
            ShowUpgradeButton(false);
            m_DNACount.transform.parent.gameObject.SetActive(true);;
            m_DNACount.text = fragment+"/"+_heroData.FragmentTotal;
           
           
            string tip = string.Empty;
            // The tip prefers the gem price; gold is used only when UnlockGems is 0. With neither
            // price, the tip is left empty and an error is logged.
            LevelData _levelData = DataManager.Levels.GetObject(_heroData.UnlockLevel);
            if (_heroData.UnlockGems > 0) {
                tip = string.Format(GlobalText.UnlockHeroTip, _levelData.ZoneId, _levelData.StreetName, _heroData.UnlockGems, GlobalText.GemString);
            } else if (_heroData.UnlockGold > 0) {
                tip = string.Format(GlobalText.UnlockHeroTip, _levelData.ZoneId, _levelData.StreetName, _heroData.UnlockGold, GlobalText.GoldString);
            } else {
                Debug.LogError(_heroData.Name+ "Lock Price is null");
            }
            lockTip.text = tip;
            m_DNAButton.text = GlobalText.Huode;
            return;
        } 
        if(characterflag.Equals(HeroIconScript.CHARACHER_TATE.UNLOCK)){
            ShowBuyButton(true);
            ShowUpgradeButton(false);
            m_DNACount.transform.parent.gameObject.SetActive(true); ;
            m_DNACount.text = fragment+"/"+_heroData.FragmentTotal;
            m_DNAButton.text = GlobalText.Huode;
            return;
        }
	}

    /// <summary>
    /// When active, a HeroUpgrades record means another tier exists, so the upgrade button is
    /// shown, with its prompt when affordable. Without a record the max-level button is shown
    /// instead. When inactive, both are hidden.
    /// </summary>
    private void ShowUpgradeButton(bool active) {
        if (active) {
            HeroUpgrades heroupgrade = DataManager.HeroUpgrades.GetObject(m_CharacterData[CurrItemID].Id);
            if (heroupgrade != null) {
                m_Button_Upgrade.SetActive(true);
                m_Button_UpgradeMax.SetActive(false);
                Transform promptTF = m_Button_Upgrade.transform.FindChild("Prompt");
                if (promptTF != null) {
                    promptTF.gameObject.SetActive(Util.CanBuy(heroupgrade.Gold, heroupgrade.Gems));
                }
            } else {
                m_Button_Upgrade.SetActive(false);
                m_Button_UpgradeMax.SetActive(true);
            }
        } else {
            m_Button_Upgrade.SetActive(false);
            m_Button_UpgradeMax.SetActive(false);
        }
    }

    /// <summary>
    /// When the price is affordable, the tip is empty and the prompt shows. Otherwise the tip names
    /// the shortfall: the gold message is used when the BuyData from Util.GetBuyDataByGoldOrGem has
    /// gold, and the gem message otherwise.
    /// </summary>
    private void ShowBuyButton(bool active) {
        m_Button_Buy.SetActive(active);
        if (active) {
            HeroData _heroData = m_CharacterData[CurrItemID];
            PriceItem item = Util.GetHeroPrice(_heroData);

            m_Price.UpdatePrice(item);
            Transform promptTF = m_Button_Buy.transform.FindChild("Prompt");

            UILabel BuyTips = m_Button_Buy.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel SpriteLabel = m_Button_Buy.transform.FindChild("Sprite").GetComponent<UILabel>();
            BuyTips.color = GlobalText.UpgradeColor;
            if (Util.CanBuy(item.GoldSize, item.GemSize)) {
                BuyTips.text = string.Empty;
                promptTF.gameObject.SetActive(true);
                SpriteLabel.text = GlobalText.LijiHuode;
            } else {
                promptTF.gameObject.SetActive(false);
                BuyData buyData = Util.GetBuyDataByGoldOrGem(item.GoldSize, item.GemSize, false);
                if (buyData.Gold > 0) {
                    BuyTips.text = string.Format(GlobalText.Not_Enough_Golds, buyData.Price, buyData.Gold);
                } else {
                    BuyTips.text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                }
                SpriteLabel.text = GlobalText.Liji + GlobalText.GouMai;                
            }
        }
    }

    /// <summary>
    /// An unaffordable purchase opens the buy-gems dialog, whose callback refreshes the panel.
    /// Otherwise both currencies are deducted, the hero is granted and marked owned, and it is then
    /// equipped at once.
    /// </summary>
    public void OnBuyClick() {
        HeroData _heroData = m_CharacterData[CurrItemID];
        PriceItem item = Util.GetHeroPrice(_heroData);

        if (!Util.CanBuy(item.GoldSize, item.GemSize)) {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, item.GoldSize, item.GemSize, delegate() { RefreshParameter(); });
            return;
        }

        // Heroes above the current level are reported as unlocked, the rest as bought.
        if (_heroData.UnlockLevel > GameRunningData.Instance.CurrLevel) {
            CollectInfoManager.UnlockRoleSuccess(new string[] { _heroData.Name });
        } else {
            CollectInfoManager.BuyRoleSuccess(new string[] { _heroData.Name });
        }

        GameRunningData.Instance.GemSize -= item.GemSize;
        GameRunningData.Instance.GoldSize -= item.GoldSize;
        Util.GetItem(Item_Type.Character, _heroData.Id, 1, false);
        characterList[CurrItemID].SetCharacterState(HeroIconScript.CHARACHER_TATE.NO_EQUIP);
        jueseList[CurrItemID].SetCharacterState(HeroIconScript.CHARACHER_TATE.NO_EQUIP);
        // OnEquipClick reads CurrItemID, so the bought hero becomes the equipped one and the
        // previous one drops to NO_EQUIP.
        OnEquipClick();

        ShopUIControler.m_pIns.RefreshGoldAndGem();
        RefreshParameter();
        AudioManager.PlaySound(AudioManager.EquipRoleFilePath, 0.1f);
    }

    /// <summary>
    /// The old slot is demoted before EquipID moves; reversing the order would demote the newly
    /// equipped hero. Equipping the slot that is already equipped leaves it EQUIP.
    /// </summary>
    public void OnEquipClick() {
        characterList[EquipID].SetCharacterState(HeroIconScript.CHARACHER_TATE.NO_EQUIP);
        jueseList[EquipID].SetCharacterState(HeroIconScript.CHARACHER_TATE.NO_EQUIP);
        EquipID = CurrItemID;
        GameRunningData.Instance.HeroId = m_CharacterData[EquipID].Id;
        characterList[EquipID].SetCharacterState(HeroIconScript.CHARACHER_TATE.EQUIP);
        jueseList[EquipID].SetCharacterState(HeroIconScript.CHARACHER_TATE.EQUIP);
        FightingControler.GetAllFighting().ToString();
        RefreshParameter();
    }

    public void OnUpgradeClick() {
        m_PanelHeroUpgradesControler.InitData(m_CharacterData[CurrItemID].Id);
    }

    /// <summary>
    /// Does nothing at the last slot. The selection is not changed here; it changes through
    /// OnCenterCallback.
    /// </summary>
    public void OnNextClick() {
        if (CurrItemID + 1 < m_CharacterData.Count)
        {
            jueseList[CurrItemID + 1].ScrollToThis();
        }
    }

    public void OnPreClick() {
        if (CurrItemID - 1 >= 0) {
            jueseList[CurrItemID - 1].ScrollToThis();
        }
    }

    /// <summary>
    /// Called by PanelHeroUpgradesControler after an upgrade. It swaps the upgraded record into the
    /// current slot, rebuilds both views with the same state and scrolls back to that slot.
    /// </summary>
    public void HeroUpgrade(int ToHeroId) {
        m_CharacterData[CurrItemID] = DataManager.Heroes.GetObject(ToHeroId);
        HeroIconScript.CHARACHER_TATE characterflag = characterList[CurrItemID].m_characterflag;
        characterList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], characterflag);
        jueseList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], characterflag);
        jueseList[CurrItemID].ScrollToThis();
    }

    public void OnClickFavoriteWeapon() {
        ShopUIControler.m_pIns.InvokeOpenShopToWeapon(m_CharacterData[CurrItemID].FavoriteWeaponID);
    }

    /// <summary>
    /// For an owned hero, all of its fragments can be exchanged for gold at fragment count times
    /// the original hero's FragmentExchangePrice; for example, 5 fragments at 20 give 100. With no
    /// fragments nothing happens. For a hero not owned, the DNA dialog builds it instead.
    /// </summary>
    public void  DNABuild() {
        HeroData _heroData = m_CharacterData[CurrItemID];
        int dna = FragmentUtils.GetHeroFragment(_heroData.Id);

        HeroIconScript.CHARACHER_TATE tate = characterList[CurrItemID].m_characterflag;

        if (tate.Equals(HeroIconScript.CHARACHER_TATE.EQUIP) || tate.Equals(HeroIconScript.CHARACHER_TATE.NO_EQUIP)) {
            if (dna > 0) {
                int Gold = dna * DataManager.Heroes.GetObject(Util.GetOriginalID(_heroData.Id)).FragmentExchangePrice;
                Transform GoldDialog = DialogUIControl.Instance.Show("DNADUIHUAN");

                for (int i = 0; i < GoldDialog.childCount; i++) {
                    GameObject child = GoldDialog.GetChild(i).gameObject;
                    if (child.name.Equals("Text")) {
                        child.GetComponent<UILabel>().text = string.Format(GlobalText.DNADUIHUAN, Gold);
                    } else if (child.name.Equals("Ok")) {
                        List<EventDelegate> del = child.GetComponent<UIButton>().onClick;
                        // The Ok handlers are cleared first so handlers added on earlier openings
                        // do not run again; the close handler is added before the exchange.
                        del.Clear();
                        EventDelegate.Add(del, new EventDelegate(GoldDialog.GetComponent<DialogBean>(), "OnCloseClick"));
                        EventDelegate.Add(del, new EventDelegate.Callback(() => {
                            // dna and Gold are captured when the dialog opens, so the exchange
                            // removes that count even if the fragment total has changed since.
                            Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id), -dna, false);
                            Util.GetItem(Item_Type.Gold, 0, Gold, true);
                            RefreshParameter();
                            ShopUIControler.m_pIns.RefreshGoldAndGem();
                        }));
                    }
                }
            }
        } else {
            _dnaDialog.DNABuildHero(_heroData);
        }
    }

    /// <summary>
    /// Called once a hero is built from fragments: marks the slot owned but not equipped, then
    /// refreshes the panel and the currency display.
    /// </summary>
    public void DNABuildSuccess() {
        characterList[CurrItemID].SetCharacterState(HeroIconScript.CHARACHER_TATE.NO_EQUIP);
        jueseList[CurrItemID].SetCharacterState(HeroIconScript.CHARACHER_TATE.NO_EQUIP);
        FightingControler.GetAllFighting().ToString();
        RefreshParameter();
        ShopUIControler.m_pIns.RefreshGoldAndGem();
    }
}
