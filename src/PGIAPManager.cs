/// <summary>
/// PGIAPManager 支付管理类
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 支付开始时事件处理的委托
/// </summary>
/// <param name="product">商品对象</param>
public delegate void EventResultWithPayItem(PayItem product);

/// <summary>
/// 支付结束时事件处理的委托
/// </summary>
/// <param name="product">商品对象</param>
/// <param name="r">支付结果</param>
/// <param name="FailCode">如果支付不成功的错误码</param>
public delegate void EventResultWithPayItemResult(PayItem product, bool r, string FailCode);

/// <summary>
/// 登录结束时事件处理的委托
/// </summary>
/// <param name="r">登录成功或失败</param>
public delegate void EventResultForLogin(bool r);

/// <summary>
/// Coordinates purchases and login. It builds the item catalogue for the channel Java reports,
/// starts one purchase at a time through CallJavaManager, and receives results by method name
/// (SMSPurchaseResult, LoginResult) on its own GameObject. It then passes each result to the
/// per-purchase callbacks and the static events.
/// </summary>
public class PGIAPManager : MonoBehaviour
{
    /// <summary>
    /// PGIAPManager 实例
    /// </summary>
    public static PGIAPManager sharedInstance
    {
        get
        {
            // Created on first access as a new GameObject. AddComponent runs Awake immediately,
            // and Awake also assigns m_pIns, so both assignments name the same component.
            if (m_pIns == null)
            {
                m_pIns = new GameObject("PGIAPManager").AddComponent<PGIAPManager>();
            }
            return m_pIns;
        }
    }

    private static PGIAPManager m_pIns = null;


    /// <summary>
    /// 支付正式开始时的事件集合，PayItem里有具体的商品信息
    /// </summary>
    public static event EventResultWithPayItem OnBillingStart;

    /// <summary>
    /// 支付结束时的时间集合，PayItem为商品信息，
    ///                     bool为支付结果（成功或不成功）,
    ///                     string为支付不成功的错误码（如果支付成功，该错误码为空字符串），
    /// </summary>
    public static event EventResultWithPayItemResult OnBillingFinished;

    /// <summary>
    /// 登录时事件集合，可以监听是否登录成功
    /// </summary>
    public static event EventResultForLogin loginCallBack;

    //#0：无能力
    //#1：基础功能能力：基础费率付费方式，一次性付费
    //#2：高级功能能力：Slot号发送能力
    //#4：高级功能能力：获取电话号码能力
    //#8：高级功能能力：资费/退订/帮助声明能力
    //#16：高级功能能力：周末包月能力
    /// <summary>
    /// 资费/退订/帮助声明能力，游戏根据这个值显示、关闭资费按钮，配合Declaration使用
    /// </summary>
    public int Declaration
    {
        get
        {
            // Each capability property asks Java with a fixed code and maps the bool to 1 or 0.
            // Off-device CallJavaManager answers true, so all four properties read 1 there.
            return CallJavaManager.Instance.getSpecificFunction(3) ? 1 : 0;
        }
    }

    /// <summary>
    /// slot号发送能力，游戏根据这个值显示、关闭赠送礼包按钮, 用來控制开关机礼包
    /// </summary>
    public int SlotDeclaration
    {
        get
        {
            return CallJavaManager.Instance.getSpecificFunction(2) ? 1 : 0;
        }
    }

    /// <summary>
    /// 获取电话号码能力，游戏根据这个值显示、关闭绑定手机按钮
    /// </summary>
    public int TelDeclaration
    {
        get
        {
            return CallJavaManager.Instance.getSpecificFunction(1) ? 1 : 0;
        }
    }

    /// <summary>
    /// 周末包月能力，游戏根据这个值显示周末礼包按钮
    /// </summary>
    public int WeekendDeclaration
    {
        get
        {
            return CallJavaManager.Instance.getSpecificFunction(4) ? 1 : 0;
        }
    }

    /// <summary>
    /// 用来确定使用哪家支付，1：MM支付，2：腾讯支付，3：咪咕支付
    /// </summary>
    public int MobileType = 1;

