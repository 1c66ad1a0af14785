/*
 * Runs a weapon shop panel. On its first enable it builds a scrolling list of weapon rows from the
 * weapon table and marks each row as equipped, owned, level-locked or buyable. It also records in
 * equip_Flag which list position sits in each of the three equip slots. Selecting a row goes
 * through ItemOnClick to RefreshButton and RefreshParameter, which read CurrWeaponListItem to set
 * the buttons, price, fragments, ammo and stats. The equip, remove, buy, ammo and DNA handlers
 * change game state and then call RefreshButton again. On disable, equip_Flag is written back to
 * GameRunningData.Instance.Weapons, so weaponDatas, weaponList and equip_Flag must stay aligned by
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PanelWeaponControler : MonoBehaviour
{

	/// <summary>
	/// Static handle assigned in Awake; if several panels wake, the last one assigned is the one
	/// kept.
	/// </summary>
	public static PanelWeaponControler m_pIns;
	//武器属性介绍
	public UILabel m_attackText;
	public UILabel m_rangeText;
	public UILabel m_rateText;
	public UILabel m_features;
	public UILabel m_OverallText;
	public UILabel m_nameText;
	public UILabel m_Tip;
	//武器栏滚动视图:
	public Transform UIGridparent;
	public PanelWeaponUpgradesControler m_PanelWeaponUpgradesControler;
	public GameObject m_Button_Upgrade;
	public GameObject m_Button_Equip;
	public GameObject m_Button_Buy;
	public GameObject m_Button_Remove;
	public GameObject m_Button_GoSlot;

	/// <summary>
	/// Pending scroll request as a weapon ID. A nonzero value makes the next TweenSelectWeapon
	/// scroll to the matching row, which then resets it to 0.
	/// </summary>
	public static int SelectWeapon = 0;

	/// <summary>
	/// Equip-slot widgets. RefreshWeapon_EquipUI reads equip_Flag with the same index, so this
	/// array must hold at most three entries.
	/// </summary>
	public WeaponBarItem[] m_Weapon_Equip;

	/// <summary>
	/// One entry per equip slot: the list position (an index into weaponDatas and weaponList) of
	/// the weapon in that slot, or -1 when the slot is empty.
	/// </summary>
	private int[] equip_Flag = new int[] { -1, -1, -1 };

	public GameObject UnLock;
	public GameObject Lock;

	public Transform weaponRoot;
	public WeaponLevel _level;
	public GameObject ammoLim;

	public UILabel lockTip;

	public PriceIcon m_Price;
	public Transform m_Quality;

	public GameObject m_OtherBG;
	public GameObject m_AKBG;

	/// <summary>
	/// Row scripts, kept parallel by index to weaponDatas.
	/// </summary>
	private List<WeaponItemScript> weaponList;
	/// <summary>
	/// Index of the selected row. AddWeaponList starts it at 0, or at the last equipped row it
	/// finds.
	/// </summary>
	private int CurrWeaponListItem;
	private List<WeaponData> weaponDatas;

	public  bool InitWeaponFlag = false;//只初始化武器一次:

	private void Awake()
	{
		m_pIns = this;
		InitWeaponFlag = false;
		// Setting -1 makes the first UpdateCenterWeapon call build the model unless some weapon's
		// Id is -1.
		currWeaponID = -1;
	}

	/// <summary>
	/// Waits 0.1 s before acting. With a pending SelectWeapon it finds the first row whose original
	/// ID matches, falling back to row 0 if none does, then scrolls to it, clears the request and
	/// runs the callback. With no request it just re-selects the current row, and the callback is
	/// not run.
	/// </summary>
	private IEnumerator TweenSelectWeapon(Action callback = null)
	{
		yield return new WaitForSeconds(0.1f);
		if (SelectWeapon != 0)
		{
			int Temp = 0;
			for (int i = 0; i < weaponDatas.Count; i++)
			{
				WeaponData _weaponData = weaponDatas[i];
				// Compares through Util.GetOriginalID, so a request made with any ID that maps to
				// the same original finds the row.
				if (Util.GetOriginalID(_weaponData.Id) == Util.GetOriginalID(SelectWeapon))
				{
					Temp = i;
					break;
				}
			}
			weaponList[Temp].ScrollToThis();
			SelectWeapon = 0;
			if (callback != null)
				callback();
		}
		else
		{
			ItemOnClick(CurrWeaponListItem);
		}
	}

	/// <summary>
	/// The list is built only once per instance. Every enable still re-runs the selection, hides
	/// the upgrade subpanel and the DNA dialog, and refreshes the row prompt badges; the count
	/// returned is discarded.
	/// </summary>
	void OnEnable()
	{
		if (!InitWeaponFlag)
		{
			//获得武器列表
			weaponDatas = new List<WeaponData>();
			weaponList = new List<WeaponItemScript>();
			CurrWeaponListItem = 0;
			AddWeaponList();
			InitWeaponFlag = true;
		}
		StartCoroutine(TweenSelectWeapon());
		m_PanelWeaponUpgradesControler.gameObject.SetActive(false);
		_dnaDialog.gameObject.SetActive(false);
		GetPromptCount();
	}

	public void ScrollToWeapon(int weaponId,Action callback = null)
	{
		SelectWeapon = weaponId;
		StartCoroutine(TweenSelectWeapon(callback));
	}

	//根据设置创建武器列表:
	private void AddWeaponList()
	{
		// Clearing UIGridparent before filling it keeps rows and weaponList in step, because
		// weaponList is only appended to here.
		weaponDatas = GetAllWeaponDataShouldShow();
		UIGridparent.DestroyAllChild();

		for (int i = 0; i < weaponDatas.Count; i++)
		{
			WeaponData _weaponData = weaponDatas[i];
			Transform _weaponTransform = PoolManager.Instance.BorrowResource(PoolManager.WeaponScrollViewFilePath).transform;
			UIGridparent.AttachChild(_weaponTransform, true);
			// Rows are stacked 88 units apart going down: row 0 at y=0, row 2 at y=-176.
			_weaponTransform.localPosition = new Vector3(0, -88 * i, 0);

			WeaponItemScript _WeaponItemScript = _weaponTransform.GetComponent<WeaponItemScript>();
			weaponList.Add(_WeaponItemScript);
			bool isBing = false;
			// For each slot, an empty slot has its flag reset to -1, and a slot holding this
			// weapon stores row i and stops the loop. Example: Weapons = {null, A, B} and this row
			// is B; slot 0 is set to -1, slot 1 does not match, and slot 2 gets i.
			for(int j =0 ;j<3;j++)
			{
				if (GameRunningData.Instance.Weapons[j] == null || GameRunningData.Instance.Weapons[j].WeaponId == 0)
				{
					equip_Flag[j] = -1;
				}
				else if (GameRunningData.Instance.Weapons[j].WeaponId == _weaponData.Id)
				{
					equip_Flag[j] = i;
					isBing = true;
					break;
				}
			}

			if (isBing)
			{
				// Because later rows overwrite it, the last equipped row in display order becomes
				// the initial selection.
				CurrWeaponListItem = i;
				_WeaponItemScript.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.EQUIP);
				Util.GetItem(Item_Type.Weapon, _weaponData.Id, 1);
			}
			else if (Util.IsHaveWeapon(_weaponData.Id))
			{
				_WeaponItemScript.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.NO_EQUIP);
			}
			else if (_weaponData.UnlockLevel > GameRunningData.Instance.CurrLevel)
			{
				_WeaponItemScript.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.LOCK_BUY);
			}
			else
			{
				if (FragmentUtils.BuildByFragment(Fragment_Type.Weapon, _weaponData.Id))
				{
					_WeaponItemScript.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.NO_EQUIP);
				}
				else
				{
					_WeaponItemScript.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.UNLOCK_BUY);
				}
			}
		}
	}

	/// <summary>
	/// Keeps only records with a nonzero DisplayIndex, sorts them ascending by that index, then
	/// replaces each with the record returned for Util.GetCurrMaxID(true, Id). Example:
	/// DisplayIndex values 3, 1, 2 come out in the order 1, 2, 3.
	/// </summary>
	public static List<WeaponData> GetAllWeaponDataShouldShow()
	{
		List<WeaponData> weaponDatas = new List<WeaponData>();
		List<WeaponData> allWeaponData = new List<WeaponData>();
		foreach (var v in DataManager.Weapons.Objects)
		{
			if (v.DisplayIndex != 0)
			{
				allWeaponData.Add(v);
			}
		}
		allWeaponData.Sort(new Comparison<WeaponData>((WeaponData w1, WeaponData w2) => { return w1.DisplayIndex - w2.DisplayIndex; }));
		foreach (var v in allWeaponData)
		{
			weaponDatas.Add(DataManager.Weapons.GetObject(Util.GetCurrMaxID(true, v.Id)));
		}
		return weaponDatas;
	}

	/// <summary>
	/// Rebuilds the display list and counts weapons worth a badge. An unowned weapon counts when
	/// its Money price is &lt;= 0 and its gold and gem price is affordable. An owned weapon counts
	/// when it has an upgrade record it can afford. Once rows exist, each row's badge is set by its
	/// matching index.
	/// </summary>
	public  int GetPromptCount()
	{
		int count = 0;

		var toshow_weaponData = GetAllWeaponDataShouldShow();
		for (int i = 0; i < toshow_weaponData.Count; i++)
		{
			var data = toshow_weaponData[i];
			bool prompt = false;

			if (!Util.IsHaveWeapon(data.Id))
			{
				//玩家未拥有该武器
				PriceItem item = Util.GetWeaponPrice(data);
				if (item.Money <= 0 && Util.CanBuy(item.GoldSize, item.GemSize))
				{
					prompt = true;
				}
				else
				{
					prompt = false;
				}
					
			}else
			{
				//玩家已经拥有该武器，检测能否升级
				WeaponUpgrades weapon = DataManager.WeaponUpgrades.GetObject(data.Id);
				if (weapon != null && Util.CanBuy(weapon.Gold, weapon.Gems))
				{
					prompt = true;
				}
			}

			WeaponItemScript weapon_script = null;
			if(weaponList!=null)
			{
				weapon_script = weaponList[i];
				if(weapon_script!=null)
				{
					weapon_script.SetPrompt(prompt);
				}
			}

			if (prompt)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// A locked weapon shows the lock view with the zone and street name of its unlock level and
	/// resets currWeaponID to -1. An unlocked weapon shows its level and shows ammoLim only when
	/// AmmoCapacity is 0.
	/// </summary>
	private void UpdateCenterWeapon(WeaponData weapon,bool m_lock,bool clean = true)
	{
		if(m_lock)
		{
			UnLock.SetActive(false);
			Lock.SetActive(true);
			LevelData _levelData = DataManager.Levels.GetObject(weapon.UnlockLevel);
			lockTip.text = string.Format(GlobalText.UnlockWeaponTip, _levelData.ZoneId, _levelData.StreetName);
			currWeaponID = -1;
		}
		else
		{
			UnLock.SetActive(true);
			Lock.SetActive(false);
			_level.UpdateLevel(weapon.Id, 30);
			ammoLim.SetActive(weapon.AmmoCapacity == 0);
		}

		// The model under weaponRoot is rebuilt only when the weapon ID changes. Because the
		// locked path first sets -1, a locked weapon's model is rebuilt on every call.
		if (currWeaponID != weapon.Id)
		{
			weaponRoot.DestroyAllChild();
			GameObject weaponObj = Instantiate(weapon.IconPrefab) as GameObject;
			Transform weaponTrans = weaponObj.transform;
			weaponRoot.AttachChild(weaponTrans, true);
			weaponTrans.localPosition = Vector3.zero;
			weaponTrans.localScale = Vector3.one;
			weaponObj.SetActive(true);
			currWeaponID = weapon.Id;
		}
	}

	//武器栏按钮事件，初始化界面的武器介绍和战斗力计算,改变武器
	public void ItemOnClick(int id)
	{
		//之前选中的其他的隐藏选中状态
		if (CurrWeaponListItem != -1 && CurrWeaponListItem != id)
		{
			weaponList[CurrWeaponListItem].ShowSelect(false);
		}
		// The previous row is deselected only if it differs from the one clicked. Buttons are
		// refreshed before stats.
		CurrWeaponListItem = id;
		//当前点击的显示选中状态
		weaponList[CurrWeaponListItem].ShowSelect(true);

		RefreshButton();
		RefreshParameter();
	}

	//根据点击的武器属性，刷新当前界面上的武器参数和战斗力
	private void RefreshParameter()
	{
		// Refreshes combat power first, then fills every stat label from the selected row's
		// record.
		GameUIControler.m_pIns.RefreshFighting();
		FightingControler.ShowChangeDialog();
		WeaponData _weaponData = weaponDatas[CurrWeaponListItem];

		m_attackText.text = _weaponData.DisplayAttack.ToString();
		BattleWeapon weapon = GameRunningData.LoadWeaponAmmo(_weaponData.Id);
		// Spare ammo is the boxes beyond the loaded one times the capacity. Example: Ammo 20,
		// capacity 30 and AmmoBox 3 show "20/60". A capacity <= 0 shows the unlimited label.
		int boxCount = weapon.AmmoBox - 1;
		int currAmmo = weapon.Ammo;
		int maxAmmo = _weaponData.AmmoCapacity;

		m_rangeText.text = maxAmmo <= 0 ? "无限" : (currAmmo + "/" + (maxAmmo * boxCount));
		m_rateText.text = _weaponData.DisplayRate.ToString();
		m_features.text = _weaponData.DisplayFeature;
		m_OverallText.text = _weaponData.DisplayOverall.ToString();
		m_nameText.text = _weaponData.Name;

		// Quality is 1-based against these colour arrays, so quality 1 uses element 0.
		m_nameText.gradientTop = GlobalText.WeaponNameTopColor[_weaponData.Quality - 1];
		m_nameText.gradientBottom = GlobalText.WeaponNameBottomColor[_weaponData.Quality - 1];
		// Rows whose original ID is 7 show m_AKBG; all others show m_OtherBG.
		if(Util.GetOriginalID(_weaponData.Id) == 7)
		{
			m_OtherBG.SetActive(false);
			m_AKBG.SetActive(true);
		}
		else
		{
			m_OtherBG.SetActive(true);
			m_AKBG.SetActive(false);
		}
	}

	//刷新当前界面上的按钮状态《装备，卸载》:
	private void RefreshButton()
	{
		WeaponData _weaponData = weaponDatas[CurrWeaponListItem];
		
		WeaponItemScript.WEAPON_STATE _WEAPON_STATE = weaponList[CurrWeaponListItem].m_weaponflag;
		// Both buy states hide the upgrade and ammo controls and show the buy controls. They
		// differ only in whether the centre model is drawn locked.
		if (_WEAPON_STATE.Equals(WeaponItemScript.WEAPON_STATE.LOCK_BUY))
		{
			ShowUpgradeButton(false);
			UpdateCenterWeapon(_weaponData,true);
			ShowBuyButton(true);
			m_Ammo.SetActive(false);
		}
		else if (_WEAPON_STATE.Equals(WeaponItemScript.WEAPON_STATE.UNLOCK_BUY))
		{
			ShowUpgradeButton(false);
			UpdateCenterWeapon(_weaponData, false);
			ShowBuyButton(true);
			m_Ammo.SetActive(false);
		}
		else
		{
			//计算当前选中的武器是否被装备
			_WEAPON_STATE =  WeaponItemScript.WEAPON_STATE.NO_EQUIP;
			// The equipped state is recomputed from equip_Flag instead of trusting the row, then
			// written back to it. Outside the buy states this leaves exactly one of Equip or
			// Remove visible; in the buy states neither is visible.
			for (int i = 0; i < 3; i++)
			{
				if (equip_Flag[i] == CurrWeaponListItem)
				{
					_WEAPON_STATE = WeaponItemScript.WEAPON_STATE.EQUIP;
					break;
				}
			}
			weaponList[CurrWeaponListItem].m_weaponflag = _WEAPON_STATE;
			if (_WEAPON_STATE.Equals(WeaponItemScript.WEAPON_STATE.NO_EQUIP))
			{
				ShowUpgradeButton(true);
				UpdateCenterWeapon(_weaponData, false);
				ShowBuyButton(false);
			}
			else if (_WEAPON_STATE.Equals(WeaponItemScript.WEAPON_STATE.EQUIP))
			{
				ShowUpgradeButton(true);
				UpdateCenterWeapon(_weaponData, false);
				ShowBuyButton(false);
			}
			UpdateAmmoBox(_weaponData);
		}

		//显示/隐藏 装备按钮:
		m_Button_Equip.SetActive(_WEAPON_STATE.Equals(WeaponItemScript.WEAPON_STATE.NO_EQUIP));

		//显示/隐藏 卸载载按钮:
		m_Button_Remove.SetActive(_WEAPON_STATE.Equals(WeaponItemScript.WEAPON_STATE.EQUIP));

		m_Tip.text =_weaponData.WeaponDescribe;
		m_Quality.SetChildActive(_weaponData.Quality.ToString());

		// Redraws every equip slot from equip_Flag after any change to it.
		RefreshWeapon_EquipUI(true);

		FightingControler.ShowChangeDialog();
	}

	private void ShowUpgradeButton(bool active)
	{
		// The upgrade button appears only when active is true and the weapon has an upgrade
		// record. Its Prompt child shows when that upgrade is affordable.
		if (active)
		{
			WeaponUpgrades upgrade = DataManager.WeaponUpgrades.GetObject(weaponDatas[CurrWeaponListItem].Id);
			if (upgrade != null)
			{
				m_Button_Upgrade.SetActive(true);
				Transform tips = m_Button_Upgrade.transform.FindChild("Prompt");
				if (tips != null)
				{
					tips.gameObject.SetActive(Util.CanBuy(upgrade.Gold, upgrade.Gems));
				}
			}
			else
			{
				m_Button_Upgrade.SetActive(false);
			}
		}
		else
		{
			m_Button_Upgrade.SetActive(false);
		}
	}

	//显示/隐藏 购买按钮:
	private void ShowBuyButton(bool active)
	{
		// Buy and fragment controls follow active, and GoSlot starts hidden.
		m_Button_Buy.SetActive(active);
		m_Button_GoSlot.SetActive(false);
		FragmentRoot.SetActive(active);
		if (active)
		{
			WeaponData weapon = weaponDatas[CurrWeaponListItem];
			// When SlotDeclaration is 1 and the original ID is 7, the GoSlot button replaces Buy.
			// Its click list is cleared before the handler is added, so repeated refreshes leave
			// only one delegate.
			if(PGIAPManager.sharedInstance.SlotDeclaration == 1 && Util.GetOriginalID(weapon.Id) == 7)
			{
				m_Button_GoSlot.SetActive(true);
				m_Button_Buy.SetActive(false);
				FragmentRoot.SetActive(false);
				List<EventDelegate> eventList = m_Button_GoSlot.GetComponentInChildren<UIButton>().onClick;
				eventList.Clear();
				EventDelegate.Add(eventList, new EventDelegate.Callback(() =>
				{
					ShopUIControler.m_pIns.gameObject.SetActive(false);
					ShopUIControler.m_pIns.m_Main.SetActive(true);
					ShopUIControler.m_pIns.slotButton.OnClick();
				}));

				return;
			}
			
			// Fragment widget i lights when fragment[i] is nonzero, so the array returned must
			// have at least Fragment.Length entries.
			int[] fragment = FragmentUtils.GetWeaponFragment(weapon.Id);
			for (int i = 0; i < Fragment.Length; i++)
			{
				Transform obj = Fragment[i];
				obj.SetChildActive(fragment[i] != 0 ? "light" : "dark");
			}
				


			PriceItem upgradeData = Util.GetWeaponPrice(weapon);
			m_Price.UpdatePrice(upgradeData);

			Transform tipObj = m_Button_Buy.transform.FindChild("Prompt");
			UILabel buttonTips = m_Button_Buy.transform.FindChild("Tips").GetComponent<UILabel>();
			UILabel buttonLabel = m_Button_Buy.transform.FindChild("Sprite").GetComponent<UILabel>();

			buttonTips.color = GlobalText.UpgradeColor;

			// If the price is affordable, the button shows the prompt and the Huode label.
			// Otherwise the tip reports the shortfall from BuyData: gold when bData.Gold > 0, gems
			// otherwise.
			if (Util.CanBuy(upgradeData.GoldSize, upgradeData.GemSize))
			{
				buttonTips.text = string.Empty;
				tipObj.gameObject.SetActive(true);
				buttonLabel.text = GlobalText.Huode;
			}
			else
			{
				tipObj.gameObject.SetActive(false);
				BuyData bData = Util.GetBuyDataByGoldOrGem(upgradeData.GoldSize, upgradeData.GemSize,false);
				if (bData.Gold > 0)
				{
					buttonTips.text = string.Format(GlobalText.Not_Enough_Golds, bData.Price, bData.Gold);
				}
				else
				{
					buttonTips.text = string.Format(GlobalText.Not_Enough_Gems, bData.Price, bData.Gem);
				}
				buttonLabel.text = GlobalText.GouMai;
			}
		}
	}

	//刷新武器栏，设置当前装备的相应武器信息
	private void RefreshWeapon_EquipUI(bool clear)
	{
		for (int i = 0; i < m_Weapon_Equip.Length; i++)
		{
			int index = equip_Flag[i];
			WeaponBarItem weaponBar = m_Weapon_Equip[i];
			if (index != -1)
			{
				weaponBar.AttackWeapon(weaponDatas[index].Id);
			}
			else
			{
				weaponBar.Clear();
			}
		}
	}

	//装备武器按钮事件
	public void OnEquipClick()
	{
		AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);

		Util.EquipWeapon(weaponDatas[CurrWeaponListItem].Id);

		// Rebuilds equip_Flag from the saved slots, mapping each weapon to row DisplayIndex - 1 of
		// its original ID; for example, DisplayIndex 3 becomes row 2. This holds only while rows
		// sit in DisplayIndex order with consecutive indices starting at 1.
		for (int i = 0; i < 3; i++)
		{
			if(GameRunningData.Instance.Weapons[i] == null || GameRunningData.Instance.Weapons[i].WeaponId == 0)
			{
				equip_Flag[i] = -1;
			}else
			{
				int id = Util.GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId);
				equip_Flag[i] = DataManager.Weapons.GetObject(id).DisplayIndex - 1;
			}
		}

		weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.EQUIP);

		FightingControler.GetAllFighting().ToString();
		RefreshButton();
	}

	//武器栏里武器升级按钮事件
	public void OnUpgradeClick()
	{
		m_PanelWeaponUpgradesControler.InitData(weaponDatas[CurrWeaponListItem].Id);
	}

	//武器栏里一键满级按钮事件
	public void OnOneKeyFullClick()
	{
		// Opens the upgrade subpanel for this weapon, runs the full upgrade, then closes it, in
		// that order.
		m_PanelWeaponUpgradesControler.InitData(weaponDatas[CurrWeaponListItem].Id);
		m_PanelWeaponUpgradesControler.OnOneKeyFullClick();
		m_PanelWeaponUpgradesControler.On_WeaponUpgrade_Close();		
	}

	//购买武器按钮事件
	public void OnBuyClick()
	{
		WeaponData _weaponData = weaponDatas[CurrWeaponListItem];
		// An owned weapon is a no-op. An affordable price deducts gold and gems directly and
		// completes the sale. Otherwise the exchange dialog opens, and its callback only refreshes
		// the buttons, so the purchase does not finish here.
		if (Util.IsHaveWeapon(_weaponData.Id))
		{
			return;
		}
		PriceItem upgradeData = Util.GetWeaponPrice(_weaponData);
		if (Util.CanBuy(upgradeData.GoldSize, upgradeData.GemSize))
		{//直接扣钻石和金币
			GameRunningData.Instance.GoldSize -= upgradeData.GoldSize;
			GameRunningData.Instance.GemSize -= upgradeData.GemSize;
		}
		else
		{//钻石和金币数量都不够就直接弹兑换框:
			DialogUIControl.Instance.ShowBuyGemsDialog(false, upgradeData.GoldSize, upgradeData.GemSize, () =>
			{
				RefreshButton();
			});
			return;
		}
		Buy_Success(_weaponData);
	}

	public void OnBuyAmmoBox()
	{
		WeaponData _weaponData = weaponDatas[CurrWeaponListItem];
		BattleWeapon weapon = GameRunningData.LoadWeaponAmmo(_weaponData.Id);

		// Refuses once AmmoBox reaches AmmoBoxMax. After payment it adds one box, saves it,
		// redraws the ammo controls and recomputes the ammo label in the same way as
		// RefreshParameter.
		if (weapon.AmmoBox >= _weaponData.AmmoBoxMax)
		{
			SimpleDialog.Instance.ShowTips("弹匣数量已经达到上限");
			return;
		}
		
		PriceItem upgradeData = Util.GetAmmoBoxPrice(_weaponData);
		if (Util.CanBuy(upgradeData.GoldSize, upgradeData.GemSize))
		{//直接扣钻石和金币
			GameRunningData.Instance.GoldSize -= upgradeData.GoldSize;
			GameRunningData.Instance.GemSize -= upgradeData.GemSize;
		}
		else
		{//钻石和金币数量都不够就直接弹兑换框:
			DialogUIControl.Instance.ShowBuyGemsDialog(false, upgradeData.GoldSize, upgradeData.GemSize, () =>
			{
				RefreshButton();
			});
			return;
		}

		SimpleDialog.Instance.ShowTips("弹夹购买成功");
		CollectInfoManager.BuyAmmoSuccess(Util.GetOriginalID(_weaponData.Id).ToString());
		weapon.AmmoBox++;
		GameRunningData.SaveWeaponAmmo(weapon);
		UpdateAmmoBox(_weaponData);
		int boxCount = weapon.AmmoBox - 1;
		int currAmmo = weapon.Ammo;
		int maxAmmo = _weaponData.AmmoCapacity;

		m_rangeText.text = maxAmmo <= 0 ? "无限" : (currAmmo + "/" + (maxAmmo * boxCount));
	}

	void UpdateAmmoBox(WeaponData _weapon)
	{
		PriceItem upgradeData = Util.GetAmmoBoxPrice(_weapon);
		// The ammo purchase control is hidden when all three price parts are <= 0 or the box count
		// is at its maximum.
		if (upgradeData.GoldSize <= 0 && upgradeData.GemSize <= 0 && upgradeData.Money <= 0)
		{
			m_Ammo.SetActive(false);
		}
		else
		{
			BattleWeapon weapon = GameRunningData.LoadWeaponAmmo(_weapon.Id);
			if(weapon.AmmoBox >= _weapon.AmmoBoxMax)
			{
				m_Ammo.SetActive(false);
			}else
			{
				m_Ammo.SetActive(true);
				m_Ammo.GetComponentInChildren<PriceIcon>().UpdatePrice(upgradeData);
			}
		}
		ShopUIControler.m_pIns.RefreshGoldAndGem();
	}

	//购买武器的成功效果展示
	void Buy_Success(WeaponData _weapon)
	{
		// Weapon ID 4 is equipped immediately. Any other weapon shows a purchase dialog whose
		// confirm action calls OnEquipClick, and its row becomes NO_EQUIP.
		if(_weapon.Id == 4)
		{
			OnEquipClick();
		}
		else
		{
			DialogUIControl.Instance.ShowWeaponDialog(GlobalText.Purchase_Success, GlobalText.New_Weapon_Buy, _weapon.Id, new EventDelegate(this, "OnEquipClick"), null, true);
			weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);
		}

		Util.GetItem(Item_Type.Weapon, _weapon.Id, 1);

		ShopUIControler.m_pIns.RefreshGoldAndGem();

		FightingControler.GetAllFighting().ToString();
		AudioManager.PlaySound(AudioManager.BuyWeaponFilePath, 0.1f);
		// The sale is logged as an unlock when the weapon's unlock level is above the current
		// level, and as a purchase otherwise.
		if (_weapon.UnlockLevel > GameRunningData.Instance.CurrLevel)
		{
			CollectInfoManager.UnlockWeaponSuccess(_weapon.Name);
		}
		else
		{
			CollectInfoManager.BuyWeaponSuccess(_weapon.Name);
		}
		RefreshButton();
	}

	//卸载武器按钮事件
	public void OnRemoveClick()
	{
		AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
		// Only the first slot holding the current row is cleared.
		if (equip_Flag[0] == CurrWeaponListItem)
		{
			equip_Flag[0] = -1;
		}
		else if (equip_Flag[1] == CurrWeaponListItem)
		{
			equip_Flag[1] = -1;
		}
		else if (equip_Flag[2] == CurrWeaponListItem)
		{
			equip_Flag[2] = -1;
		}
		Util.RemoveWeapon(weaponDatas[CurrWeaponListItem].Id);

		weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);

		FightingControler.GetAllFighting().ToString();
		RefreshButton();
	}

	void OnDisable()
	{
		// Leaving the panel persists equip_Flag into the run data.
		Sync_Weapon_To_GameRunningData();
	}

	void Sync_Weapon_To_GameRunningData()
	{
		// Each flagged slot is reloaded with its ammo state and ID, and each unflagged slot is set
		// to null. If all three end up empty, slot 0 gets the weapon from Util.GetCurrMaxID(true,
		// 1), so at least one slot is filled.
		bool empty = true;
		for (int i = 0; i < 3; i++)
		{
			int index = equip_Flag[i];
			if (index != -1)
			{
				int id = weaponDatas[index].Id;
				GameRunningData.Instance.Weapons[i] = GameRunningData.LoadWeaponAmmo(id);
				GameRunningData.Instance.Weapons[i].WeaponId = id;
				empty = false;
			}
			else
				GameRunningData.Instance.Weapons[i] = null;
		}

		if(empty)
		{
			//set to weapon stick
			int id = Util.GetCurrMaxID(true, 1);
			GameRunningData.Instance.Weapons[0] = GameRunningData.LoadWeaponAmmo(id);
			GameRunningData.Instance.Weapons[0].WeaponId = id;
		}
	}

	public void WeaponUpgrade(int ToWeaponId)
	{
		var newWeaponData = DataManager.Weapons.GetObject(ToWeaponId);
		// Swaps the row's record in place and keeps its state. It clears any slot bars holding
		// this row, redraws the slots, then re-selects the row to refresh the buttons and stats.
		weaponDatas[CurrWeaponListItem] = newWeaponData;
		var state = weaponList[CurrWeaponListItem].m_weaponflag;
		weaponList[CurrWeaponListItem].InitData(CurrWeaponListItem, weaponDatas[CurrWeaponListItem], state);

		for (int i = 0; i < 3; i++)
		{
			if (equip_Flag[i] == CurrWeaponListItem)
			{
				m_Weapon_Equip[i].Clear();
			}
		}

		RefreshWeapon_EquipUI(true);
		ItemOnClick(CurrWeaponListItem);
	}

	public Transform[] Fragment;
	public GameObject FragmentRoot;

	public GameObject m_Ammo;

	//DNA
	public DNADialog _dnaDialog;

	/// <summary>
	/// Id of the model currently under weaponRoot, or -1 to force a rebuild on the next
	/// UpdateCenterWeapon call.
	/// </summary>
	private int currWeaponID;

	public void DNABuild(GameObject obj)
	{
		// The clicked object's name is read as a zero-based fragment index, and pos is one-based.
		// Example: name "2" gives pos 3 and checks fragment[2]. A fragment already held is
		// skipped.
		int pos = int.Parse(obj.name) + 1;
		WeaponData current = weaponDatas[CurrWeaponListItem];

		int[] fragment = FragmentUtils.GetWeaponFragment(current.Id);
		if (fragment[pos - 1] >= 1)
			return;
		_dnaDialog.DNABuildWeapon(pos, weaponDatas[CurrWeaponListItem]);
	}

	public void DNABuildSuccess()
	{
		// The row becomes NO_EQUIP only when the fragments now build the weapon. The buttons,
		// stats and currency display are refreshed either way.
		if (FragmentUtils.BuildByFragment(Fragment_Type.Weapon, weaponDatas[CurrWeaponListItem].Id))
			weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);
		RefreshButton();
		RefreshParameter();
		ShopUIControler.m_pIns.RefreshGoldAndGem();
	}
}
