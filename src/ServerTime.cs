/*
 * Keeps a single persistent ServerTime object that fetches the server's time string, stores it in
 * GameRunningData, and records the local time when it arrived. Awake starts the first request, and
 * resuming the app clears the flag and starts a fresh request. A request polls for up to 20
 * seconds and then retries, up to three attempts in all. GetTime adds the local time elapsed since
 * a successful sync to the stored server time; unsynced, it returns the stored string as parsed.
 */
using UnityEngine;
using System;
using System.Collections;

public class ServerTime : MonoBehaviour
{
    public static string Url = "http://203.0.113.10/plugin/servertime.php";
    public bool enableLog;

    public bool syncTimeFlag;

    private DateTime localTime;
    private float waitTime = 20f;
    private float yieldWait = 0.5f;
    private string dateString = string.Empty;
    private int requestTimes = 2;

    private static ServerTime m_pIns = null;
	public static event Action<string> OnGetServerTimeSuccess;
	public static event Action<string> OnGetServerTimeFailed;

    /// <summary>
    /// Creates the host GameObject with both components on first access when no instance exists
    /// yet.
    /// </summary>
    public static ServerTime Instance
    {
        get
        {
            if (m_pIns == null)
            {
                GameObject go = new GameObject();
                go.name =  "ServiceTime";
                go.AddMissingComponent<SpecificFunction>();
                m_pIns = go.AddMissingComponent<ServerTime>();
            }
            return m_pIns;
        }
    }
	
	void Awake()
    {
        // A second instance destroys its own GameObject, so the first registered one stays the
        // singleton.
        if (m_pIns != null && m_pIns != this)
            Destroy(gameObject);
        else
            m_pIns = this;

        DontDestroyOnLoad(this);

        requestTimes = 2;
        syncTimeFlag = false;
        StartCoroutine(RequestServerTime());
    }

    public IEnumerator RequestServerTime()
    {
        if (syncTimeFlag) yield return null;

        string url = Url;
        WWW wwwPost = new WWW(url);

        // The request is checked every 0.5 seconds until it finishes or 20 seconds pass.
        float stop = Time.time + waitTime;
        while (!wwwPost.isDone && stop > Time.time)
        {
            yield return new WaitForSeconds(yieldWait);
        }
        if (!wwwPost.isDone)
        {
            dateString = string.Empty;
        }
        else if (wwwPost.error != null)
        {
            dateString = string.Empty;
        }
        else
        {
            // Only a body beginning with the DATE: prefix counts as success; the prefix is
            // stripped and the rest is stored.
            if (wwwPost.text.StartsWith("DATE:"))
            {
                dateString = wwwPost.text.Replace("DATE:", string.Empty);
            }
            else
            {
                dateString = string.Empty;
            }
        }

        if (enableLog)
            Debug.Log("Get Server Time:" + dateString);

        if (string.IsNullOrEmpty(dateString))
        {
            // requestTimes starts at 2, so a failing server gets the first attempt plus two
            // retries before giving up.
            if (requestTimes > 0)
            {
                requestTimes--;
                StartCoroutine(RequestServerTime());
            }
        }
        else
        {
            syncTimeFlag = true;
            // The server string and the local clock are captured together so GetTime can add the
            // time elapsed since this point.
            GameRunningData.Instance.m_ServerTime = dateString;
            localTime = DateTime.Now;
        }
    }

    public DateTime GetTime()
    {
        DateTime ret = new DateTime();
        if (syncTimeFlag)
        {
            DateTime oldTime;
            // If the stored string is 90 seconds old by the local clock, the parsed time plus 90
            // seconds is returned; a failed parse leaves oldTime at DateTime.MinValue.
            DateTime.TryParse(GameRunningData.Instance.m_ServerTime, out oldTime);
            TimeSpan ts = DateTime.Now - localTime;
            ret = oldTime + ts;
        }
        else
        {
            // Unsynced, the stored string is returned as parsed with no elapsed time added, or
            // DateTime.MinValue if it cannot be parsed.
            DateTime.TryParse(GameRunningData.Instance.m_ServerTime, out ret);
        }
        if (enableLog)
        {
            Debug.Log(ret);
        }
        return ret;
    }

    void OnApplicationPause(bool pause)
    {
        // Both pausing and resuming clear the sync flag; resuming also restores the retry budget
        // and requests again.
        localTime = DateTime.Now;
        if (pause)
        {
            syncTimeFlag = false;
        }
        else {
            syncTimeFlag = false;
            requestTimes = 2;
            StartCoroutine(RequestServerTime());
        }
    }

}