    /// <summary>
    /// 目前没用
    /// </summary>
    public int ShowOpenGift = 1;

    /// <summary>
    /// 360支付的计费标准是元宝，目前游戏没有用到这个值
    /// </summary>
    public int Is360 = 1;

    /// <summary>
    /// 是否为debug模式，在debug模式下，不会真正跳出计费点，可以测试游戏流程
    /// </summary>
    public bool debugMode = false;

    /// <summary>
    /// 当debuge=true时，debugIsFailed=false的话模拟购买成功，debugIsFailed=true的话模拟购买失败
    /// </summary>
    public bool debugIsFailed = false;

    /// <summary>
    /// 是否Clear本地数据，这个字段仅用于测试，运营时一定保证为false
    /// </summary>
    public bool clearData = false;

    /// <summary>
    /// 当前计费点的Index
    /// </summary>
    private int currentPurchaseIndex = -1;

    /// <summary>
    /// 当前计费点的成功回调函数
    /// </summary>
    private EventResultWithPayItem successCallBack;

    /// <summary>
    /// 当前计费点的失败回调函数
    /// </summary>
    private EventResultWithPayItem failedCallBack;

    /// <summary>
    /// android终止消息后回调给unity的消息ID
    /// </summary>
    private string smsCallResultMethodName = "SMSPurchaseResult";

    /// <summary>
    /// 支付商品列表
    /// </summary>
    public List<PayItem> itemList = new List<PayItem>();

    void Awake()
    {
        // A second copy, such as one placed in a scene after sharedInstance already ran, destroys
        // its GameObject. Only the first copy keeps receiving results addressed by GameObject
        // name.
        if (m_pIns != null && m_pIns != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            m_pIns = this;
        }
        // Persisting across scene loads keeps the GameObject name handed to Java valid while a
        // purchase or login is pending.
        DontDestroyOnLoad(this);

        //true时，不管怎样都清楚本地数据，运营时一定保证为false
        if (clearData)
        {
            // DeleteAll wipes every PlayerPrefs key, not just billing data. This happens on every
            // launch while clearData is set.
            PlayerPrefs.DeleteAll();
        }

        // The catalogue is built here, before any BuyItemTrigger call can look up an index.
        InitSMSPayChannel();
    }

