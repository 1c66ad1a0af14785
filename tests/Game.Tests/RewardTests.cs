/*
 * Checks that gifts, daily awards, achievements, hero building and guide zones pay or start once
 * and only when they should. EnterLevelScene writes a save at CurrLevel 2 with guide zones 1 to 80
 * finished, opens the map and steps one frame so its UI can be clicked. GiftOk finds the Ok button
 * of a named gift in the gift panel. Money gifts go through AndroidJavaObject's payment answer,
 * which is unpaid unless a test switches it to paid. Several tests reload the save from storage to
 * check what was written.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
    static void EnterLevelScene()
    {
        Save.CurrLevel = 2;
        Save.FinishedGuideZoneID.AddRange(Enumerable.Range(1, 80));
        GameRunningData.Save();
        Play("Level");
        Engine.Step();
    }

    static Transform GiftOk(string gift)
    {
        // The gift's name picks the entry, and its Ok child is the button clicked.
        return GiftUIControl.Instance.GetComponentsInChildren<Gift>().First(g => g.name == gift).transform.Find("Ok");
    }

    [Fact]
    public void GemPricedGiftGrantsItsItemsOnceForItsPrice()
    {
        Save.GemSize = 40;
        EnterLevelScene();
        // Gift row 3 gives its price and the amounts of its first two items.
        GiftData items = DataManager.GiftDatas.GetObject(3);
        int medical = Save.MedicalCount, grenades = Save.GrenadesCount;
        GiftUIControl.Instance.ShowDAOJV();
        Engine.Step();
        Transform ok = GiftOk("DAOJV");
        Click(ok);
        Assert.Equal(40 - items.PriceGem, Save.GemSize);
        Assert.Equal(medical + items.Gift1Amount, Save.MedicalCount);
        Assert.Equal(grenades + items.Gift2Amount, Save.GrenadesCount);
        // The Ok button is hidden after buying, so the gift cannot be bought twice.
        Assert.False(ok.gameObject.activeInHierarchy);
        NoExceptions();
    }

    [Fact]
    public void MoneyGiftAnsweredUnpaidGrantsNothing()
    {
        EnterLevelScene();
        int gems = Save.GemSize, medical = Save.MedicalCount;
        GiftUIControl.Instance.ShowXINSHOU();
        Engine.Step();
        Click(GiftOk("XINSHOU"));
        // Two frames give the payment time to answer.
        Engine.Step(2);
        Assert.False(Save.LuckyGiftIsBuy);
        Assert.Equal(gems, Save.GemSize);
        Assert.Equal(medical, Save.MedicalCount);
        NoExceptions();
    }

    [Fact]
    public void MoneyGiftAnsweredPaidGrantsItsItemsOnce()
    {
        GiftData gift = DataManager.GiftDatas.GetObject(1);
        // Payment answers paid for this test only. The finally block switches it back, so an
        // assertion failure cannot leak paid answers into later tests.
        AndroidJavaObject.AnswerPaidForTests(true);
        try
        {
            EnterLevelScene();
            int medical = Save.MedicalCount, grenades = Save.GrenadesCount;
            Transform icon = GameUIControler.m_pIns.m_Beginner.transform;
            // Clicking the beginner icon opens the gift panel.
            Click(icon);
            Click(GiftOk("XINSHOU"));
            Engine.Step(2);
            Assert.True(Save.LuckyGiftIsBuy);
            // Gift row 1 puts medical kits in its second item and grenades in its third.
            Assert.Equal(medical + gift.Gift2Amount, Save.MedicalCount);
            Assert.Equal(grenades + gift.Gift3Amount, Save.GrenadesCount);
            // Once bought, the beginner icon is hidden.
            Assert.False(icon.gameObject.activeSelf);
        }
        finally { AndroidJavaObject.AnswerPaidForTests(false); }
        NoExceptions();
    }

    [Fact]
    public void DailyAwardPaysOnceADayAndTheNextOnTheNextDay()
    {
        EnterLevelScene();
        DailyAwardsUIControler daily = GameUIControler.m_pIns.m_DailyAwards;
        Assert.True(daily.gameObject.activeSelf);
        int gold = Save.GoldSize;
        Do("click DailyAwardsUIControler OnDailyReceiveClick");
        Assert.Equal(gold + DataManager.DailyAwardsDatas.GetObject(1).Amount, Save.GoldSize);
        // The first award received is day 1.
        Assert.Equal(1, Save.Last_Award_Which);
        Do("click DailyAwardsUIControler OnDailyReceiveClick");
        // A second receive on the same day pays nothing more.
        Assert.Equal(gold + DataManager.DailyAwardsDatas.GetObject(1).Amount, Save.GoldSize);

        // the next day
        GameRunningData.SaveData("AwardDay", int.Parse(System.DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));
        GameRunningData.Save();
        // Reset and then Load act like a fresh start of the game from storage.
        Engine.Reset();
        GameRunningData.Load();
        int medical = GameRunningData.Instance.MedicalCount;
        Play("Level");
        Engine.Step();
        Assert.True(GameUIControler.m_pIns.m_DailyAwards.gameObject.activeSelf);
        Do("click DailyAwardsUIControler OnDailyReceiveClick");
        Assert.Equal(2, GameRunningData.Instance.Last_Award_Which);
        // Day 2's award is paid in medical kits.
        Assert.Equal(medical + DataManager.DailyAwardsDatas.GetObject(2).Amount, GameRunningData.Instance.MedicalCount);
        NoExceptions();
    }

    [Fact]
    public void MainMenuShowsTheSeventhDailyAwardOnceTheSixthIsReceived()
    {
        // With day 6 received, the main menu shows day 7's award.
        Save.Last_Award_Which = 6;
        Save.DailyAwardsHasReceived = true;
        GameRunningData.Save();
        Play("MainMenu");
        Engine.Step();
        NoExceptions();
        DailyAwardsUI award = Object.FindObjectOfType<DailyAwardsUI>();
        Assert.Equal(7, award.Day);
        Assert.Equal(DataManager.DailyAwardsDatas.GetObject(7).Text, award.transform.Find("Name").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ReachedAchievementPaysOnceAndAnUnreachedOneCannotBeReceived()
    {
        // 60 kills reaches achievement 1 but not achievement 2, whose target is 500.
        Save.AchievementKill = 60;
        EnterLevelScene();
        Click(MapUIControler.m_pIns.transform.Find("MainBar/Medal"));
        Engine.Step();
        AchievementItem reached = MedalUIControler.m_pIns.GetComponentsInChildren<AchievementItem>().Single(i => i._achievementData.Id == 1);
        Assert.True(reached._ReceiveButton.activeSelf);

        // received while the rest of the list is still coming in
        int gold = Save.GoldSize;
        Click(reached._ReceiveButton.transform);
        Engine.Run(2);
        // Achievement 1 pays 500 gold and is recorded as received.
        Assert.Equal(gold + 500, Save.GoldSize);
        Assert.Contains(1, Save.ReceivedAchievement);
        AchievementItem[] items = MedalUIControler.m_pIns.GetComponentsInChildren<AchievementItem>();
        // The list matches what should show, in the same order, and the received achievement is
        // dropped from it.
        Assert.Equal(MedalControler.GetAllAchievementDataShouldShow().Select(a => a.Id), items.Select(i => i._achievementData.Id));
        Assert.DoesNotContain(items, i => i._achievementData.Id == 1);
        AchievementItem unreached = items.Single(i => i._achievementData.Id == 2);
        Assert.False(unreached._ReceiveButton.activeSelf);
        // The progress labels read kills over target.
        Assert.Equal("60/500", string.Concat(unreached._ProgressGameObject.GetComponentsInChildren<UILabel>().Select(l => l.text)));
        NoExceptions();
    }

    [Theory]
    [InlineData(20, true)]
    [InlineData(19, false)]
    public void HeroIsBuiltInItsDnaDialogFromEnoughFragmentsOnly(int fragments, bool built)
    {
        // Fragments are added for hero 7; 20 are enough to build it and 19 are not.
        FragmentUtils.AddFragment(Fragment_Type.Hero, FragmentUtils.GetFragmentIDByHeroMechID(7), fragments);
        // With no gold or gems, fragments are the only way the hero could be built.
        Save.GoldSize = 0;
        Save.GemSize = 0;
        EnterLevelScene();
        Click(MapUIControler.m_pIns.transform.Find("MainBar/Hero"));
        Engine.Run(1);
        // Two Next clicks come before DNABuild opens the build dialog.
        Do("click PanelHeroControler OnNextClick", "click PanelHeroControler OnNextClick", "click PanelHeroControler DNABuild");
        Click(PanelHeroControler.m_pIns._dnaDialog.transform.Find("Build"));
        Assert.Equal(built, Util.IsHaveHeroOrMech(7));
        // Building uses all 20 fragments; when the build fails, the fragments are kept.
        Assert.Equal(built ? 0 : fragments, FragmentUtils.GetHeroFragment(7));
        NoExceptions();
    }

    [Fact]
    public void FinishedGuideZoneIsNotStartedAgain()
    {
        // No guide zone is marked finished, so the guide starts in the battle.
        Save.LevelId = 0;
        Play("Battle");
        Engine.Run(1.5f);
        GuideUIControler guide = GuideUIControler.m_pIns;
        // After 1.5 seconds, zone 2 is running.
        Assert.Equal(2, guide.ZoneID);
        Assert.NotNull(guide.currGuide);
        // Clicking the mask and walking completes zone 2, which is then recorded as finished.
        Do("click BattleUI/Mask", "axis Horizontal 1", "wait 1");
        Assert.Contains(2, Save.FinishedGuideZoneID);
        Assert.True(WaitFor(() => guide.currGuide == null, 5));
        // A finished zone is refused, while an unfinished one still starts.
        Assert.False(guide.StartGuideZoneByID(2));
        Assert.True(guide.StartGuideZoneByID(3));
        NoExceptions();
    }
}
