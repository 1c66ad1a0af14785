using System;
using ArrayList = System.Collections.ArrayList;

#if PLATFORM_IOS || UNITY_IOS && !UNITY_EDITOR
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class CallIOSManager
{
	/// <summary>
	/// 挂接回调代理，相当于thunk
	/// </summary>
	/// <param name="param"></param>
	public delegate void NativeFuncCallbackStringDelegate(string param);
	public delegate void NativeFuncCallbackPointerDelegate(IntPtr param);

	public string CallIosReturnString(string functionName)
	{
	    return "";
	}
	
	public string CallIosReturnString(string functionName, int param)
	{
	    return "";
	}

	public string CallIosReturnString(string functionName, int param1, int param2)
	{
	    return "";
	}

	public string CallIosReturnString(string functionName, System.Object param1, System.Object param2,
	                                  System.Object param3)
	{
	    return "";
	}

	public string CallIosReturnString(string functionName, string param)
	{
	    return "";
	}

	public string CallIosReturnString(string functionName, string param1, string param2)
	{
	    return "";
	}

	public void CallIosVoid(string functionName)
	{
	}

	public void CallIosVoid(string functionName, int param)
	{
	}

	public void CallIosVoid(string functionName, int param1, int param2)
	{
	}

	public void CallIosVoid(string functionName, System.Object param1, System.Object param2, System.Object param3)
	{
	}

	public void CallIosVoid(string functionName, string param)
	{
	}

	public void CallIosVoid(string functionName, string param1, string param2)
	{
	}

	/// <summary>
	/// Call the ios function by with parameter NativeFuncCallbackStringDelegate
	/// </summary>
	/// <param name="funcName">Func name.</param>
	/// <param name="param">Parameter.</param>
	public void CallIosByFunc(string funcName, NativeFuncCallbackStringDelegate param)
	{
	}

	/// <summary>
	/// Call the ios function by with parameter NativeFuncCallbackPointerDelegate
	/// </summary>
	/// <param name="funcName">Func name.</param>
	/// <param name="param">Parameter.</param> 
	public void CallIosByFunc(string funcName, NativeFuncCallbackPointerDelegate param)
	{
	}

}  

#endif
