/*
 * Singleton full-screen loading overlay. Awake parks it off-screen and hides it.
 * ApplicationLoadLevel stops music, shows the overlay with a random tip and, for a non-empty level
 * name, clears the pool, resets the time scale and starts an asynchronous load. The coroutine
 * moves a tank along a bar at most 1 percent per frame toward the load progress. It holds scene
 * activation until the bar reaches 100.
 */
using System;
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour 
{
	private static Loading m_pIns;
    public static Loading Instance
    {
        get { return m_pIns; }
    }

	void Awake()
	{
		m_pIns = this;
		transform.localPosition = new Vector3(10000, 0, 0);
		gameObject.SetActive(false);
	}

    public UILabel loadingStaticLable;
    public UILabel loadingAnimLable;
    public Transform animTank;

    public void ApplicationLoadLevel(string levelName, int i)
    {
        AudioManager.Instance.StopMusic();
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
		transform.SetChildActive("LoadingTank");
        loadingAnimLable.text = "TIPS:" + GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];
        // With an empty level name the overlay is shown but nothing is loaded and no coroutine
        // starts.
        if (!string.IsNullOrEmpty(levelName))
        {
            PoolManager.Instance.Clear();
            Time.timeScale = 1f;
            StartCoroutine(StartLoadingAnim(levelName));
        }
    }
    

    void SetLoadingPercentage(int displayProgress)
    {
        Vector3 position = animTank.localPosition;
        // Maps 0–100 onto an x of 0–689 using integer math. Example: 50 gives 34450 / 100 = 344.
        position.x = 689 * displayProgress / 100;
        animTank.localPosition = position;
    }

    IEnumerator StartLoadingAnim(string levelName)
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = Application.LoadLevelAsync(levelName);
        // With activation disallowed, Unity's reported progress stops at 0.9, so the first loop
        // ends there. The bar then runs on to 100 before the scene is allowed to activate.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }
}
