/*
 * Runs the sign-in popup. Awake registers the singleton that each DailyAwardsUI cell reads and
 * sets the claimable day from saved progress. The claim click grants currSlotData, which the
 * current-day cell supplies. When Is360 is 1, the claim waits for PGIAPManager's login callback.
 */
using UnityEngine;

public class DailyAwardsUIControler : MonoBehaviour {
	
	public static DailyAwardsUIControler m_pIns;
	//能领取的天数
	public int whichDay = 0;
	//当天的当前领取状态和图片
	public Sprite currDay;
	//添加slot
	public SlotData currSlotData;
	
	public UILabel ReceiveButton;
	public GameObject CloseButton;
	
	void Awake(){
		m_pIns = this;
		if(!GameRunningData.Instance.DailyAwardsHasReceived) {
			// With Last_Award_Which 3, the claimable day is 4 if unclaimed and 3 if already
			// claimed.
			whichDay = GameRunningData.Instance.Last_Award_Which % 7 + 1;
		}else{
			whichDay = GameRunningData.Instance.Last_Award_Which % 7;
		}
	}
	 

	void OnEnable () {
		ReceiveButton.text = GameRunningData.Instance.DailyAwardsHasReceived ? "已领取" : "签到领取";
		CloseButton.SetActive(GameRunningData.Instance.DailyAwardsHasReceived);
		PGIAPManager.loginCallBack += LoginCallBack;
	}

	void OnDisable () {
		PGIAPManager.loginCallBack -= LoginCallBack;
	}

	//领取的点击
	public void OnDailyReceiveClick () {
		if (!GameRunningData.Instance.DailyAwardsHasReceived) {
			if (PGIAPManager.sharedInstance.Is360 == 1) {
				PGIAPManager.sharedInstance.Login();
				return;
			} else {
				LoginCallBack(true);
			}
		}
		this.gameObject.SetActive (false);
	} 

	//360登录回调
	public void LoginCallBack(bool result){
		// Only a successful result on an unclaimed day grants the reward; the flag stops a second
		// grant, and the panel closes either way.
		if (result && !GameRunningData.Instance.DailyAwardsHasReceived) {
			//领取后，后续步骤
			GameRunningData.Instance.DailyAwardsHasReceived = true;
			GameRunningData.Instance.Last_Award_Which ++;

			//真实奖励发放
			Item item = new Item (currSlotData);
			Util.GetItem (item.Type, item.ExtraData, item.Num, true);
			GameUIControler.m_pIns.RefreshGoldAndGem ();
			AudioManager.PlaySound (AudioManager.GainGemsFilePath, 0.1f);
		} 
		this.gameObject.SetActive (false);
	}
}
