/*
 * Drives the boss health bar, which is split into several layers. ShowBossBlood sets the layer
 * count and the sprite order. UpdateLifeBar takes the new overall life fraction and starts
 * AnimlifeUI if it is not already running. AnimlifeUI moves a shown fraction toward the target
 * every 0.05 s and redraws the top layer's width and sprites through SetBloodUI. The fields
 * _lifeScale, _lifeScaleTemp, _delta, changeFlag and remainSplitCount link these calls, so a hit
 * during the animation only changes the target of the running coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 控制boss血条显示，血量变化
/// </summary>
public class BossBlood : AbstractBlood
{
    /// <summary>
    /// 存储血块样式对应贴图
    /// </summary>
    public Sprite[] blood = new Sprite[10];
    /// <summary>
    /// Number of layers the boss bar is split into; each layer stands for 1/_splitNum of total
    /// life.
    /// </summary>
    private int _splitNum = 1;
    public UI2DSprite nextBlood;
    public UI2DSprite lifeui;

    public UILabel text;
    ///<summary>
    /// boss信息
    /// </summary>
    public UILabel bossName, bossLevel;

    ///<summary>
    /// 血条的基础宽度
    /// </summary>
    private int baseSize = 419;

    /// <summary>
    /// boss对应的血量样式
    /// </summary>
    private List<int> threeBlood = new List<int>() { 8, 6, 3 },
                        sixBlood = new List<int>() { 8, 7, 6, 5, 3, 2 },
                        nineBlood = new List<int>() { 8, 7, 6, 5, 4, 3, 2, 1, 0 },
                        currBloodList = new List<int>();

    

    #region 血量变化
    /// <summary>
    /// Full layers still shown under the top one; it starts at _splitNum - 1.
    /// </summary>
    private int remainSplitCount;
    private float _lifeScale, _lifeScaleTemp, _delta;
    private bool isChanging;
    ///<summary>
    /// 减增
    /// </summary>
    private int changeFlag;
    #endregion

    #region Boss出现方式

    /// <summary>
    /// 显示BOSS血条
    /// </summary>
    /// <param name="splitNum">血条层数</param>
    /// <param name="sbossName">BOSS名字</param> 
    /// <param name="sbossLevel">BOSS等级</param>
    public void ShowBossBlood(int splitNum, string sbossName, int sbossLevel)
    {
        transform.parent.gameObject.SetActive(true);
        AudioManager.Instance.PlayMusic(AudioManager.BossFilePath, 0.5f);

        // The bar starts at full width for the top layer.
        lifeui.width = baseSize + 12;
        _splitNum = splitNum;
        remainSplitCount = _splitNum - 1;
        // Counts of 3, 6 and 9 pick their own sprite list. Any other count uses the nine list, and
        // SetBloodUI wraps through it with a modulo.
        switch (_splitNum)
        {
            case 3:
                {
                    currBloodList = threeBlood;
                    break;
                }
            case 6:
                {
                    currBloodList = sixBlood;
                    break;
                }
            case 9:
                {
                    currBloodList = nineBlood;
                    break;
                }
            default:
                {
                    currBloodList = nineBlood;
                    break;
                }
        }
        SetBloodUI(_splitNum);
        _lifeScale = 1;
        _lifeScaleTemp = _lifeScale;
        _delta = 0.003f;
        isChanging = false;

        bossName.text = sbossName;
        bossLevel.text = sbossLevel.ToString();
    }

    /// <summary>
    /// boss血量变化
    /// </summary>
    public override void UpdateLifeBar(float lifeScale)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // 第二关 BOSS受伤害 能量包补充子弹设置
        if (BattleScene.Instance.levelData.Id == 9)
        {
            if (BattleScene.Instance.hero is Hero && (BattleScene.Instance.hero as Hero).NotReduceAmmoFlag)
            {
                (BattleScene.Instance.hero as Hero).NotReduceAmmoFlag = lifeScale > 0.5f;
            }
        }
        // From level id 4 on, the first time the boss drops below 70% life the mech is granted and
        // set up, its guide starts, and the ShowMech flag stops this from running again.
        if (BattleScene.Instance.levelData.Id >= 4 && lifeScale < 0.7f && !GameRunningData.LoadData("ShowMech", false))
        {
            GameRunningData.SaveData("ShowMech", true);
            Util.GetItem(Item_Type.Mech, 51, 1, false);
            BattleUIController.Instance.mechControl.Init();
            GuideUIControler.m_pIns.StartGuideZoneByID(27);
        }
        _lifeScale = lifeScale;
        // Each step covers one fiftieth of the gap, with a floor of 0.003. A drop from 1.0 to 0.5
        // gives 0.01 per step, which is 50 steps or about 2.5 s.
        _delta = Mathf.Abs(_lifeScaleTemp - _lifeScale) / 50;
        if (_delta <= 0.003)
        {
            _delta = 0.003f;
        }

        bool wasChanging = isChanging;
        isChanging = true;
        // 1 means the shown value falls toward the target; -1 means it rises, because the step is
        // subtracted with the sign flipped.
        changeFlag = _lifeScaleTemp >= _lifeScale ? 1 : -1;
        // Only one coroutine runs at a time; later updates just change its target and speed.
        if (!wasChanging)
            StartCoroutine(AnimlifeUI());
    }

    IEnumerator AnimlifeUI()
    {
        float singLifeScale = 1.0f / _splitNum;
        float currSplitAllScale = 0;
        float currSpliteScale = 0;
        while (isChanging)
        {
            _lifeScaleTemp -= (_delta * changeFlag);
            if (changeFlag == 1)
            {
                if (_lifeScaleTemp <= _lifeScale)
                {
                    _lifeScaleTemp = _lifeScale;
                    isChanging = false;
                }
                // The top layer's share is the shown total minus the full layers beneath it. With
                // 3 layers, 2 beneath and 0.8 shown, 0.8 - 0.667 = 0.133, which is 0.4 of one
                // layer. When it reaches zero, a layer is removed and the next one shows full.
                currSplitAllScale = _lifeScaleTemp - singLifeScale * remainSplitCount;
                if (currSplitAllScale <= 0 && remainSplitCount > 0)
                {
                    currSplitAllScale = singLifeScale;
                    remainSplitCount--;
                }
            }
            else
            {
                if (_lifeScaleTemp >= _lifeScale)
                {
                    _lifeScaleTemp = _lifeScale;
                    isChanging = false;
                }
                currSplitAllScale = _lifeScaleTemp - singLifeScale * remainSplitCount;
                // When healing takes the top layer above one full layer, the excess starts a new
                // layer.
                if (currSplitAllScale > singLifeScale)
                {
                    currSplitAllScale -= singLifeScale;
                    remainSplitCount++;
                }
            }
            currSpliteScale = currSplitAllScale / singLifeScale;
            lifeui.width = (int)(baseSize * currSpliteScale + 12);
            SetBloodUI(remainSplitCount + 1);
            // The bar is hidden once the shown life reaches zero.
            if (_lifeScaleTemp <= 0) 
            {
                HideBlood();
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void SetBloodUI(int curNum) 
    {
        if (curNum <= 0)
            return;

        // curNum is the number of layers left, and curConut is its place in the sprite list; with
        // the nine list, 11 layers gives place 2 and cnt 1. The next-layer sprite is the entry
        // before it, or it wraps to the last entry while more layers remain; otherwise it is
        // empty. For example, with 3 layers curNum 3 shows sprite index 3 on top and 6 beneath.
        int curConut = (curNum - 1) % currBloodList.Count + 1;//剩余血量格数量
        int cnt = curNum / currBloodList.Count;

        int curIdx = currBloodList[curConut - 1];
        lifeui.sprite2D = blood[curIdx];
        int nextIdx = -1;
        if (curConut > 1)
        {
            nextIdx = currBloodList[curConut - 2];
            nextBlood.sprite2D = blood[nextIdx];
        }
        else if (curConut <= 1 && cnt > 0)
        {
            nextIdx = currBloodList[currBloodList.Count - 1];
            nextBlood.sprite2D = blood[nextIdx];
        }
        else
        {
            nextBlood.sprite2D = null;
        }
        // The "x" layer counter shows only for bars with two or more layers.
        if (_splitNum >= 2) {
            text.gameObject.SetActive(true);
            text.text = "x" + curNum;
        }
        else
        {
            text.gameObject.SetActive(false);
        }
    }
    #endregion
}
