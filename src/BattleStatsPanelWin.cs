/*
 * Handles the victory results panel. Show finds the reward row for the level and score, splits it
 * into a base part and an extra part, and grants gold, gems, fragments and progress to the run
 * data, then saves. PanelDownFinish later starts AnimResultUI, which counts the life, hit rate,
 * time, gold and gem labels up in 30 steps. It then counts the extra gold and gems in over 20
 * steps and hands off to a gift dialog or ShowEndSlot. Show fills score, levelData and the reward
 * fields that the animation reads, so Show must run before PanelDownFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 胜利选择界面
/// </summary>
public class BattleStatsPanelWin : MonoBehaviour
{
    /// <summary>
    /// 显示本次战斗的生命值
    /// </summary>
    public UILabel lifeLabel;
    /// <summary>
    /// 显示本次战斗的时间
    /// </summary>
    public UILabel timeLabel;
    /// <summary>
    /// 显示本次战斗的击中率
    /// </summary>
    public UILabel hitRateLabel;
    /// <summary>
    /// The coin and gem labels first show the base amount and end as "base+extra", for example
    /// "100+50".
    /// </summary>
    public UILabel coinLabel;
    public UILabel gemLabel;
    /// <summary>
    /// 显示结算界面的分数图片:0 - C, 1 - B, 2 - A, 3 - S
    /// </summary>
    public Transform scoreIcons;
    /// <summary>
    /// 隐藏结算界面后会进行的操作
    /// </summary>
    public BattleStatsPanelEndSlot endSlot;
    /// <summary>
    /// 关卡额外宝箱显示
    /// </summary>
    public LootFragmentUI lootFragmentUI;
    /// <summary>
    /// 额外金币和钻石
    /// </summary>
    private int extraGold = 0, extraGem = 0;
    /// <summary>
    /// 获取设定的奖励的钱和钻石
    /// </summary>
    private int baseRewardGold = 0, baseRewardGem = 0;
    /// <summary>
    /// Level of the current battle, cached by Show and read later by AnimResultUI and ShowEndSlot.
    /// </summary>
    private LevelData levelData;
    /// <summary>
    /// ----得星多少----SABC
    /// </summary>
    private int score;
    /// <summary>
    /// 分数对应的图片名称
    /// </summary>
    private static string[] SCORE_NAMES = new string[] { "C", "B", "A", "S" };

    /// <summary>
    /// 通关界面显示
    /// ----通关后结算界面显示----
    /// </summary>
    /// <param name="_score"></param>
    public void Show(int _score)
    {
        // score indexes SCORE_NAMES, so it must be 0 to 3 or the lookup throws.
        score = _score;
        // The end slot stays hidden until ShowEndSlot runs at the end of the animation.
        endSlot.gameObject.SetActive(false);
        scoreIcons.SetChildActive(SCORE_NAMES[score]);

        levelData = BattleScene.Instance.levelData;
        #region 获取当前奖励
        LevelRewardData currRewardData = null;
        // Type 2 levels take the first reward row for the level id whatever the score; other types
        // need the row whose Score equals the earned score.
        if (levelData.Type == 2)
        {
            currRewardData = null;
            foreach (LevelRewardData l in DataManager.LevelRewads.Objects)
            {
                if (l.LevelId == levelData.Id)
                {
                    currRewardData = l;
                    break;
                }
            }
        }
        else
        {
            currRewardData = null;
            foreach (LevelRewardData l in DataManager.LevelRewads.Objects)
            {
                if (l.LevelId == levelData.Id && l.Score == score)
                {
                    currRewardData = l;
                    break;
                }
            }
        }
        // With no matching row, Show stops here, so nothing is granted, saved or shown for this
        // clear.
        if (currRewardData == null)
        {
            Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
            return;
        }
        #endregion

        #region 冠军奖励设置
        // For a score above 0 the score-0 row is the base and the difference is the extra; a
        // score-0 row with 100 gold and a current row with 150 gold gives base 100 and extra 50.
        // For Type 2 both lookups return the same first row, so the extra is 0.
        if (score > 0)
        {
            LevelRewardData baseRewardData = null;
            if (levelData.Type == 2)
            {
                baseRewardData = null;
                foreach (LevelRewardData l in DataManager.LevelRewads.Objects)
                {
                    if (l.LevelId == levelData.Id)
                    {
                        baseRewardData = l;
                        break;
                    }
                }
            }
            else
            {
                baseRewardData = null;
                foreach (LevelRewardData l in DataManager.LevelRewads.Objects)
                {
                    if (l.LevelId == levelData.Id && l.Score == 0)
                    {
                        baseRewardData = l;
                        break;
                    }
                }
            }
            baseRewardGold = baseRewardData.Gold;
            baseRewardGem = baseRewardData.Gem;
            extraGold = currRewardData.Gold - baseRewardData.Gold;
            extraGem = currRewardData.Gem - baseRewardData.Gem;
        }
        else
        {

            baseRewardGold = currRewardData.Gold;
            baseRewardGem = currRewardData.Gem;
            extraGold = extraGem = 0;
        }
        #endregion

        #region 初始化结算界面
        // The full gold of the current row is always granted; the base/extra split only changes
        // what the labels show.
        GameRunningData.Instance.GoldSize += currRewardData.Gold;
        FightingControler.AddBaseFightingByGold(currRewardData.Gold);
        // Gems are granted only when the level id is above CurrLevel, and that same step moves
        // CurrLevel forward, so a replay gets no gems.
        if (levelData.Type == 1)
        {
            // 主线关卡通关，才会获得钻石
            // 只有之前没打过的主线关卡，才会产生钻石奖励，精英和活动关卡钻石只在第一次产生
            if (levelData.Id > GameRunningData.Instance.CurrLevel)
            {
                GameRunningData.Instance.CurrLevel = levelData.Id;

                GameRunningData.Instance.GemSize += currRewardData.Gem;
                FightingControler.AddBaseFightingByGem(currRewardData.Gem);
                // A score of 3 adds the gem-based fighting a second time, while GemSize still
                // rises only once.
                if (score == 3)
                {
                    FightingControler.AddBaseFightingByGem(currRewardData.Gem);
                }
            }
            else
            {
                // On a replay the gem figures are zeroed so the labels match the fact that no gems
                // were granted.
                baseRewardGem = extraGem = 0;
            }

            // Keeps the best score per level: an existing entry is only ever raised, and a first
            // clear adds it.
            int lastScore;
            if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out lastScore))
            {
                if (lastScore < score)
                {
                    GameRunningData.Instance.LevelScore[levelData.Id] = score;
                }
            }
            else
            {
                GameRunningData.Instance.LevelScore.Add(levelData.Id, score);
            }

            int ctmp;
            // itask stays -1 when the objective type is none of the three names. A daily task is
            // counted only if it already has an entry in DailyTask.
            int itask = -1;
            if (levelData.QuestObjectiveType.Equals("Kill"))
            {
                itask = (int)DailyTaskType.Kill;
            }
            else if (levelData.QuestObjectiveType.Equals("Escape"))
            {
                itask = (int)DailyTaskType.Escape;
            }
            else if (levelData.QuestObjectiveType.Equals("Survive"))
            {
                itask = (int)DailyTaskType.Survive;
            }
            if (itask != -1 && GameRunningData.Instance.DailyTask.TryGetValue(itask, out ctmp))
            {
                GameRunningData.Instance.DailyTask[itask] = ctmp + 1;
            }
        }
        else if (GameRunningData.Instance.TJLScore.Contains(levelData.Id))
        {
            // 精英关卡钻石奖励
            baseRewardGem = extraGem = 0;
        }
        else
        {
            // 精英关卡钻石奖励
            GameRunningData.Instance.TJLScore.Add(levelData.Id);
            // TJLScore now holds this level id, so a later clear takes the branch above that
            // zeroes the gem figures. Gems for these levels are therefore paid once per level id.
            GameRunningData.Instance.GemSize += currRewardData.Gem;
            FightingControler.AddBaseFightingByGem(currRewardData.Gem);
            if (score == 3)
            {
                FightingControler.AddBaseFightingByGem(currRewardData.Gem);
            }
        }

        // ExtraFighting is added on every clear, whatever the level type.
        FightingControler.AddBaseFighting(levelData.ExtraFighting);
        int heroFragAmount = 0;
        // Each fragment kind is rolled on its own: a probability of 0.3 succeeds about 30% of the
        // time, and 0 never succeeds. A failed roll still passes an amount of 0 to GetItem and to
        // lootFragmentUI.
        if (UnityEngine.Random.value < currRewardData.LootHeroFragmentProbability)
        {
            heroFragAmount = currRewardData.LootHeroFragmentAmount;
        }
        int weaFragAmount = 0;
        if (UnityEngine.Random.value < currRewardData.LootWeaponFragmentProbability)
        {
            weaFragAmount = currRewardData.LootWeaponFragmentAmount;
        }
        int mechFragAmount = 0;
        if (UnityEngine.Random.value < currRewardData.LootMechFragmentProbability)
        {
            mechFragAmount = currRewardData.LootMechFragmentAmount;
        }
        Util.GetItem(Item_Type.CharacterFragment, currRewardData.LootHeroFragment, heroFragAmount, true);
        Util.GetItem(Item_Type.WeaponFragment, currRewardData.LootWeaponFragment, weaFragAmount, true);
        Util.GetItem(Item_Type.MechFragment, currRewardData.LootMechFragment, mechFragAmount, true);

        lootFragmentUI.Show(currRewardData.LootHeroFragment, heroFragAmount, currRewardData.LootWeaponFragment, weaFragAmount, currRewardData.LootMechFragment, mechFragAmount);

        // Saving here keeps all the grants above even if the panel's animation never finishes.
        GameRunningData.Save();
        #endregion

        // Reports the completion with the level id as a one-element string array.
        CollectInfoManager.LevelComplete(new string[] { levelData.Id.ToString() });
    }

    /// <summary>
    /// Starts the result count-up; it relies on the fields Show filled.
    /// </summary>
    public void PanelDownFinish()
    {
        StartCoroutine(AnimResultUI());
    }

    /// <summary>
    /// Plays a sound when the score icons land, and a second clip for a score above 2, which can
    /// only be S.
    /// </summary>
    public void PanelScoreIconsDown() {
        AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f);
        if (score > 2)
        {
            AudioManager.PlaySound(AudioManager.YouAreGreatFilePath, 0.1f);
        }
    }

    /// <summary>
    /// Each of the 30 steps adds one thirtieth of each final value. Base gold 90 gives 3 per step
    /// and reaches 90 after about 0.9 s (30 × 0.03 s).
    /// </summary>
    IEnumerator AnimResultUI()
    {
        ///分成30次数值成长动画
        int showNum = 30;
        ///血量的叠加
        float Show_Hp = 0f;
        ///击中率的叠加
        float Show_Kill = 0f;
        ///时间的叠加
        float Show_Time = 0f;
        ///金币的叠加
        float Show_BaseRewardGold = 0f;
        ///钻石的叠加
        float Show_BaseRewardGem = 0f;



        ///角色的血除以最大血 求出剩余血量比例的每次增量
        float HpRatio = BattleStatsPanelController.m_pIns.hero.life /
        BattleStatsPanelController.m_pIns.hero.lifeMax / showNum;

        ///击中率除以30求出每次增量
        float KillRatio = BattleScene.Instance.HitRate / showNum;


        ///游戏的时间除以30 求出游戏的倍分比
        float TimeRatio = BattleScene.Instance.PlayTime / showNum;

        ///基础金币除以30求出基础金币的倍分比
        float BaseRewardGoldRatio = (float)baseRewardGold / showNum;

        ///基础钻石除以30 求出基础钻石的倍分比
        float BaseRewardGemRatio = (float)baseRewardGem / showNum;



        #region 依次更新列表血量 击中率 游戏时间 基础金币基础钻石
        
        // showNum is the step countdown; it is reused later as the count for the 20-step extra
        // animation.
        while (showNum > 0)
        {
            ///叠加血量
            Show_Hp += HpRatio;
            // The life ratio is shown as a percentage through Util.ToPercentage.
            lifeLabel.text = Util.ToPercentage(Show_Hp);

            ///叠加击中率
            Show_Kill += KillRatio;
            hitRateLabel.text = Util.ToPercentage(Show_Kill);

            ///叠加时间
            Show_Time += TimeRatio;
            timeLabel.text = Util.ToTimeMinutes((int)Show_Time);

            ///叠加获得金币
            Show_BaseRewardGold += BaseRewardGoldRatio;
            coinLabel.text = (int)Show_BaseRewardGold + "";

            ///叠加获得钻石
            Show_BaseRewardGem += BaseRewardGemRatio;
            gemLabel.text = (int)Show_BaseRewardGem + "";

            ///倒计时
            showNum--;
            ///播放UIResults音效
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0.0f);
            yield return new WaitForSeconds(0.03f);
        }
        #endregion

        ///最后更新下列数据
        hitRateLabel.text = Util.ToPercentage(BattleScene.Instance.HitRate);
        // The exact final values are written after the loop because float steps and int truncation
        // can leave the labels slightly short.
        timeLabel.text = Util.ToTimeMinutes((int)BattleScene.Instance.PlayTime);
        lifeLabel.text = Util.ToPercentage(BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax);
        coinLabel.text = baseRewardGold.ToString();
        gemLabel.text = baseRewardGem.ToString();


        // One second passes before any extra gold or gems are counted in.
        yield return new WaitForSeconds(1);

        #region 显示下列几个数值的变化
        // The extra count-up runs only when there is a positive extra, in 20 steps of one
        // twentieth each.
        if (extraGold > 0 || extraGem > 0)
        {
            showNum = 20;
            float Show_extraGold = 0f;
            float Show_extraGem = 0f;
            float extraGoldRatio = (float)extraGold / showNum;
            float extraGemRatio = (float)extraGem / showNum;
            while (showNum > 0)
            {
                Show_extraGold += extraGoldRatio;
                Show_extraGem += extraGemRatio;
                // The "+" part shows only once the truncated running value reaches 1. An extra of
                // 50 adds 2.5 per step, so the label reads "+2", "+5", "+7" and so on.
                coinLabel.text = baseRewardGold + ((int)Show_extraGold > 0 ? ("+" + (int)Show_extraGold) : "");
                gemLabel.text = baseRewardGem + ((int)Show_extraGem > 0 ? ("+" + (int)Show_extraGem) : "");
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath,0.0f);
                yield return new WaitForSeconds(0.03f);
            }
        }
        #endregion



        #region 加号后面显示的数值
        // Final text, for example "100+50", or just "100" when there is no extra.
        coinLabel.text = baseRewardGold + (extraGold > 0 ? ("+" + extraGold) : "");
        gemLabel.text = baseRewardGem + (extraGem > 0 ? ("+" + extraGem) : "");
        #endregion  //加号后面的数值

        ///显示切换
        FightingControler.ShowChangeDialog();


        #region   因为新手本不过就没有奖励
        // Level id 0 only shows the newcomer gift; on this path the method does not call
        // ShowEndSlot.
        if (levelData.Id == 0)
        {
            ///新手礼包的显示
            GiftUIControl.Instance.ShowXINREN();

        }
        else if (BattleScene.Instance.LootWeaponID != -1)
        {
            // Takes the first weapon gift whose Gift1ExtraData has the same original id as the
            // looted weapon. The gift dialog opens only if such a gift exists and the player lacks
            // that weapon, and closing it runs ShowEndSlot.
            GiftData _WeaponGiftData = null;
            foreach (GiftData item in DataManager.GiftDatas.Objects)
            {
                if (item.Type == (int)GiftType.WeaponGift && Util.GetOriginalID(item.Gift1ExtraData) == Util.GetOriginalID(BattleScene.Instance.LootWeaponID))
                {
                    _WeaponGiftData = item;
                    break;
                }
            }
            if (_WeaponGiftData != null && !Util.IsHaveWeapon(BattleScene.Instance.LootWeaponID))
            {
                GiftUIControl.Instance.ShowWUQI(_WeaponGiftData, 1, () =>
                {
                    ShowEndSlot();
                });
            }
            else
            {
                ShowEndSlot();
            }
        }
        else
        {
            ShowEndSlot();
        }

        #endregion



    }

    /// <summary>
    /// Type 2 levels go to the controller's ShowTouch; every other type gets the end slot for the
    /// level.
    /// </summary>
    private void ShowEndSlot()
    {
        if (levelData.Type == 2)
        {
            ///精英挑战的显示
            BattleStatsPanelController.m_pIns.ShowTouch();
        }
        else
        {
            //显示通关后的操作
            endSlot.Show(levelData);
        }
    }
}