    /// <summary>
    /// 根据Pay Code（大渠道定义，每个游戏不同计费点）设置计费点
    /// </summary>
    public void InitSMSPayChannel()
    {
        // The channel number chooses which set of pay codes is loaded. Off-device CallJavaManager
        // returns 1.
        MobileType = CallJavaManager.Instance.GetPhoneUseMobileType();
        ShowOpenGift = 1;
        Is360 = 0;
        itemList.Clear();
        // Index 0 is a test item with an empty pay code and is added for every channel.
        itemList.Add(new PayItem(0, "android.test.purchased", "测试购买", 0.0f, System.String.Empty));
        switch (MobileType)
        {
            // Channel 1 loads indices 1–10 with codes in the 100s and indices 11–18 with codes in
            // the 300s; index 19 uses 111. The same item name can appear twice with different
            // codes, for example gems1 at index 1 (103) and at index 11 (303).
            case 1:
                itemList.Add(new PayItem(1, "gems1", "40宝石", 4.0f, "103"));
                itemList.Add(new PayItem(2, "coins1", "4000金币", 4.0f, "107"));
                itemList.Add(new PayItem(3, "gems2", "99宝石", 9.0f, "104"));
                itemList.Add(new PayItem(4, "coins2", "9900金币", 9.0f, "108"));
                itemList.Add(new PayItem(5, "gems3", "285宝石", 15.0f, "105"));
                itemList.Add(new PayItem(6, "coins3", "28500金币", 15.0f, "109"));
                itemList.Add(new PayItem(7, "gems4", "580宝石", 19.0f, "106"));
                itemList.Add(new PayItem(8, "coins4", "58000金币", 19.0f, "110"));
                itemList.Add(new PayItem(9, "beginner_gift", "新手礼包", 0.10f, "101"));
                itemList.Add(new PayItem(10, "one_key", "一键满级", 15.0f, "102"));

                itemList.Add(new PayItem(11, "gems1", "40宝石", 4.0f, "303"));
                itemList.Add(new PayItem(12, "coins1", "4000金币", 4.0f, "307"));
                itemList.Add(new PayItem(13, "gems2", "99宝石", 9.0f, "304"));
                itemList.Add(new PayItem(14, "coins2", "9900金币", 9.0f, "308"));
                itemList.Add(new PayItem(15, "gems3", "285宝石", 15.0f, "305"));
                itemList.Add(new PayItem(16, "coins3", "28500金币", 15.0f, "309"));
                itemList.Add(new PayItem(17, "gems4", "580宝石", 19.0f, "306"));
                itemList.Add(new PayItem(18, "coins4", "58000金币", 19.0f, "310"));
                itemList.Add(new PayItem(19, "weekend", "周末大礼包", 19.0f, "111"));
                break;
            // Channels 2 and 3 load identical lists using the 200 and 400 code ranges. Besides the
            // codes, they differ from channel 1 only in the beginner gift price, 1.0 instead of
            // 0.10.
            case 2:
                itemList.Add(new PayItem(1, "gems1", "40宝石", 4.0f, "203"));
                itemList.Add(new PayItem(2, "coins1", "4000金币", 4.0f, "207"));
                itemList.Add(new PayItem(3, "gems2", "99宝石", 9.0f, "204"));
                itemList.Add(new PayItem(4, "coins2", "9900金币", 9.0f, "208"));
                itemList.Add(new PayItem(5, "gems3", "285宝石", 15.0f, "205"));
                itemList.Add(new PayItem(6, "coins3", "28500金币", 15.0f, "209"));
                itemList.Add(new PayItem(7, "gems4", "580宝石", 19.0f, "206"));
                itemList.Add(new PayItem(8, "coins4", "58000金币", 19.0f, "210"));
                itemList.Add(new PayItem(9, "beginner_gift", "新手礼包", 1.0f, "201"));
                itemList.Add(new PayItem(10, "one_key", "一键满级", 15.0f, "202"));

                itemList.Add(new PayItem(11, "gems1", "40宝石", 4.0f, "403"));
                itemList.Add(new PayItem(12, "coins1", "4000金币", 4.0f, "407"));
                itemList.Add(new PayItem(13, "gems2", "99宝石", 9.0f, "404"));
                itemList.Add(new PayItem(14, "coins2", "9900金币", 9.0f, "408"));
                itemList.Add(new PayItem(15, "gems3", "285宝石", 15.0f, "405"));
                itemList.Add(new PayItem(16, "coins3", "28500金币", 15.0f, "409"));
                itemList.Add(new PayItem(17, "gems4", "580宝石", 19.0f, "406"));
                itemList.Add(new PayItem(18, "coins4", "58000金币", 19.0f, "410"));
                itemList.Add(new PayItem(19, "weekend", "周末大礼包", 19.0f, "211"));
                break;

            case 3:
                itemList.Add(new PayItem(1, "gems1", "40宝石", 4.0f, "203"));
                itemList.Add(new PayItem(2, "coins1", "4000金币", 4.0f, "207"));
                itemList.Add(new PayItem(3, "gems2", "99宝石", 9.0f, "204"));
                itemList.Add(new PayItem(4, "coins2", "9900金币", 9.0f, "208"));
                itemList.Add(new PayItem(5, "gems3", "285宝石", 15.0f, "205"));
                itemList.Add(new PayItem(6, "coins3", "28500金币", 15.0f, "209"));
                itemList.Add(new PayItem(7, "gems4", "580宝石", 19.0f, "206"));
                itemList.Add(new PayItem(8, "coins4", "58000金币", 19.0f, "210"));
                itemList.Add(new PayItem(9, "beginner_gift", "新手礼包", 1.0f, "201"));
                itemList.Add(new PayItem(10, "one_key", "一键满级", 15.0f, "202"));

                itemList.Add(new PayItem(11, "gems1", "40宝石", 4.0f, "403"));
                itemList.Add(new PayItem(12, "coins1", "4000金币", 4.0f, "407"));
                itemList.Add(new PayItem(13, "gems2", "99宝石", 9.0f, "404"));
                itemList.Add(new PayItem(14, "coins2", "9900金币", 9.0f, "408"));
                itemList.Add(new PayItem(15, "gems3", "285宝石", 15.0f, "405"));
                itemList.Add(new PayItem(16, "coins3", "28500金币", 15.0f, "409"));
                itemList.Add(new PayItem(17, "gems4", "580宝石", 19.0f, "406"));
                itemList.Add(new PayItem(18, "coins4", "58000金币", 19.0f, "410"));
                itemList.Add(new PayItem(19, "weekend", "周末大礼包", 19.0f, "211"));
                break;
            // Channel 100 uses store-style product identifiers and defines only indices 1–10 and
            // 19. A request for index 11–18 finds no item, so BuyItemTrigger logs and returns.
            case 100:
                itemList.Add(new PayItem(1, "com.syrara.cyjsqx2015.Gem_01", "50钻石", 6.0f, "10003"));
                itemList.Add(new PayItem(2, "com.syrara.cyjsqx2015.Gold_01", "5000金币", 6.0f, "10007"));
                itemList.Add(new PayItem(3, "com.syrara.cyjsqx2015.Gem_02", "200钻石", 18.0f, "10004"));
                itemList.Add(new PayItem(4, "com.syrara.cyjsqx2015.Gold_02", "20000金币", 18.0f, "10008"));
                itemList.Add(new PayItem(5, "com.syrara.cyjsqx2015.Gem_03", "400钻石", 30.0f, "10005"));
                itemList.Add(new PayItem(6, "com.syrara.cyjsqx2015.Gold_03", "40000金币", 30.0f, "10009"));
                itemList.Add(new PayItem(7, "com.syrara.cyjsqx2015.Gem_04", "1000钻石", 68.0f, "10006"));
                itemList.Add(new PayItem(8, "com.syrara.cyjsqx2015.Gold_04", "100000金币", 68.0f, "10010"));
                itemList.Add(new PayItem(9, "com.syrara.cyjsqx2015.Beginner_Gift", "新手礼包", 3.0f, "10001"));
                itemList.Add(new PayItem(10, "com.syrara.cyjsqx2015.LevelMax", "一键满级", 18.0f, "10002"));

                itemList.Add(new PayItem(19, "com.syrara.cyjsqx2015.Weekend_Gift", "周末大礼包", 68.0f, "10011"));
                break;
            // Any unlisted channel is treated as 1: MobileType is overwritten and channel 1's
            // codes are loaded. Prices differ, though: gems3 and coins3 cost 19 and gems4 and
            // coins4 cost 29, instead of 15 and 19.
            default:
                MobileType = 1;
                itemList.Add(new PayItem(1, "gems1", "40宝石", 4.0f, "103"));
                itemList.Add(new PayItem(2, "coins1", "4000金币", 4.0f, "107"));
                itemList.Add(new PayItem(3, "gems2", "99宝石", 9.0f, "104"));
                itemList.Add(new PayItem(4, "coins2", "9900金币", 9.0f, "108"));
                itemList.Add(new PayItem(5, "gems3", "285宝石", 19.0f, "105"));
                itemList.Add(new PayItem(6, "coins3", "28500金币", 19.0f, "109"));
                itemList.Add(new PayItem(7, "gems4", "580宝石", 29.0f, "106"));
                itemList.Add(new PayItem(8, "coins4", "58000金币", 29.0f, "110"));
                itemList.Add(new PayItem(9, "beginner_gift", "新手礼包", 0.10f, "101"));
                itemList.Add(new PayItem(10, "one_key", "一键满级", 15.0f, "102"));

                itemList.Add(new PayItem(11, "gems1", "40宝石", 4.0f, "303"));
                itemList.Add(new PayItem(12, "coins1", "4000金币", 4.0f, "307"));
                itemList.Add(new PayItem(13, "gems2", "99宝石", 9.0f, "304"));
                itemList.Add(new PayItem(14, "coins2", "9900金币", 9.0f, "308"));
                itemList.Add(new PayItem(15, "gems3", "285宝石", 19.0f, "305"));
                itemList.Add(new PayItem(16, "coins3", "28500金币", 19.0f, "309"));
                itemList.Add(new PayItem(17, "gems4", "580宝石", 29.0f, "306"));
                itemList.Add(new PayItem(18, "coins4", "58000金币", 29.0f, "310"));
                itemList.Add(new PayItem(19, "weekend", "周末大礼包", 19.0f, "111"));
                break;
        }

        Debug.Log("PayItem Init Data END!");
    }

