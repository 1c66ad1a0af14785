/*
 * Runs a single pop-up that shows one gift offer at a time, choosing the page by name under
 * OtherTransform. Each Show* method loads a GiftData record, opens the page through Show, fills
 * its children by name and rewires the Ok button's click list. A click spends gems at once through
 * OnCanBuyGift or OnCanBuyHuangJinGift, opens a shop, or starts an in-app purchase. When gems are
 * short, CallbackBuyGiftSuccess credits the gem pack and then replays the stored buyCallback; the
 * real-money offers are granted in their own success callbacks. OnCloseClick hides the pop-up,
 * restores the time scale in the Battle scene and fires a one-shot closeCallback, and RefreshUI
 * redraws whatever gold, gem and shop views exist.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GiftUIControl:MonoBehaviour{
	/// <summary>
	/// Set in Awake; other classes reach the pop-up through Instance, so it is null until this
	/// object has awakened.
	/// </summary>
	private static GiftUIControl m_pIns;
	public static GiftUIControl Instance
	{
		get{return m_pIns;}
	}
	
	/// <summary>
	/// Records the placed scale as the tween's end value before hiding, so the open animation in
	/// Show grows toward the size the object was authored at; the object then stays inactive until
	/// Show.
	/// </summary>
	void Awake(){
		m_pIns=this;
		GetComponent<TweenScale>().to=transform.localScale;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Parent of the named gift pages; Show activates one of its children by name.
	/// </summary>
	public Transform OtherTransform;
	
	/// <summary>
	/// Pending completion for a gem-shortfall purchase: set just before BuyItemTrigger, then run
	/// and cleared in CallbackBuyGiftSuccess. Only one is held, so a later shortfall click replaces
	/// an earlier one.
	/// </summary>
	private Action buyCallback;
	/// <summary>
	/// One-shot action run by OnCloseClick; set by ShowFUHUO and ShowWUQI, and cleared before it is
	/// invoked.
	/// </summary>
	private Action closeCallback;
	
	/// <summary>
	/// Opens the pop-up at the origin for the page named other and returns that page. In the Battle
	/// scene it saves the current time scale into beforeTime and freezes time, which OnCloseClick
	/// restores.
	/// </summary>
	public Transform Show(string other)
	{
		if(Application.loadedLevelName.Equals("Battle")){
			beforeTime=Time.timeScale;
			Time.timeScale=0;
		}
		
		gameObject.SetActive(true);
		transform.localPosition=Vector3.zero;
		
		// With a dialog manager present, the shared depth counter is bumped and given to both
		// panel depth and sorting order, so this pop-up draws above dialogs opened before it.
		if(DialogUIControl.Instance!=null){
    	    DialogUIControl.currMaxDepth++;
    	    GetComponent<UIPanel>().depth=DialogUIControl.currMaxDepth;
			GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
		}
		
		// Rewinds and re-enables the open tween so every Show plays it from the start, even if an
		// earlier run was cut short.
		GetComponent<UITweener>().ResetToBeginning();
		GetComponent<UITweener>().enabled=true;
		
		// The page name goes to OtherTransform.SetChildActive, and the Transform it returns is
		// what every caller fills in.
		return OtherTransform.SetChildActive(other);
	}
	/// <summary>
	/// Order matters here: time is restored and the object hidden before closeCallback runs, so the
	/// callback sees a closed pop-up. The callback is copied and cleared first, so a close made
	/// from inside it does not run it again.
	/// </summary>
	public void OnCloseClick(){
		if(Application.loadedLevelName.Equals("Battle")){
			Time.timeScale=beforeTime;
		}
		
		
		gameObject.SetActive(false);
		if(closeCallback!=null){
			Action callback=closeCallback;
			closeCallback=null;
			callback();
		}

		// A pending main-menu exit is carried out only after the pop-up is gone.
		if(MainmenuUIControler.m_pIns !=null && MainmenuUIControler.m_pIns.ExitFlag){
			MainmenuUIControler.m_pIns.Invoke_Exit();
		}
    }
	
	/// <summary>
	/// Gem-priced offer from gift record 5. The Ok label reflects the balance at show time, while
	/// the click handler checks the balance again when pressed.
	/// </summary>
	public Transform ShowFUB(){
		GiftData _fubenData = DataManager.GiftDatas.GetObject(5);
		Transform uiTransform=Show("FUBEN");
		uiTransform.GetComponent<Gift>().Show(_fubenData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					if(GameRunningData.Instance.GemSize>=_fubenData.PriceGem){
						child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiLingqu;
					}else{
						child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiGouMai;
					}
				}
				
				// Clearing first keeps a single handler per button, since the same page object is
				// reused by later Show calls.
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_fubenData.TalkingDataID);
					// With enough gems they are spent now. Otherwise, a MobileType of 100 opens
					// the shop. Any other value buys a gem pack through PGIAPManager and parks the
					// gift in buyCallback, so CallbackBuyGiftSuccess can finish it once the gems
					// arrive.
					if(GameRunningData.Instance.GemSize>=_fubenData.PriceGem){
						OnCanBuyGift(_fubenData);
					}else
					{
						if(PGIAPManager.sharedInstance.MobileType==100){
							IOSShowShop();
						}else{
							buyCallback=()=>{
								OnCanBuyGift(_fubenData);
							};
							// Looks up the buy record matching the gem price; its Id is the
							// product handed to BuyItemTrigger.
							BuyData item=Util.GetBuyDataByGoldOrGem(0,_fubenData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(item.Id,CallbackBuyGiftSuccess,CallbackBuyGiftFailed);
						}
					}
				}));
			}
		}
		return uiTransform;
	}
	
	/// <summary>
	/// Can refill an existing page instead of opening one. With DAOJV passed in, Show is skipped,
	/// change stays false and the Ok label uses the plain Lingqu or GouMai texts rather than the
	/// Liji variants.
	/// </summary>
	public Transform ShowDAOJV(Transform DAOJV = null){
		GiftData _daojvData = DataManager.GiftDatas.GetObject(3);
		
		bool change=false;
		if(DAOJV == null)
		{
			DAOJV = Show("DAOJV");
			change=true;
		}
		DAOJV.GetComponent<Gift>().Show(_daojvData);
		
		for(int i=0;i<DAOJV.childCount;i++){
			GameObject child_i=DAOJV.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					if(GameRunningData.Instance.GemSize>=_daojvData.PriceGem){
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiLingqu:GlobalText.Lingqu;
					}else{
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiGouMai:GlobalText.GouMai;
					}
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_daojvData.TalkingDataID);
					if(GameRunningData.Instance.GemSize>=_daojvData.PriceGem){
						OnCanBuyGift(_daojvData);
					}else
					{
						if(PGIAPManager.sharedInstance.MobileType==100){
							IOSShowShop();
						}else{
							buyCallback=()=>{
								OnCanBuyGift(_daojvData);
							};
							BuyData item=Util.GetBuyDataByGoldOrGem(0,_daojvData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(item.Id,CallbackBuyGiftSuccess,CallbackBuyGiftFailed);
						}
					}
				}));
			}
		}
		return DAOJV;
	}
	
	/// <summary>
	/// Starter offer paid with real money. The record is 20 when MobileType is 100 and 1 otherwise,
	/// or 1 when no PGIAPManager exists; CallbackBuyXinShouGiftSuccess picks its record by the same
	/// rule.
	/// </summary>
	public Transform ShowXINSHOU(){
		int mobile=1;
		if(PGIAPManager.sharedInstance!=null){
			mobile=PGIAPManager.sharedInstance.MobileType;
		}
		
		GiftData _xinshouData = null;
		if(mobile == 100){	
			_xinshouData = DataManager.GiftDatas.GetObject(20);
		}else{
			_xinshouData = DataManager.GiftDatas.GetObject(1);
		}
		// Buy record 9 supplies the gem count and prices. Gift1Text is treated as a format string
		// whose placeholder receives the gem count, so a Gem of 300 turns {0} into 300, and
		// Gift1Amount is set to that count. Both writes go into the object returned by GiftDatas.
		BuyData priceData=DataManager.GetBuyDataByID(9);
		_xinshouData.Gift1Text = string.Format(_xinshouData.Gift1Text,priceData.Gem.ToString());
		_xinshouData.Gift1Amount = priceData.Gem;
		
		Transform uiTransform=Show("XINSHOU");
		uiTransform.GetComponent<Gift>().Show(_xinshouData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponent<IOSBuyButton>()!=null)
				{
					child_i.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice, priceData.Price), GlobalText.LijiGouMai);
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				// No gem check here: the click always buys product 9, and the reward is granted
				// only in CallbackBuyXinShouGiftSuccess.
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_xinshouData.TalkingDataID);
					PGIAPManager.sharedInstance.BuyItemTrigger(9,CallbackBuyXinShouGiftSuccess,CallbackBuyGiftFailed);
				}));
			}else if(child_i.name.Equals("Tips"))
			{
				child_i.GetComponent<UILabel>().text = string.Format(GlobalText.XinshouText, priceData.Price.ToString());
				child_i.GetComponent<UILabel>().color = GlobalText.TipColor;
			}else if(child_i.name.Equals("Price"))
			{
				// Price holds two labels, Original_Price and Present_Price, both formatted through
				// GlobalText.BuyPrice.
				child_i.transform.FindChild("Original_Price").GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, priceData.Original_Price.ToString());
				child_i.transform.FindChild("Present_Price").GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, priceData.Price.ToString());
			}
			else if(child_i.name.Equals("Text4"))
			{
				child_i.GetComponent<UILabel>().text = string.Format(_xinshouData.Text4, priceData.Price.ToString());
			}
		}
		return uiTransform;
	}
	/// <summary>
	/// Claim of record 8. The click goes straight to OnCanBuyGift, which still compares gems with
	/// PriceGem and skips the Finish_GiftIAP report when the record's Id is 8.
	/// </summary>
	public Transform ShowXINREN(){
		GiftData _xinrenData = DataManager.GiftDatas.GetObject(8);
		Transform uiTransform=Show("XINREN");
		uiTransform.GetComponent<Gift>().Show(_xinrenData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiLingqu;
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_xinrenData.TalkingDataID);
					OnCanBuyGift(_xinrenData);
				}));
			}
		}
		return uiTransform;
	}
	
	/// <summary>
	/// Offer paid through product 19, with prices taken from buy record 11.
	/// </summary>
	public Transform ShowZHOUMO(){
		GiftData _zhoumoData = DataManager.GiftDatas.GetObject(19);
		BuyData priceData=DataManager.GetBuyDataByID(11);
		
		// Gem360More is split out of the total. Gift1Text shows Gem minus Gem360More and Text2
		// shows Gem360More, so Gem 500 and Gem360More 200 give 300 and 200, while Gift1Amount
		// stays the full 500.
		int totalGem=priceData.Gem;
		int pureGem=priceData.Gem360More;
		_zhoumoData.Gift1Text = string.Format(_zhoumoData.Gift1Text,(totalGem-pureGem).ToString());
		_zhoumoData.Gift1Amount = priceData.Gem;
		_zhoumoData.Text2 = string.Format(_zhoumoData.Text2, pureGem.ToString());
		
		Transform uiTransform=Show("ZHOUMO");
		uiTransform.GetComponent<Gift>().Show(_zhoumoData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponent<IOSBuyButton>()!=null)
				{
					child_i.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice, priceData.Price), GlobalText.LijiGouMai);
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_zhoumoData.TalkingDataID);
					PGIAPManager.sharedInstance.BuyItemTrigger(19,CallbackBuyZhouMoGiftSuccess,CallbackBuyGiftFailed);
				}));
			}else if(child_i.name.Equals("Tips")){
				child_i.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, priceData.Price.ToString());
				child_i.GetComponent<UILabel>().color = GlobalText.TipColor;
			}
		}
		return uiTransform;
	}
	
	/// <summary>
	/// Claim of record 18; unlike every other handler here, this one sends no Click_GiftIAP report.
	/// OnCanBuyGift saves the Summer flag when the record's Type is 9.
	/// </summary>
	public Transform ShowSHUJIA(){
		GiftData _shujiaData = DataManager.GiftDatas.GetObject(18);
		Transform uiTransform=Show("SHUJIA");
		uiTransform.GetComponent<Gift>().Show(_shujiaData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiLingqu;
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					OnCanBuyGift(_shujiaData);
				}));
			}
		}
		return uiTransform;
	}
	
	/// <summary>
	/// Time scale captured by Show in the Battle scene and restored by OnCloseClick.
	/// </summary>
	private float beforeTime;
	/// <summary>
	/// Set only by ShowWUQI. A value of zero shows Text3 and lets a Type 4 gift take the
	/// resurrection path in OnCanBuyGift.
	/// </summary>
	private int isFuHuo=0;
	/// <summary>
	/// Record 7 offer shown together with a close action. When the bought record's Id is 7,
	/// OnCanBuyGift discards that action and calls BattleScene's resurrection success instead, so
	/// _closeCallback runs only when the pop-up closes by other means.
	/// </summary>
	public Transform ShowFUHUO(Action _closeCallback){
		closeCallback=_closeCallback;
		GiftData _fuhuoData = DataManager.GiftDatas.GetObject(7);
		Transform uiTransform=Show("FUHUO");
		uiTransform.GetComponent<Gift>().Show(_fuhuoData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					if(GameRunningData.Instance.GemSize >= _fuhuoData.PriceGem){
						child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiLingqu;
					}else{
						child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiGouMai;
					}
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_fuhuoData.TalkingDataID);
					if(GameRunningData.Instance.GemSize>=_fuhuoData.PriceGem){
						OnCanBuyGift(_fuhuoData);
					}else
					{
						if(PGIAPManager.sharedInstance.MobileType==100){
							IOSShowShop();
						}else{
							buyCallback=()=>{
								OnCanBuyGift(_fuhuoData);
							};
							BuyData item=Util.GetBuyDataByGoldOrGem(0,_fuhuoData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(item.Id,CallbackBuyGiftSuccess,CallbackBuyGiftFailed);
						}
					}
				}));
			}
		}
		return uiTransform;
	}
	
	/// <summary>
	/// Weapon offer whose record comes from the caller. Gift1ExtraData is the weapon ID, and its
	/// name overwrites Gift1Text on the passed record. closeCallback is replaced even with null,
	/// which drops any action left by an earlier Show.
	/// </summary>
	public Transform ShowWUQI(GiftData _wuqiData,int _isFuHuo,Action _closeCallback=null){
		closeCallback=_closeCallback;
		isFuHuo=_isFuHuo;
		
		WeaponData weapon=DataManager.Weapons.GetObject(_wuqiData.Gift1ExtraData);
		_wuqiData.Gift1Text=weapon.Name;
		Transform uiTransform=Show("WUQI");
		uiTransform.GetComponent<Gift>().Show(_wuqiData);
		
		for(int i=0;i<uiTransform.childCount;i++){
			GameObject child_i=uiTransform.GetChild(i).gameObject;
			if(child_i.name.Equals("Weapon"))
			{
				child_i.GetComponent<UILabel>().text=_wuqiData.Gift1Text;
				// Root is emptied before a fresh icon is instantiated, so repeated shows do not
				// stack icons; each icon sprite is then raised 2 depth steps above its prefab
				// value.
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				Transform icon=(GameObject.Instantiate(weapon.IconPrefab) as GameObject).transform;
				root.AttachChild(icon);
				foreach(UI2DSprite sprite in icon.GetComponentsInChildren<UI2DSprite>()){
					sprite.depth+=2;
				}
			}else if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					if(GameRunningData.Instance.GemSize>=_wuqiData.PriceGem){
						child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiLingqu;
					}else{
						child_i.GetComponentInChildren<UILabel>().text=GlobalText.LijiGouMai;
					}
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_wuqiData.TalkingDataID);
					if(GameRunningData.Instance.GemSize>=_wuqiData.PriceGem){
						OnCanBuyGift(_wuqiData);
					}else{
						if(PGIAPManager.sharedInstance.MobileType==100){
							IOSShowShop();
						}else{
							buyCallback=()=>{
								OnCanBuyGift(_wuqiData);
							};
							BuyData item=Util.GetBuyDataByGoldOrGem(0,_wuqiData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(item.Id,CallbackBuyGiftSuccess,CallbackBuyGiftFailed);
						}
					}
				}));
			}else if(child_i.name.Equals("Text3"))
			{
				// Text3 is blanked when the offer was opened with a nonzero isFuHuo.
				if(isFuHuo==0){
					child_i.GetComponent<UILabel>().text=_wuqiData.Text3.ToString();
				}else{
					child_i.GetComponent<UILabel>().text=string.Empty;
				}
			}
		}
		return uiTransform;
	}
	
	/// <summary>
	/// Bundle of a weapon (Gift1ExtraData) and a hero (Gift2ExtraData), whose names replace
	/// Gift1Text and Gift2Text. Passing CHAOZHI refills an existing page with change false: that
	/// skips Show, uses the plain Ok texts and shows the hero's static head instead of the animated
	/// figure.
	/// </summary>
	public Transform ShowCHAOZHI(GiftData giftData,Transform CHAOZHI = null){
		bool change=false;
		WeaponData weapon=DataManager.Weapons.GetObject(giftData.Gift1ExtraData);
		HeroData hero=DataManager.Heroes.GetObject(giftData.Gift2ExtraData);
		giftData.Gift1Text=weapon.Name;
		giftData.Gift2Text=hero.Name;
		
		
		if(CHAOZHI == null)
		{
			CHAOZHI = Show("CHAOZHI");
			change=true;
		}
		
		CHAOZHI.GetComponent<Gift>().Show(giftData);
		
		for(int i=0;i<CHAOZHI.childCount;i++){
			GameObject child_i=CHAOZHI.GetChild(i).gameObject;
			if(child_i.name.Equals("Weapon"))
			{
				child_i.GetComponent<UILabel>().text=giftData.Gift1Text;
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				Transform icon=(GameObject.Instantiate(weapon.IconPrefab) as GameObject).transform;
				root.AttachChild(icon);
				foreach(UI2DSprite sprite in icon.GetComponentsInChildren<UI2DSprite>()){
					sprite.depth+=2;
				}
			}else if(child_i.name.Equals("Hero"))
			{
				child_i.GetComponent<UILabel>().text=giftData.Gift2Text;
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				// Animated preview: the hero prefab is borrowed from PoolManager, its update logic
				// is switched off with ignoreUpdate, and it is armed with its favourite weapon.
				if(change){
					Transform prefab=PoolManager.Instance.BorrowResource(hero.PrefabPath).transform;
					root.AttachChild(prefab);
					Hero script=prefab.GetComponent<Hero>();
					script.ignoreUpdate=true;
					script.AttachWeapon(hero.FavoriteWeaponID,0);
					
					// Every sprite moves to the DialogUI sorting layer. With a dialog manager they
					// share a freshly bumped currMaxDepth; otherwise they take this panel's
					// sortingOrder plus 1. Their color is set to opaque black.
					if(DialogUIControl.Instance!=null){
						DialogUIControl.currMaxDepth++;
					}
					
					foreach(SpriteRenderer sprite in prefab.GetComponentsInChildren<SpriteRenderer>()){
						sprite.sortingLayerName="DialogUI";
						if(DialogUIControl.Instance!=null){
							sprite.sortingOrder=DialogUIControl.currMaxDepth;
						}else{
							sprite.sortingOrder=GetComponent<UIPanel>().sortingOrder+1;
						}
						sprite.color=new Color(0f,0f,0f,1f);
					}
					
					// The animator's weaponType comes from the favourite weapon's AnimType, and
					// any BoxCollider2D on the prefab is switched off.
					Animator _animator=prefab.GetComponentInChildren<Animator>();
					_animator.speed=1.0f;
					_animator.SetInteger("weaponType",DataManager.Weapons.GetObject(hero.FavoriteWeaponID).AnimType);
					BoxCollider2D collider=prefab.GetComponent<BoxCollider2D>();
					if(collider!=null){
						collider.enabled=false;
					}
				}else{
					Transform head=(GameObject.Instantiate(hero.HeadPrefab) as GameObject).transform;
					root.AttachChild(head);
					foreach(UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>()){
						sprite.depth+=2;
					}
				}
			}else if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					if(GameRunningData.Instance.GemSize>=giftData.PriceGem){
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiLingqu:GlobalText.Lingqu;
					}else{
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiGouMai:GlobalText.GouMai;
					}
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(giftData.TalkingDataID);
					if(GameRunningData.Instance.GemSize>=giftData.PriceGem){
						OnCanBuyGift(giftData);
					}else{
						if(PGIAPManager.sharedInstance.MobileType==100){
							IOSShowShop();
						}else{
							buyCallback=()=>{
								OnCanBuyGift(giftData);
							};
							BuyData item=Util.GetBuyDataByGoldOrGem(0,giftData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(item.Id,CallbackBuyGiftSuccess,CallbackBuyGiftFailed);
						}
					}
				}));
			}
		}
		return CHAOZHI;
	}
	/// <summary>
	/// True when any of the four items in record 6 is not yet owned. Gift1Type and Gift1ExtraData
	/// are checked as weapon IDs and Gift2Type and Gift2ExtraData as hero or mech IDs, matching how
	/// ShowHUANGJIN prices them.
	/// </summary>
	public static bool HuangJinCanBuy(){
		GiftData giftData=DataManager.GiftDatas.GetObject(6);
		if(!Util.IsHaveWeapon(giftData.Gift1Type)){
			return true;
		}
		if(!Util.IsHaveWeapon(giftData.Gift1ExtraData)){
			return true;
		}
		if(!Util.IsHaveHeroOrMech(giftData.Gift2Type)){
			return true;
		}
		if(!Util.IsHaveHeroOrMech(giftData.Gift2ExtraData)){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Bundle of two weapons and two heroes from record 6, priced only for the items not yet owned.
	/// </summary>
	public Transform ShowHUANGJIN(Transform HUANGJIN = null){
		GiftData _huangjinData = DataManager.GiftDatas.GetObject(6);
		WeaponData weapon1=DataManager.Weapons.GetObject(_huangjinData.Gift1Type);
		WeaponData weapon2=DataManager.Weapons.GetObject(_huangjinData.Gift1ExtraData);
		HeroData hero1=DataManager.Heroes.GetObject(_huangjinData.Gift2Type);
		HeroData hero2=DataManager.Heroes.GetObject(_huangjinData.Gift2ExtraData);
		// Each missing item adds a fixed amount: 200, 490, 380 or 600. The sum is scaled by 0.8
		// and 0.6, truncated and clamped to 0..580. With all four missing, 1670 gives about 801
		// and is capped at 580; with only the second weapon missing, 490 gives about 235.
		int totalPrice=0;
		if(!Util.IsHaveWeapon(_huangjinData.Gift1Type)){
			totalPrice+=200;
		}
		if(!Util.IsHaveWeapon(_huangjinData.Gift1ExtraData)){
			totalPrice+=490;
		}
		if(!Util.IsHaveHeroOrMech(_huangjinData.Gift2Type)){
			totalPrice+=380;
		}
		if(!Util.IsHaveHeroOrMech(_huangjinData.Gift2ExtraData)){
			totalPrice+=600;
		}
		
		// PriceGem is written back into the record object, so the click handler and
		// OnCanBuyHuangJinGift charge this computed value.
		_huangjinData.PriceGem=Mathf.Clamp((int)(totalPrice*0.8f*0.6f),0,580);
		bool change=false;
		
		// With no page passed and nothing missing, the method returns null without opening the
		// pop-up, so callers must handle a null result.
		if(HUANGJIN==null){
			if(totalPrice<=0){
				return null;
			}
			
			HUANGJIN = Show("HUANGJIN");
			change=true;
		}
		
		HUANGJIN.GetComponent<Gift>().Show(_huangjinData);
		
		for(int i=0;i<HUANGJIN.childCount;i++){
			GameObject child_i=HUANGJIN.GetChild(i).gameObject;
			if(child_i.name.Equals("Weapon1"))
			{
				child_i.GetComponent<UILabel>().text=weapon1.Name;
				// The Own marker under each item is shown only when that item is already held.
				child_i.transform.FindChild("Own").gameObject.SetActive(Util.IsHaveWeapon(weapon1.Id));
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				Transform icon=(GameObject.Instantiate(weapon1.IconPrefab) as GameObject).transform;
				root.AttachChild(icon);
				foreach(UI2DSprite sprite in icon.GetComponentsInChildren<UI2DSprite>()){
					sprite.depth+=3;
				}
			}
			if(child_i.name.Equals("Weapon2"))
			{
				child_i.GetComponent<UILabel>().text=weapon2.Name;
				child_i.transform.FindChild("Own").gameObject.SetActive(Util.IsHaveWeapon(weapon2.Id));
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				Transform icon=(GameObject.Instantiate(weapon2.IconPrefab) as GameObject).transform;
				root.AttachChild(icon);
				foreach(UI2DSprite sprite in icon.GetComponentsInChildren<UI2DSprite>()){
					sprite.depth+=3;
				}
			}else if(child_i.name.Equals("Hero1"))
			{
				child_i.GetComponent<UILabel>().text=hero1.Name;
				child_i.transform.FindChild("Own").gameObject.SetActive(Util.IsHaveHeroOrMech(hero1.Id));
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				Transform head=(GameObject.Instantiate(hero1.HeadPrefab) as GameObject).transform;
				root.AttachChild(head);
				foreach(UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>()){
					sprite.depth+=3;
				}
			}
			else if(child_i.name.Equals("Hero2"))
			{
				child_i.GetComponent<UILabel>().text=hero2.Name;
				child_i.transform.FindChild("Own").gameObject.SetActive(Util.IsHaveHeroOrMech(hero2.Id));
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				Transform head=(GameObject.Instantiate(hero2.HeadPrefab) as GameObject).transform;
				root.AttachChild(head);
				foreach(UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>()){
					sprite.depth+=3;
				}
			}
			else if(child_i.name.Equals("Hero"))
			{
				Transform root=child_i.transform.FindChild("Root");
				root.DestroyAllChild();
				
				// As in ShowCHAOZHI, only a fresh page gets the pooled animated hero, here armed
				// with the second weapon; sprites named Shadow are hidden.
				if(change){
					Transform prefab=PoolManager.Instance.BorrowResource(hero2.PrefabPath).transform;
					root.AttachChild(prefab);
					Hero script=prefab.GetComponent<Hero>();
					script.ignoreUpdate=true;
					script.AttachWeapon(weapon2.Id,0);
					
					if(DialogUIControl.Instance!=null){
						DialogUIControl.currMaxDepth++;
					}
					
					foreach(SpriteRenderer sprite in prefab.GetComponentsInChildren<SpriteRenderer>()){
						sprite.sortingLayerName="DialogUI";
						if(DialogUIControl.Instance!=null){
							sprite.sortingOrder=DialogUIControl.currMaxDepth;
						}else{
							sprite.sortingOrder=GetComponent<UIPanel>().sortingOrder+1;
						}
						
						if(sprite.gameObject.name.Equals("Shadow"))
						{
							sprite.gameObject.SetActive(false);
						}
					}
					
					Animator _animator=prefab.GetComponentInChildren<Animator>();
					_animator.speed=1.0f;
					_animator.SetInteger("weaponType",DataManager.Weapons.GetObject(weapon2.Id).AnimType);
					BoxCollider2D collider=prefab.GetComponent<BoxCollider2D>();
					if(collider!=null){
						collider.enabled=false;
					}
				}else{
					Transform head=(GameObject.Instantiate(hero2.HeadPrefab) as GameObject).transform;
					root.AttachChild(head);
					foreach(UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>()){
						sprite.depth+=3;
					}
				}
			}else if(child_i.name.Equals("Price"))
			{
				// The price label hides when the computed price is 0.
				child_i.SetActive(_huangjinData.PriceGem>0);
				child_i.GetComponent<UILabel>().text=_huangjinData.PriceGem.ToString();
			}else if(child_i.name.Equals("Ok"))
			{
				if(child_i.GetComponentInChildren<UILabel>()!=null)
				{
					// A price of 0 shows LijiLingqu on a fresh page or YongYou on a refill.
					// Otherwise, gems compared with the price pick the claim or the buy text.
					if(_huangjinData.PriceGem<=0){
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiLingqu:GlobalText.YongYou;
					}else if(GameRunningData.Instance.GemSize>=_huangjinData.PriceGem){
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiLingqu:GlobalText.Lingqu;
					}else{
						child_i.GetComponentInChildren<UILabel>().text=change?GlobalText.LijiGouMai:GlobalText.GouMai;
					}
				}
				
				List<EventDelegate> onClick=child_i.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick,new EventDelegate.Callback(()=>{
					CollectInfoManager.Click_GiftIAP(_huangjinData.TalkingDataID);
					if(GameRunningData.Instance.GemSize>=_huangjinData.PriceGem){
						OnCanBuyHuangJinGift(_huangjinData);
					}else{
						if(PGIAPManager.sharedInstance.MobileType==100){
							IOSShowShop();
						}else{
							buyCallback=()=>{
								OnCanBuyHuangJinGift(_huangjinData);
							};
							BuyData item=Util.GetBuyDataByGoldOrGem(0,_huangjinData.PriceGem);
							PGIAPManager.sharedInstance.BuyItemTrigger(item.Id,CallbackBuyGiftSuccess,CallbackBuyGiftFailed);
						}
					}
				}));
			}
		}
		return HUANGJIN;
	}
	
	
	/// <summary>
	/// Redraws every currency and item view that exists, checking each manager for null first so
	/// the method works in any scene. In battle, 0 gold and 0 gems are added, which leaves the
	/// totals unchanged.
	/// </summary>
	private void RefreshUI(){
		if(BattleScene.Instance!=null){
        	BattleScene.Instance.AddGold(0);
        	BattleScene.Instance.AddGem(0);
			BattleUIController.Instance.Medical_BuyItem.RefreshUI();
			BattleUIController.Instance.Grenades_BuyItem.RefreshUI();
		}
		
		if(ShopUIControler.m_pIns!=null){
			ShopUIControler.m_pIns.RefreshGoldAndGem();
		}
		
		if(GameUIControler.m_pIns!=null)
        {
            GameUIControler.m_pIns.RefreshGoldAndGem();
            GameUIControler.m_pIns.m_QuestUIControler.RefreshDaojv();
        }
		
		// The weapon panel's init flag is cleared. A visible hero panel whose flag is set is
		// rebuilt now through OnEnable, and one whose flag is unset is rebuilt by
		// RefreshShopUIDelay after 2 seconds; a hidden hero panel only has its flag cleared.
		if(ShopUIControler.m_pIns!=null){
			ShopUIControler.m_pIns.m_PanelWeapon.InitWeaponFlag=false;
			if(ShopUIControler.m_pIns.m_PanelHero.gameObject.activeSelf){
				if(ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag){
					ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag=false;
					ShopUIControler.m_pIns.m_PanelHero.OnEnable();
				}else{
					Invoke("RefreshShopUIDelay",2f);
				}
			}else{
				ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag=false;
			}
		}
	}
	
	/// <summary>
	/// Invoked by name from RefreshUI; it expects ShopUIControler.m_pIns to still exist when it
	/// fires.
	/// </summary>
	private void RefreshShopUIDelay(){
		ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag=false;
		ShopUIControler.m_pIns.m_PanelHero.OnEnable();
	}
	
	
	/// <summary>
	/// With enough gems, the pop-up closes, PriceGem is deducted and record 6's four items are
	/// granted by ID, weapons first and then characters. When gems fall short nothing is granted,
	/// but the refresh and icon updates below still run.
	/// </summary>
	private void OnCanBuyHuangJinGift(GiftData _huangjinData){
		Debug.Log(_huangjinData.Id+_huangjinData.Name+string.Empty);
		if(GameRunningData.Instance.GemSize >= _huangjinData.PriceGem){
			OnCloseClick();
			GameRunningData.Instance.GemSize-=_huangjinData.PriceGem;
			Util.GetItem(Item_Type.Weapon,_huangjinData.Gift1Type,1);
			Util.GetItem(Item_Type.Weapon,_huangjinData.Gift1ExtraData,1);
			Util.GetItem(Item_Type.Character,_huangjinData.Gift2Type,1);
			Util.GetItem(Item_Type.Character,_huangjinData.Gift2ExtraData,1);
			CollectInfoManager.Finish_GiftIAP(_huangjinData.TalkingDataID);
		}
		
		RefreshUI();

		if(MainmenuUIControler.m_pIns!=null){
			if(MainmenuUIControler.m_pIns.ExitFlag){
				MainmenuUIControler.m_pIns.Invoke_Exit();
			}
			MainmenuUIControler.m_pIns.m_GoldIcon.Show(false);
			MainmenuUIControler.m_pIns.m_BattleIcon.Init();
		}
		if(GameUIControler.m_pIns!=null){
			GameUIControler.m_pIns.m_GoldIcon.Show(false);
			GameUIControler.m_pIns.m_BattleIcon.Init();
		}
		// GiftUIControler is a separate class; its Refresh is scheduled 1 second later.
		if(GiftUIControler.m_pIns!=null){
			GiftUIControler.m_pIns.Invoke("Refresh",1.0f);
		}
	}
	
	/// <summary>
	/// Common grant path for gem-priced and free gifts. It re-checks the balance because a deferred
	/// buyCallback can run long after the click. Gift1 and Gift2 use their ExtraData as item IDs,
	/// while Gift3 always passes 0.
	/// </summary>
	private void OnCanBuyGift(GiftData _giftData){
		if(GameRunningData.Instance.GemSize >= _giftData.PriceGem){
			// Record Id 7, or a Type 4 gift opened with isFuHuo 0, takes the resurrection path:
			// closeCallback is cleared before closing so it cannot fire, and BattleScene handles
			// the revival. BattleScene.Instance must exist on this path.
			if(_giftData.Id == 7 || (_giftData.Type == 4 && isFuHuo == 0))
			{
				closeCallback=null;
				OnCloseClick();
				BattleScene.Instance.CallbackBuyRseurrectionSuccess(null);
			}else{
				OnCloseClick();	
			}
			GameRunningData.Instance.GemSize-=_giftData.PriceGem;
			Util.GetItem((Item_Type)_giftData.Gift1Type,_giftData.Gift1ExtraData,_giftData.Gift1Amount);
			Util.GetItem((Item_Type)_giftData.Gift2Type,_giftData.Gift2ExtraData,_giftData.Gift2Amount);
			Util.GetItem((Item_Type)_giftData.Gift3Type,0,_giftData.Gift3Amount);
			if(_giftData.Id!=8){
				CollectInfoManager.Finish_GiftIAP(_giftData.TalkingDataID);
			}
		}
		
		// The follow-ups from here on run whether or not the gems sufficed.
		if(_giftData.Id == 5 && MapUIControler.m_pIns != null)
		{
			MapUIControler.m_pIns.RefreshTJLSize();
		}
		
		// Type 9 stores Summer as Receive and hides the main-menu summer icon.
		if(_giftData.Type == 9){
			GameRunningData.SaveData("Summer","Receive");
			if(MainmenuUIControler.m_pIns!=null){
				MainmenuUIControler.m_pIns.m_SummerIcon.Show(false);
			}
		}
		
		RefreshUI();
		
		if(GiftUIControler.m_pIns!=null){
			// Type 2 and 3 gifts schedule the gift list's Refresh 2 seconds later.
			if(_giftData.Type == 2 || _giftData.Type == 3)
			{
				GiftUIControler.m_pIns.Invoke("Refresh",2.0f);
			}
		}
	}
	
	/// <summary>
	/// In the Level scene, the in-game shop opens, both quest panels are hidden and the pop-up
	/// closes. In any other scene, the Shop dialog opens and this pop-up stays open, which needs
	/// DialogUIControl.Instance to be present.
	/// </summary>
	private void IOSShowShop(){
		if(Application.loadedLevelName.Equals("Level")){
			if(GameUIControler.m_pIns !=null){
				GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopBuy();
				GameUIControler.m_pIns.m_QuestUIControler.gameObject.SetActive(false);
				GameUIControler.m_pIns.m_QuestTJLUIControler.gameObject.SetActive(false);
			}
			OnCloseClick();
		}else{
			DialogUIControl.Instance.Show("Shop");
		}
	}
	
	
	/// <summary>
	/// Reward for product 19 after payment, with no gem deduction. It marks Weekend as received,
	/// hides both weekend icons, reports completion, closes the pop-up and grants record 19's three
	/// items.
	/// </summary>
	private void CallbackBuyZhouMoGiftSuccess(PayItem _item){
		GameRunningData.SaveData("Weekend","Receive");
		
		if(MainmenuUIControler.m_pIns!=null){
			MainmenuUIControler.m_pIns.m_WeekendIcon.Show(false);
		}
		if(GameUIControler.m_pIns!=null){
			GameUIControler.m_pIns.m_WeekendIcon.Show(false);
		}
		GiftData _giftData=DataManager.GiftDatas.GetObject(19);
		CollectInfoManager.Finish_GiftIAP(_giftData.TalkingDataID);
		OnCloseClick();
		Util.GetItem((Item_Type)_giftData.Gift1Type,_giftData.Gift1ExtraData,_giftData.Gift1Amount);
		Util.GetItem((Item_Type)_giftData.Gift2Type,0,_giftData.Gift2Amount);
		Util.GetItem((Item_Type)_giftData.Gift3Type,0,_giftData.Gift3Amount);
		RefreshUI();
	}
	
	/// <summary>
	/// Reward for product 9. LuckyGiftIsBuy is set first, and the record is chosen by the same
	/// MobileType rule as in ShowXINSHOU.
	/// </summary>
	private void CallbackBuyXinShouGiftSuccess(PayItem _item){
		GameRunningData.Instance.LuckyGiftIsBuy=true;
		int mobile=1;
		if(PGIAPManager.sharedInstance!=null){
			mobile=PGIAPManager.sharedInstance.MobileType;
		}
		
		GiftData _giftData=null;
		if(mobile == 100)
		{
			_giftData = DataManager.GiftDatas.GetObject(20);
		}else{
			_giftData = DataManager.GiftDatas.GetObject(1);
		}
		
		CollectInfoManager.Finish_GiftIAP(_giftData.TalkingDataID);
		OnCloseClick();
		Util.GetItem((Item_Type)_giftData.Gift1Type,_giftData.Gift1ExtraData,_giftData.Gift1Amount);
		Util.GetItem((Item_Type)_giftData.Gift2Type,0,_giftData.Gift2Amount);
		Util.GetItem((Item_Type)_giftData.Gift3Type,0,_giftData.Gift3Amount);
		RefreshUI();
		
		if(MainmenuUIControler.m_pIns!=null){
			if(MainmenuUIControler.m_pIns.ExitFlag){
				MainmenuUIControler.m_pIns.Invoke_Exit();
			}
			MainmenuUIControler.m_pIns.m_Beginner.Show(false);
			// Init on the gold icon returns a bool, and the battle icon is initialised only when
			// that result is false.
			if(!MainmenuUIControler.m_pIns.m_GoldIcon.Init()){
			MainmenuUIControler.m_pIns.m_BattleIcon.Init();
			}
		}
		if(GameUIControler.m_pIns!=null){
			GameUIControler.m_pIns.m_Beginner.Show(false);
			if(!GameUIControler.m_pIns.m_GoldIcon.Init()){
				GameUIControler.m_pIns.m_BattleIcon.Init();
			}
		}
	}
	
	/// <summary>
	/// Success for a gem-pack purchase: _item.index selects the buy record whose gems and gold are
	/// credited. The parked buyCallback then spends those gems on the gift; with no pending
	/// callback, the UI is only refreshed.
	/// </summary>
	private void CallbackBuyGiftSuccess(PayItem _item){
		BuyData buyData=DataManager.GetBuyDataByID(_item.index);
		if(buyData!=null)
		{
			Util.GetItem(Item_Type.Gem,0,buyData.Gem,true);
			Util.GetItem(Item_Type.Gold,0,buyData.Gold,true);
		}
		if(buyCallback!=null){
			buyCallback();
			buyCallback=null;
		}else{
			RefreshUI();
		}
		UnityEngine.Debug.Log("CallbackBuyGiftSuccess:"+_item.Description());
	}
	
	/// <summary>
	/// Failed purchase: logs it, shows the purchase-failed dialog and carries out any pending
	/// main-menu exit, with no change to gems or items.
	/// </summary>
	private void CallbackBuyGiftFailed(PayItem _item){
		UnityEngine.Debug.Log("CallbackBuyFailed:"+_item.Description());
		
		DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail,GlobalText.Please_Try_Again);
		if(MainmenuUIControler.m_pIns !=null && MainmenuUIControler.m_pIns.ExitFlag){
			MainmenuUIControler.m_pIns.Invoke_Exit();
		}
	}
}
