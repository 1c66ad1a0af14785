/*
 * Singleton that opens named dialog panels under OtherTransform, stacks them by giving each a
 * rising panel depth, and offers helpers that open a specific panel and fill its children by name.
 * Show is the common path: every helper calls it and then edits the Transform it returns.
 * ShowBuyGemsDialog decides whether a purchase request goes to a gift panel, a shop screen or the
 * buy dialogs, and ShowBuyAmmoNotPay and ShowBuyAmmoPay reuse that buy dialog with ammo texts.
 * Instance is set in Awake, so calls made before then see null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogUIControl : MonoBehaviour
{
	static DialogUIControl m_pIns;
	public Transform OtherTransform;

	private EventDelegate onOkClickEventDelegate;
	private EventDelegate onCloseClickEventDelegate;

	public static DialogUIControl Instance{
		get{
			return m_pIns;
		}
	}

    /// <summary>
    /// Shared depth counter for all panels; it starts at 30 and is reset only when nothing is open.
    /// </summary>
    public static int currMaxDepth;


	private void Awake()
	{

		m_pIns = this;
		this.gameObject.SetActive(true);
		transform.localPosition = Vector3.zero;
        OtherTransform.SetChildActive(string.Empty);//默认隐藏，防止显示s
        currMaxDepth = 30;
	}


	public virtual Transform Show(string other) {//others  设计弹窗名称
		// An unknown name yields null, and the GetComponent call below then throws.
		Transform tf = OtherTransform.Find (other);

        int nowShowDepth = 0;

        for (int i = 0; i < OtherTransform.childCount; i++)
        {
            GameObject _gameObject = OtherTransform.GetChild(i).gameObject;
            if (_gameObject.activeSelf)
            {
                nowShowDepth++;
            }
        }

        // The reset to 30 happens only when no panel is active and the gift panel is absent or
        // hidden; otherwise depths keep climbing.
        if (nowShowDepth == 0)
        {
            if (GiftUIControl.Instance == null || !GiftUIControl.Instance.gameObject.activeSelf)
            {
                currMaxDepth = 30;
            }
        }

        // The first panel after a reset gets depth and sorting order 31, the next 32.
        currMaxDepth++;
        tf.GetComponent<UIPanel>().depth = currMaxDepth;

		tf.GetComponent<UIPanel>().sortingOrder = currMaxDepth;
        if (other.Equals("Shop"))
        {//shop need more than one depth
            // Shop uses two depths: opened at 31, it leaves the counter at 32, and its controller
            // receives 32.
            currMaxDepth++;
            tf.GetComponent<PaneBuyControler>().UpdateDepth(currMaxDepth);
        }
		tf.GetComponent<DialogBean> ().Show ();

		return tf;
	}

	public Transform ShowBuyFail(string titleText,string Tip1)
	{
		Transform trans = Show ("Buy_Fail");
		for(int i = 0;i<trans.childCount;i++)
		{
			GameObject _gameObject = trans.GetChild(i).gameObject;
			if(_gameObject.name.Equals("tip1")){
				_gameObject.GetComponent<UILabel>().text = Tip1;
			}else if (_gameObject.name.Equals("Title"))
			{
				_gameObject.GetComponent<UILabel>().text = titleText;
			}
		}
		return trans;
	}

	public Transform ShowGetFragment()
	{
		return Show ("Get_Fragment");
	}

	/// <summary>
	/// When weaponflag is false, weaponID is looked up as a hero ID and only the RootHero slot gets
	/// an icon.
	/// </summary>
	public Transform ShowWeaponDialog(string titleText,string Tip1,int weaponID,EventDelegate onOkClick,EventDelegate onCloseClick,bool weaponflag)//用weapontable显示tip 给出判断
	{
		WeaponData weaponData = null;
		HeroData heroData = null;
		if (weaponflag) {
			weaponData = DataManager.Weapons.GetObject (weaponID);
		} else {
			heroData = DataManager.Heroes.GetObject (weaponID);
		}
		Transform trans = DialogUIControl.Instance.Show ("weapon");
		for(int i = 0;i<trans.childCount;i++)
		{
			GameObject _gameObject = trans.GetChild(i).gameObject;
			if(_gameObject.name.Equals("Text")){
				_gameObject.GetComponent<UILabel>().text = Tip1;
			}else if (_gameObject.name.Equals("Title"))
			{
				_gameObject.GetComponent<UILabel>().text = titleText;
			}
			else if (_gameObject.name.Equals("WeaponName"))
			{
				if (weaponflag) {
					_gameObject.GetComponent<UILabel>().text = weaponData.Name;
				} else {
					_gameObject.GetComponent<UILabel>().text = heroData.Name;
				}
			}
			else if (_gameObject.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = _gameObject.GetComponent<UIButton>().onClick;
				onClick.Clear();
				// The caller's delegate runs before the dialog's own close.
				if(onOkClick!=null){
					EventDelegate.Add(onClick, onOkClick);//按钮 详细功能
				}
				EventDelegate.Add(onClick, new EventDelegate(trans.GetComponent<DialogBean>(),"OnOkClick"));//关闭
			}else if (_gameObject.name.Equals("Root"))
			{
				_gameObject.transform.DestroyAllChild();
				if (weaponflag && weaponData.IconPrefab != null) {
					GameObject obj = (GameObject)Instantiate (weaponData.IconPrefab);
					_gameObject.transform.AttachChild (obj.transform);
					UI2DSprite[] ss = obj.GetComponentsInChildren<UI2DSprite> ();
					foreach (var s in ss) {
						// Sprites are raised by 4 so the icon draws in front of the dialog
						// widgets.
						s.depth += 4;
					}
				}
			}
			else if (_gameObject.name.Equals("RootHero"))
			{
				_gameObject.transform.DestroyAllChild();
				if (!weaponflag && heroData.HeadPrefab != null) {
					GameObject obj = (GameObject)Instantiate (heroData.HeadPrefab);
					_gameObject.transform.AttachChild (obj.transform);
					UI2DSprite[] ss = obj.GetComponentsInChildren<UI2DSprite> ();
					foreach (var s in ss) {
						s.depth += 4;
					}
				}
			}
		}
		return trans;
	}

	public void ShowBuyAmmo(WeaponData weaponData)
	{
		Transform trans = Show ("BuyBullets");
        trans.GetComponent<DialogBuyAmmo>().ShowBuyAmmo(weaponData);
    }

	public Transform ShowMech()
	{
		return Show("Mech");
	}
	public Transform ShowBuyGemsDialogNoXINSHOU(bool showDialog,int gold,int gem,bool constFlag, bool show360, System.Action _buyCallback = null)
	{
        // The panel is chosen by whether the entry grants gold, matching the branch
        // DialogUIBuyControl uses to fill it.
        BuyData _data = Util.GetBuyDataByGoldOrGem(gold, gem,constFlag);
        Transform trans = null;
        if (_data.Gold > 0)
			trans = Show("BuyGold");
		else
			trans = Show("BuyGem");
        trans.GetComponent<DialogUIBuyControl>().ShowBuyGemsDialogNoXINSHOU(show360, showDialog,_data, _buyCallback);
        return trans;
    }
    public Transform ShowBuyGemsDialog(bool showDialog, int gold, int gem, System.Action _buyCallback = null)
    {
        // Small pure-gem requests, such as the 5-gem ammo purchase, open the gift panel instead
        // until LuckyGiftIsBuy is set; null is returned.
        if (gold == 0 && gem <= 50 && !GameRunningData.Instance.LuckyGiftIsBuy)
        {
            GiftUIControl.Instance.ShowXINSHOU();
            return null;
        }
        // When MobileType is 100, the scenes named Level and Battle open a shop screen and return
        // null; any other scene falls through to the buy dialog.
        if (PGIAPManager.sharedInstance.MobileType == 100)
        {
            if (Application.loadedLevelName.Equals("Level"))
            {
                if (GameUIControler.m_pIns != null)
                {
                    GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopBuy();
                    GameUIControler.m_pIns.m_QuestUIControler.gameObject.SetActive(false);
                    GameUIControler.m_pIns.m_QuestTJLUIControler.gameObject.SetActive(false);
                }
                return null;
            }
            else if (Application.loadedLevelName.Equals("Battle"))
            {
                DialogUIControl.Instance.Show("Shop");
                return null;
            }
        }
        // Regular purchases always pass false for both constFlag and show360.
        return ShowBuyGemsDialogNoXINSHOU(showDialog, gold, gem, false,false, _buyCallback);
    }
    public Transform ShowBuyAmmoNotPay(int gem,EventDelegate _EventDelegate)
    {
        Transform trans = ShowBuyGemsDialog(true, 0, gem);
        // Null means the request was redirected, so there is no dialog to customise and null is
        // passed on.
        if (trans == null) return null;
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject _gameObject = trans.GetChild(i).gameObject;
            if (_gameObject.name.Equals("Title"))
            {
                _gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else if (_gameObject.name.Equals("Count"))
            {
                _gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else if (_gameObject.name.Equals("Gem"))
            {
                _gameObject.gameObject.SetActive(false);
            }else if (_gameObject.name.Equals("Ammo"))
			{
				_gameObject.gameObject.SetActive(true);
                _gameObject.GetComponent<UILabel>().text = gem.ToString();
            }
            else if (_gameObject.name.Equals("Ammo2"))
            {
                _gameObject.gameObject.SetActive(false);
            }
            else if (_gameObject.name.Equals("Label"))
            {
                _gameObject.GetComponent<UILabel>().text = string.Empty;
            }else if (_gameObject.name.Equals("Ok"))
			{
                _gameObject.GetComponentInChildren<UILabel>().text = GlobalText.Queding;
                    List<EventDelegate> onClick = _gameObject.GetComponent<UIButton>().onClick;
					onClick.Clear();
				// Unlike ShowWeaponDialog, the close runs first and the caller's delegate after
				// it.
				EventDelegate.Add(onClick, new EventDelegate(trans.GetComponent<DialogBean>(),"OnOkClick"));//关闭
                    if (_EventDelegate != null)
                    {
                        EventDelegate.Add(onClick, _EventDelegate);//按钮 详细功能
                    }
                }
        }
        return trans;
    }
    public Transform ShowBuyAmmoPay(int gem, System.Action _buyCallback)
    {
        // The callback goes to the buy dialog and runs only after a successful store purchase; the
        // Ok button is left as DialogUIBuyControl wired it.
        Transform trans = ShowBuyGemsDialog(true, 0, gem,_buyCallback);
        if (trans == null) return null;
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject _gameObject = trans.GetChild(i).gameObject;
            if (_gameObject.name.Equals("Title"))
            {
                _gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else if (_gameObject.name.Equals("Count"))
            {
                _gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else if (_gameObject.name.Equals("Gem"))
            {
                _gameObject.gameObject.SetActive(false);
            }
            else if (_gameObject.name.Equals("Ammo"))
            {
                _gameObject.gameObject.SetActive(false);
            }
            else if (_gameObject.name.Equals("Ammo2"))
            {
                _gameObject.gameObject.SetActive(true);
                _gameObject.GetComponent<UILabel>().text = gem.ToString();
                BuyData _data = Util.GetBuyDataByGoldOrGem(0, gem, false);
                // Label2 shows the gem amount of the entry matched for this price, which can
                // differ from the price itself.
                _gameObject.transform.FindChild("Label2").GetComponent<UILabel>().text = _data.Gem.ToString();
            }
        }
        return trans;
    }
    public Transform ShowEditName(UILabel myname)
    {
        Transform trans = Instance.Show("EditName");
        // The dialog gets the caller's label to edit directly.
        trans.GetComponent<EditNameDialogBean>().__rankname = myname;
        return trans;
    }
}