    /// <summary>
    /// 如果需要购买，调用这个方法，
    /// 需要填入渠道方的需要UnityObject （GameObject的名字）以及调用的方法
    /// </summary>
    /// <param name="typeIndex">计费点Index</param>
    /// <param name="success">成功回调函数</param>
    /// <param name="failed">失败回调函数</param>
    public void BuyItemTrigger(int typeIndex, EventResultWithPayItem success = null, EventResultWithPayItem failed = null)
    {
        Debug.Log("BuyItemTrigger: typeIndex=" + typeIndex);
        // The lookup is a linear scan that returns the first item whose index matches. An unknown
        // index ends the call before any callback or event fires.
        PayItem product = GetProductPayItemByID(typeIndex);
        if (product == null)
        {
            Debug.LogError("BuyItemTrigger: typeIndex=" + typeIndex + ", product is null.");
            return;
        }

        // A fresh order id is created for each attempt, and PurchaseResultProc clears it to empty
        // when the result arrives.
        product.CreateOrderID();
        // Only one purchase is tracked at a time. A second call before the result arrives replaces
        // the index and both callbacks, and that result is then applied to the newer item.
        currentPurchaseIndex = typeIndex;
        successCallBack = success;
        failedCallBack = failed;

        //一般不使用OnBillingStart
        if (OnBillingStart != null)
        {
            // OnBillingStart fires before either the debug path or the native path runs.
            OnBillingStart(product);
        }

        //此部分为Debug代码
        if (debugMode)
        {
            // Debug mode resolves synchronously: the callbacks run before BuyItemTrigger returns,
            // and no native billing call is made.
            if (debugIsFailed)
            {
                PurchaseResultProc(false, product);
            }
            else
            {
                PurchaseResultProc(true, product);
            }
            return;
        }

        Debug.Log("BuyItemTrigger product:" + product.Description());
		// The GameObject name and smsCallResultMethodName tell Java where to deliver the result
		// string that SMSPurchaseResult parses.
		CallJavaManager.Instance.Buy(product, this.gameObject.name, smsCallResultMethodName);
	}

