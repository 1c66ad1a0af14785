/*
 * Wraps the current Android activity, reached through UnityPlayer.currentActivity, and forwards
 * billing, login, exit and settings queries to named Java methods on it. Instance creates one
 * shared object lazily. If the activity cannot be obtained, Content stays null and every call
 * becomes a no-op or returns a fixed fallback, so the same code runs off-device. Buy and Login
 * also pass a GameObject name and a method name, which the Java side can use to report results
 * back to that object.
 */
using UnityEngine;

/// 安卓方的调用类
public class CallJavaManager
{
    //Class for androidActivity,jar为classes.jar,可以用反编译工具获取
    private AndroidJavaClass _agent;
    //Object for java data context，is Activity
    private AndroidJavaObject _content;

    public CallJavaManager()
    {
        try
        {
            // Both lookups go through JNI. If either throws, for example where no Java runtime
            // exists, the exception is logged and _content stays null.
            _agent = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _content = _agent.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e != null ? e.Message : "<null>");
        }
    }

    private static CallJavaManager m_pIns = null;

    public AndroidJavaClass Agent
    {
        get
        {
            return _agent;
        }
    }

    public AndroidJavaObject Content
    {
        get
        {
            return _content;
        }
    }

    /// <summary>
    /// CallJavaManager 实例
    /// </summary>
    public static CallJavaManager Instance
    {
        get
        {
            // 创建实例
            if (m_pIns == null)
            {
                if (m_pIns == null)
                {
                    m_pIns = new CallJavaManager();
                }
            }
            return m_pIns;
        }
    }

    /// <summary>
    /// unity - android sdk 购买调用接口
    /// </summary>
    /// <param name="_payItem">道具商品</param>
    /// <param name="_receiverName">回调GameObject名</param>
    /// <param name="_receiveMethod">回调方法名</param>
    public void Buy(PayItem _payItem, string _receiverName, string _receiveMethod)
    {
        // Without an activity the purchase is dropped silently, and nothing on this path ever
        // calls back.
        if (Content != null)
        {
            Content.Call("Billing", _payItem.paycode, _receiverName, _receiveMethod);
        }
    }

    /// <summary>
    /// unity - android sdk 退出游戏接口
    /// </summary>
    public void Exit()
    {
        if (Content != null)
        {
            Content.Call("Exit");
        }
    }

    public int isMusicOn()
    {
        if (Content != null)
        {
            return Content.Call<int>("isMusicOn");
        }
        else
        {
            // -1 is returned only when no activity was reachable.
            return -1;
        }
    }

    public string GetTDAppChannel()
    {
        if (Content != null)
        {
            return Content.Call<string>("GetTDAppChannel");
        }
        return "10001000";
    }

    public int GetPhoneUseMobileType()
    {
        if (Content != null)
        {
            return Content.Call<int>("GetPhoneUseMobileType");
        }
        // Fallback 1 selects channel 1's catalogue in PGIAPManager.InitSMSPayChannel.
        return 1;
    }


    public bool getSpecificFunction(int spe)
    {
        if (Content != null)
        {
            return Content.Call<bool>("getSpecificFunction", spe);
        }
        // Off-device every capability query answers true, so every feature reports as available.
        return true;
    }

    /// <summary>
    /// 启动登录
    /// </summary>
    /// <param name="_receiverName"></param>
    /// <param name="_receiveMethod"></param>
    public void Login(string _receiverName, string _receiveMethod)
    {
        if (Content != null)
        {
            Content.Call("Login", _receiverName, _receiveMethod);
        }
    }
}
