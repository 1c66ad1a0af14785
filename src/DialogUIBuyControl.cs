/*
 * Fills a gold or gem purchase dialog from a BuyData entry and wires its Ok button to a store
 * purchase through PGIAPManager, or starts the purchase at once without showing anything. is360,
 * silent and buyCallback are set on each ShowBuyGemsDialogNoXINSHOU call and read later by the
 * asynchronous callbacks, so a second call before a purchase completes overwrites them. On
 * success, the entry's gem and gold are granted, the dialog closes, the caller's callback runs and
 * any open currency displays are refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogUIBuyControl : DialogBean
{
    private BuyData _buydata;
    System.Action buyCallback;
    /// <summary>
    /// When true, the store item ID is the entry ID plus 10, and the success callback subtracts 10
    /// to find the entry again, e.g. entry 3 -&gt; item 13 -&gt; entry 3.
    /// </summary>
    bool is360 = false;
    /// <summary>
    /// True when no dialog was shown; in that case a failure closes the dialog before the failure
    /// message appears.
    /// </summary>
    bool silent = false;
    public Transform ShowBuyGemsDialogNoXINSHOU(bool show360,bool showDialog, BuyData _buydata, System.Action _buyCallback = null)
    {
        is360 = show360;
        silent = !showDialog;
        buyCallback = _buyCallback;
        if (showDialog) {
            //根据gem gold显示购买界面；
            if (_buydata.Gold > 0) {
                for (int i = 0; i < transform.childCount; i++) {
                    GameObject _gameObject = transform.GetChild(i).gameObject;
                    if (_gameObject.name.Equals("Label")) {
                        _gameObject.GetComponent<UILabel>().color = GlobalText.TipColor;
                        _gameObject.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Golds, _buydata.Price,_buydata.Gold);
                    } else if (_gameObject.name.Equals("Title")) {
                        _gameObject.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
                    } else if (_gameObject.name.Equals("Count")) {
                        _gameObject.GetComponent<UILabel>().text = "x" + _buydata.Gold;
                    } else if (_gameObject.name.Equals("Ok")) {
                        _gameObject.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding;

                        List<EventDelegate> onClick = _gameObject.GetComponent<UIButton>().onClick;
                        // Clearing first keeps handlers from an earlier showing from firing twice.
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate() {
                            // The lambda captures the parameter, not the field, and reads is360
                            // when clicked, not when wired.
                            PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id+(is360?10:0),new EventResultWithPayItem(CallbackBuySuccess), new EventResultWithPayItem(CallbackBuyFailed));
                        });
                    } else if (_gameObject.name.Equals("Ammo")) {
                        _gameObject.gameObject.SetActive(false);
                    } else if (_gameObject.name.Equals("Ammo2")) {
                        _gameObject.gameObject.SetActive(false);
                    }
                }
            } else {
                for (int i = 0; i < transform.childCount; i++) {
                    GameObject _gameObject = transform.GetChild(i).gameObject;
                    if (_gameObject.name.Equals("Label")) {
                        _gameObject.GetComponent<UILabel>().color = GlobalText.TipColor;
                        _gameObject.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, _buydata.Price, _buydata.Gem);
                    } else if (_gameObject.name.Equals("Title")) {
                        _gameObject.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
                    } else if (_gameObject.name.Equals("Count")) {
                        _gameObject.GetComponent<UILabel>().text = "x" + _buydata.Gem;
                    } else if (_gameObject.name.Equals("Ok")) {
                        _gameObject.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding;
                        List<EventDelegate> onClick = _gameObject.GetComponent<UIButton>().onClick;
                        onClick.Clear();
                        EventDelegate.Add(onClick, delegate() {
                            PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id+(is360?10:0),new EventResultWithPayItem(CallbackBuySuccess), new EventResultWithPayItem(CallbackBuyFailed));
                        });
                    } else if (_gameObject.name.Equals("Gem")) {
                        // Only the gem branch activates Gem; the ammo variants in DialogUIControl
                        // hide it again afterward.
                        _gameObject.gameObject.SetActive(true);
                    } else if (_gameObject.name.Equals("Ammo")) {
                        _gameObject.gameObject.SetActive(false);
                    } else if (_gameObject.name.Equals("Ammo2")) {
                        _gameObject.gameObject.SetActive(false);
                    }
                }
            }
        } else {
            // The dialog is moved out of view rather than closed, and null tells callers there is
            // nothing to customise.
            PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id + (is360 ? 10 : 0), new EventResultWithPayItem(CallbackBuySuccess),new EventResultWithPayItem(CallbackBuyFailed));
            OnCloseClick2();
            return null;
        }
		return transform;
    }

	/// <summary>
	/// Moves the panel back from OnCloseClick2's off-screen offset before closing normally.
	/// </summary>
	public override void OnCloseClick ()
	{
		transform.localPosition = Vector3.one;
		base.OnCloseClick();
	}

	public override void OnOkClick ()
	{
		transform.localPosition = Vector3.one;
		base.OnOkClick();
	}

	public void OnCloseClick2()
	{
		// Pushes the panel a million units along x without calling the base close.
		transform.localPosition = new Vector3(1000*1000,0,0);
	}
    private void CallbackBuySuccess(PayItem _item)
    {
        // Reverses the plus-10 offset applied when is360 was set.
        BuyData _data = DataManager.GetBuyDataByID(_item.index - (is360?10:0));
        if (_data != null)
        {
            if (is360)
            {
                // The 360More amounts are added on top of the entry's base gem and gold.
                Util.GetItem(Item_Type.Gem, 0, _data.Gem + _data.Gem360More, true);
                Util.GetItem(Item_Type.Gold, 0, _data.Gold + _data.Gold360More, true);
            }
            else
            {
                Util.GetItem(Item_Type.Gem, 0, _data.Gem, true);
                Util.GetItem(Item_Type.Gold, 0, _data.Gold, true);
            }
        }
        Debug.Log("CallbackBuySuccess:" + _item.Description());
        OnCloseClick();
        if (buyCallback != null)
        {
            buyCallback();
        }
        if (ShopUIControler.m_pIns != null)
        {
            ShopUIControler.m_pIns.RefreshGoldAndGem();
        }
        if (GameUIControler.m_pIns != null)
        {
            GameUIControler.m_pIns.RefreshGoldAndGem();
        }
        // Called with zero, so the amounts do not change here; Util.GetItem has already granted
        // them.
        if (BattleScene.Instance != null)
        {
            BattleScene.Instance.AddGem(0);
            BattleScene.Instance.AddGold(0);
        }
    }

    private void CallbackBuyFailed(PayItem _item)
    {
        // A dialog shown earlier is left for the user to close; only an off-screen one is closed
        // here.
        if (silent)
            OnCloseClick();
        DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
}