	/// <summary>
	/// 计费结束后的后续处理
	/// </summary>
	/// <param name="result">是否成功</param>
	/// <param name="product">商品对象</param>
	/// <param name="FailCode">如果支付失败，对应的错误码</param>
	private void PurchaseResultProc(bool result, PayItem product, string FailCode = "")
    {
        if (product == null)
        {
            Debug.Log("PurchaseResultProc: product is null.");
            return;
        }

        Debug.Log("Unity PurchaseResult:" + result + ",product:" + product.id);

        //成功回调
        if (this.successCallBack != null && this.failedCallBack != null)
        {
            // The per-purchase callbacks run only when both success and failed were supplied. If
            // only one was passed, neither runs, though OnBillingFinished still fires.
            if (result)
            {
                successCallBack(product);
            }
            else
            {
                failedCallBack(product);
            }
        }

        //处理结束回调
        if (OnBillingFinished != null)
        {
		
			// FailCode is empty on success and in debug mode. On failure it is the text after the
			// first semicolon sent by Java, or -1 when that part is missing.
			OnBillingFinished(product, result, FailCode);
		}

		//确保每次支付orderId的唯一性
		product.orderId = string.Empty;
		// Resetting the index to -1 means a repeated or late result for this purchase finds no
		// item in SMSPurchaseResult and is ignored.
		currentPurchaseIndex = -1;
		successCallBack = null;
		failedCallBack = null;
	}

