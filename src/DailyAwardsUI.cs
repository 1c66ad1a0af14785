/*
 * Fills one day cell of the daily sign-in panel. It decides which day the cell shows, picks that
 * day's reward entry, then walks its children by name to set the claimed mark, the current-day
 * mark, the amount, the labels and the item icon. For the current day it hands the entry to
 * DailyAwardsUIControler, which grants it on claim.
 */
using UnityEngine;

public class DailyAwardsUI : MonoBehaviour {

	//获得奖励的日期
	public int Day = 0;
	//这一日的奖励
	private DailyAwardsData _slotData;
	
	void Start () {

		//当前的天数
		int which = GameRunningData.Instance.Last_Award_Which;
		// In the main menu, Day is derived from progress instead of the inspector value;
		// Last_Award_Which 3 gives Day 5 when unclaimed and Day 4 when claimed.
		if (Application.loadedLevelName.Equals ("MainMenu")) {
			//还没领取，则是下一个。已领取，要显示第一个
			if(!GameRunningData.Instance.DailyAwardsHasReceived) {
				Day = (GameRunningData.Instance.Last_Award_Which + 1) % 7 + 1;
			} else {
				Day = GameRunningData.Instance.Last_Award_Which % 7 + 1;
			}
		}
		//到第八个时，进入特殊的判断了。
		if (which >= 7) {
			_slotData = DataManager.DailyAwardsDatas.GetObject (Day + 7);
		}else{
			_slotData = DataManager.DailyAwardsDatas.GetObject (Day);
			//存在 角色/载具则取8+ ,存在 武器则取8+   包含 角色碎片/武器碎片 则取8+
			if(_slotData.Type == Item_Type.Character.GetHashCode()){
				if(Util.IsHaveHeroOrMech(_slotData.ExtraData)){
					_slotData = DataManager.DailyAwardsDatas.GetObject (Day + 7);
				}
			}else if(_slotData.Type == Item_Type.Weapon.GetHashCode()){
				if( Util.IsHaveWeapon(_slotData.ExtraData)){ 
					_slotData = DataManager.DailyAwardsDatas.GetObject (Day + 7);
				}
			}else if(_slotData.Type == Item_Type.WeaponFragment.GetHashCode()){
				int ID = FragmentUtils.GetFragmentBaseID(_slotData.ExtraData);
				if( Util.IsHaveWeapon(ID)) {
					_slotData = DataManager.DailyAwardsDatas.GetObject (Day + 7);
				}
			}else if(_slotData.Type == Item_Type.CharacterFragment.GetHashCode()){
				int ID = FragmentUtils.GetFragmentBaseID(_slotData.ExtraData);
				if( Util.IsHaveHeroOrMech(ID)) {
					_slotData = DataManager.DailyAwardsDatas.GetObject (Day + 7);
				}
			}
		}
		if (_slotData == null)
						return;
		foreach(Transform child in transform)
		{  
		   if (child.gameObject.name.Equals("Get")) {

				//领取秒杀图标
				child.gameObject.SetActive(DailyAwardsUIControler.m_pIns != null && DailyAwardsUIControler.m_pIns.whichDay > Day);

			} else if(child.gameObject.name.Equals("CurrDay")){
				//天数秒杀图标
				if(DailyAwardsUIControler.m_pIns != null && DailyAwardsUIControler.m_pIns.whichDay == Day){
					child.gameObject.SetActive(true);
					DailyAwardsUIControler.m_pIns.currSlotData = _slotData;
				}else{
					child.gameObject.SetActive(false);
				}

			} else if(child.gameObject.name.Equals("Count")){
				//数量标签
				child.gameObject.GetComponent<UILabel>().text = "x" + _slotData.Amount;
			} else if(child.gameObject.name.Equals("Text")){
				//进天数显示文字
				if(Application.loadedLevelName.Equals("MainMenu")){
					child.gameObject.GetComponent<UILabel>().text = string.Empty;
				}else{
					child.gameObject.GetComponent<UILabel>().text = string.Format(GlobalText.DailyAwardsTitle , Util.NumToString(Day));
				}
			} else if(child.gameObject.name.Equals("DayItem")){
			   //天数图标
				DailyAwardsItem item = new DailyAwardsItem(_slotData);
				item.InitUI(child , this.transform, 0);
			} else if(child.gameObject.name.Equals("Name")){
				//进主页显示奖励的文字
				if(Application.loadedLevelName.Equals("MainMenu")){
					child.gameObject.GetComponent<UILabel>().text = _slotData.Text;
				}else{
					child.gameObject.GetComponent<UILabel>().text = string.Empty;
				}
			}
		}
	}
}
