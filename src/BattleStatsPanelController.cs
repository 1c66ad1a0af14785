/*
 * Show reads the outcome from BattleScene.Instance, stores the result and the added play time in
 * GameRunningData, then opens the win or the lose part. A win plays its sound, passes the score to
 * win.Show and starts a coroutine that drops the score icons, then finishes the panel half a
 * second later. A loss saves immediately and reveals the touch area, whose click leaves through
 * Back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗结算界面：任务完成时交给胜利界面（评分 0~3 即 C/B/A/S），否则显示失败界面，点击屏幕返回
/// </summary>
public class BattleStatsPanelController : MonoBehaviour
{
    public static BattleStatsPanelController m_pIns;

    public BattleStatsPanelWin win;
    public GameObject lose;
    /// <summary>
    /// 点击屏幕返回
    /// </summary>
    public GameObject touch;
    /// <summary>
    /// 结算时的英雄（或机甲）
    /// </summary>
    public Character hero { get; private set; }

    void Awake()
    {
        m_pIns = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        touch.SetActive(false);
        hero = BattleScene.Instance.hero;
        bool isWin = BattleScene.Instance.quest.isFinished;
        GameRunningData.Instance.LastResult = isWin;
        GameRunningData.Instance.AchievementPlayTime += BattleScene.Instance.PlayTime;
        win.gameObject.SetActive(isWin);
        lose.SetActive(!isWin);
        if (isWin)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath);
            win.Show(GetScore());
            StartCoroutine(PanelDown());
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GameLoseFilePath);
            GameRunningData.Save();
            ShowTouch();
        }
    }

    /// <summary>
    /// 评分：剩余生命与命中率越高越好
    /// </summary>
    private int GetScore()
    {
        // Example: a lifeRate of 0.5 and a HitRate of 0.6 give 1.1 * 2 = 2.2, which is cut to 2.
        // Any sum of 1.5 or more gives 3 after the clamp.
        float lifeRate = hero.life / hero.lifeMax;
        return Mathf.Clamp((int)((lifeRate + BattleScene.Instance.HitRate) * 2), 0, 3);
    }

    /// <summary>
    /// 胜利界面落下：评分图标落下，然后开始数值动画
    /// </summary>
    private IEnumerator PanelDown()
    {
        yield return new WaitForSeconds(0.5f);
        win.PanelScoreIconsDown();
        yield return new WaitForSeconds(0.5f);
        win.PanelDownFinish();
    }

    public void ShowTouch()
    {
        touch.SetActive(true);
    }

    public void OnTouchClick()
    {
        BattleScene.Instance.Back();
    }
}