	/// <summary>
	/// Android SMS结果回调函数，和Java约定的统一的方法名称
	/// </summary>
	/// <param name="resultString">回调的字符串："SUCCESS;"或者"FAIL;" + FailCode</param>
	public void SMSPurchaseResult(string resultString)
    {
        // Null or empty input is dropped without touching the pending purchase, so its callbacks
        // stay armed for a later result.
        if (string.IsNullOrEmpty(resultString))
        {
            Debug.Log("SMSPurchaseResult resultString is null");
            return;
        }

        // Worked cases: "SUCCESS;" splits into SUCCESS and an empty string, giving success.
        // "FAIL;42" gives failure with code 42. "SUCCESS" with no semicolon has no second element,
        // so reading it throws and the catch forces failure with code -1.
        string[] str_list = resultString.Split(';');
        bool result = false;
        string code = "-1";

        try
        {
            // The comparison is exact and case-sensitive, so any first field other than SUCCESS
            // counts as failure.
            result = str_list[0].Equals("SUCCESS");
            code = str_list[1];
        }
        catch (System.Exception ex)
        {
            // Both values are reset because the exception can come after result was already set to
            // true from the first field.
            result = false;
            code = "-1";
            Debug.LogError("Exception:" + ex.Message + ",resultString:" + resultString);
        }

        Debug.Log("SMSPurchaseResult:" + result + ",code:" + code + ",currentPurchaseIndex:" + currentPurchaseIndex);

        // The item comes from currentPurchaseIndex, not from the result string, so the result
        // always applies to the purchase started last.
        PayItem product = GetProductPayItemByID(currentPurchaseIndex);
        if (product == null)
        {
            Debug.Log("SMSPurchaseResult: currentPurchaseIndex=" + currentPurchaseIndex + ", product is null.");
            return;
        }

        if (result)
        {
            PurchaseResultProc(true, product);
        }
        else
        {
            // On failure the Java code is forwarded. On success the default empty FailCode is
            // used, even if Java sent text after the semicolon.
            PurchaseResultProc(false, product, code);
        }
    }

    /// <summary>
    /// 登录结果回调函数，和Java约定的统一的方法名称
    /// </summary>
    /// <param name="resultString">"SUCCESS;"或者"FAIL;"</param>
    public void LoginResult(string resultString)
	{
		bool result = false;
		//登录成功
		try
		{
			// StartsWith throws on a null string, and the catch turns that into a failed login.
			// Any text beginning with SUCCESS counts as success.
			result = resultString.StartsWith("SUCCESS");

		}
		catch (System.Exception ex)
		{
			result = false;
			Debug.LogError("Exception:" + ex.Message + ",resultString:" + resultString);
		}

		// Unlike purchases, login has no per-call callback; every subscriber to loginCallBack
		// receives the result.
		if(loginCallBack != null)
		{
			loginCallBack(result);
		}
	}

    /// <summary>
    /// 开始登录，同时将自己的GameObject名称和回调函数传给android，android登陆后回调
    /// </summary>
    public void Login()
	{
		// The method name passed must stay equal to LoginResult, because the result is routed back
		// to this GameObject by that name.
		CallJavaManager.Instance.Login(this.gameObject.name, "LoginResult");
	}

    /// <summary>
    /// 根据计费点Index获得商品对象
    /// </summary>
    /// <param name="ID">计费点Index</param>
    /// <returns>商品对象</returns>
    public PayItem GetProductPayItemByID(int ID)
    {
        // Indices are unique within each catalogue built in InitSMSPayChannel, so the first match
        // is the only one.
        foreach (PayItem item in itemList)
        {
            if (item.index == ID)
            {
                return item;
            }
        }

        // Null is the not-found signal that BuyItemTrigger and SMSPurchaseResult check. The idle
        // index -1 matches no catalogue entry, so it always ends here.
        return null;
    }
}
