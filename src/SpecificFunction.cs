/*
 * Fetches a capability bitmask from a remote control server and answers feature queries against
 * it. The request is a query string signed with an MD5 digest computed over it. Update starts the
 * RequestFunResult coroutine while no request is running and attempts remain, and each failed
 * response retries until the counter reaches zero. getSpecificFunction parses the stored value as
 * an integer and tests one flag bit.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using System.Collections.Generic;

public class SpecificFunction : MonoBehaviour
{
	public static string Url = "http://control.example:8089/opbcontrol/pmcontrol";
	private static SpecificFunction m_pIns = null;
	
	/// <summary>
	/// 单例模式
	/// </summary>
	public static SpecificFunction Instance
	{
		get
		{
			if(m_pIns == null)
			{
				// The lazily created object is named ServiceTime and also carries a ServerTime
				// component.
				GameObject go = new GameObject();
				go.name = "ServiceTime";
				NGUITools.AddMissingComponent<ServerTime>(go);
				m_pIns = NGUITools.AddMissingComponent<SpecificFunction>(go);
			}
			
			return m_pIns;
		}
	}

	//是否已经连接成功
	private bool connectSuccess = false;

	//是否正在连接
	private bool connecting = false;

	//连接最长时间
	private float waitTime = 20f;

	//yield wait时间
	private float yieldWait = 0.5f;

	//返回值字符串
	private string funString = string.Empty;


	//请求次数
	private int requestTimes = 3;

	void Awake()
	{
		if(m_pIns == null)
		{
			m_pIns = this;
		}
		// Awake sets two remaining attempts, whatever the field's initial value. With the first
		// request started by Update, that allows three requests in total.
		requestTimes = 2;
		connectSuccess = false;
		connecting = false;
	}

	//从服务器请求，然后调用这个回调函数解析
	public IEnumerator RequestFunResult()
	{
		this.connecting = true;
		string urlSrc = "imei=860000000000000&imsi=460000000000000&channelid=" + CallJavaManager.Instance.GetTDAppChannel ()
                        + "&devicenum=0001&gameid=1341&paytypes=0";		

		// The digest covers the query with a fixed suffix appended, and is added as the md5
		// parameter.
		string md5 = Md5Hash (urlSrc+"SIGN_SECRET_PLACEHOLDER");
		string url = Url+"?"+urlSrc+"&md5="+md5;
		WWW wwwPost = new WWW(url);
		float stop = Time.time + waitTime;

		while(!wwwPost.isDone && stop > Time.time)
		{
			yield return new WaitForSeconds(yieldWait);
		}

		// A timeout, a transport error and a malformed body all reduce to an empty funString,
		// which drives the retry below.
		if(!wwwPost.isDone)
		{
			funString = string.Empty;
		}
		else if(wwwPost.error != null)
		{
			funString = string.Empty;
		}
		else
		{
			if(CheckFormat(wwwPost.text))
			{
				// TryGetValue writes null into funString when the function key is absent, which
				// the empty check below treats as a failure.
				StringToDictionary(wwwPost.text).TryGetValue("function", out funString);
			}
			else
			{
				funString = string.Empty;
			}
		}

		if (string.IsNullOrEmpty(funString)) 
		{
			if (requestTimes > 0)
			{
				requestTimes --;
				// The retry coroutine takes over. yield break skips the reset below, so connecting
				// stays true and Update cannot start a parallel request.
				StartCoroutine(RequestFunResult());
				yield break;
			}
		} 
		else 
		{
			this.connectSuccess = true;
		}

		// Reached after a success or after the last attempt fails. With requestTimes at 0, Update
		// stops requesting until getSpecificFunction re-arms it.
		this.connecting = false;
	}

	void Update()
	{
		if (!connectSuccess && !connecting && requestTimes > 0)
		{
			this.connecting = true;
			StartCoroutine(RequestFunResult());
		}
	}



	//输入的是特定功能枚举项，输出是否有此功能表现
	public bool getSpecificFunction(QYSpecificFunction qf)
	{
		//连接不成功，可能服务器挂了，再请求3次
		if (!connectSuccess)
		{
			// A query made before any success re-arms three more attempts. This call still answers
			// from the current funString.
			requestTimes = 3;
		}

		int i = 0;
		try
		{
			// An empty, null or non-numeric funString throws here and is treated as 0, so every
			// flag reads false until a value arrives.
			i = System.Int32.Parse(funString);
		}
		catch (System.Exception e) 
		{
			Debug.LogError(e!=null?e.Message:"<null>");
			i = 0;
		}
		
		// This is a bitwise test: with funString 6 and a flag of 4, 6 & 4 = 4, so the result is
		// true; a flag of 1 gives 0 and false.
		int result =(int)(i & (int)qf);
		
		return result == 0 ? false : true;
	}


	//解析函数
	private Dictionary<string, string> StringToDictionary(string s)
	{
		Dictionary<string, string> _dict = new Dictionary<string, string>();
		string[] _param = s.Split('&');
		foreach (string _tmp in _param)
		{
			string[] _param2 = _tmp.Split('=');
			// CheckFormat guarantees exactly one = per pair. Dictionary.Add throws on a repeated
			// key.
			_dict.Add(_param2[0], _param2[1]);
		}
		return _dict;
	}

	//检查字符串是否符合特定格式
	private bool CheckFormat(string s)
	{		
		// Matches one or more key=value pairs joined by &, with alphanumeric keys and alphanumeric
		// or empty values, such as function=6&x=.
		Regex r = new Regex(@"^([A-Za-z0-9]+=([A-Za-z0-9]*)&)*([A-Za-z0-9]+=([A-Za-z0-9]*))$");
		if (r.IsMatch(s))
		{
			return true;
		}
		
		Debug.LogError("The result is not match the pattern");
		return false;
	}

	/// <summary>
	/// MD5 加密一个字符串，返回加密后的字符串,大写32位MD5
	/// </summary>
	/// <param name="srcStr">srcStr 需要加密的原始字符串</param>
	/// <returns>md5</returns>
	public static string Md5Hash(string srcStr)
	{
		return Md5Hash (srcStr, string.Empty);
	}

	/// <summary>
	/// MD5 加密一个字符串，返回加密后的字符串,大写32位MD5
	/// </summary>
	/// <param name="srcStr">srcStr 需要加密的原始字符串</param>
	/// <param name="secretKey">secretKey 加密用的key</param>
	/// <returns>md5</returns>
	public static string Md5Hash(string srcStr, string secretKey)
	{
		UTF8Encoding UTF8 = new UTF8Encoding();
		byte[] data = UTF8.GetBytes(srcStr + secretKey);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] result = md5.ComputeHash(data);
		
		string returnStr = string.Empty;
		for (int i = 0; i < result.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, 0x0a giving 0a. 16 bytes make 32
			// characters, so the final PadLeft changes nothing.
			returnStr += System.Convert.ToString(result[i], 16).PadLeft(2, '0');
		}
		return returnStr.PadLeft(32, '0');

	}
}
