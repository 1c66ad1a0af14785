/*
 * Drives battle levels through play's typed commands and checks what the battle scene, its UI and
 * the save hold afterwards. StartLevel prepares the save before the Battle scene opens, so
 * whatever a test changes in the save first is what the level starts with. Fight and WaitFor step
 * frames in half-second runs until a condition holds or their time is spent. The tests then read
 * BattleScene.Instance, the UI singletons and GameRunningData, and most end by checking that the
 * engine recorded no exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>A player who has done the tutorial and its guides starts a level.</summary>
    static void StartLevel(int levelId)
    {
        // CurrLevel is set one below the level played, for example 2 for level 3; the escape test
        // checks that winning level 3 raises it to 3.
        Save.CurrLevel = levelId - 1;
        Save.LevelId = levelId;
        // Marking zones 1 to 80 finished keeps guide zones from starting, since a finished zone is
        // not started again.
        Save.FinishedGuideZoneID.AddRange(Enumerable.Range(1, 80));
        // Fixes Unity's random sequence, so spawns and drops repeat from run to run.
        Random.seed = 7;
        Play("Battle");
    }

    static BattleScene Battle { get { return BattleScene.Instance; } }

    /// <summary>Plays as a player does: fires towards the nearest zombie, walks on when none is near.</summary>
    static bool Fight(System.Func<bool> until, float seconds)
    {
        // Each pass runs half a second of frames, so the condition is only checked between runs
        // and can hold up to half a second before it is seen.
        for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end && !until(); )
        {
            Transform hero = Battle.hero.transform;
            // Only living zombies count, and nearness is horizontal distance alone.
            Character near = Battle.GetEnemies().Where(e => !e.Dying && e is Zombie)
                .OrderBy(e => Mathf.Abs(e.transform.position.x - hero.position.x)).FirstOrDefault();
            // With no zombie, dx is 99, so the hero fires right and walks.
            float dx = near == null ? 99 : near.transform.position.x - hero.position.x;
            // The fire axis takes dx's sign, and walking starts only beyond 4 units. For example,
            // dx = -6 gives Fire -1 and Horizontal 1, because Horizontal is never negative.
            Do("axis Fire " + (dx < 0 ? -1 : 1), "axis Horizontal " + (Mathf.Abs(dx) > 4 ? 1 : 0));
            Engine.Run(0.5f);
        }
        // The condition is checked again here, so one that comes true during the last run still
        // counts.
        return until();
    }

    [Fact]
    public void KillLevelFinishesAfterItsTargetKillsStageByStage()
    {
        StartLevel(1);
        QuestObjective_Kill kill = Battle.GetComponent<QuestObjective_Kill>();
        // Level 1's kill quest has two stages, reached at 10 and at 20 kills.
        Assert.Equal(new[] { 10, 20 }, kill.questStageTargets);
        // Stage 1 is reached once the first target of 10 kills is met.
        Assert.True(Fight(() => Battle.currHeroStage == 1, 120));
        Assert.True(kill.counter >= 10);
        Assert.True(Fight(() => Battle.quest.isFinished, 120));
        Assert.True(kill.counter >= 20);
        Assert.True(Battle.missionComplete.activeSelf);
        // the plane lands away from the hero, who walks to it
        Do("axis Fire 0", "axis Horizontal 0", "wait 1");
        // Mission complete is shown, but the fight has not ended while the hero is still away from
        // the plane.
        Assert.False(Battle.isComplete);
        // The hero walks up or down towards the plane, depending on which side it landed.
        Do("axis Vertical " + (Battle.missionComplete.transform.position.y > Battle.hero.transform.position.y ? 1 : -1));
        Assert.True(WaitFor(() => Battle.isComplete, 5));
        NoExceptions();
    }

    [Fact]
    public void SurviveLevelFinishesAfterItsTime()
    {
        // Slot 0 gets weapon 7 with 30 rounds and 9 boxes, so the hero can keep firing for the
        // whole level.
        Save.Weapons[0] = new BattleWeapon() { WeaponId = 7, Ammo = 30, AmmoBox = 9 };
        StartLevel(2);
        // Not finished after 55 seconds but finished within 10 more, so level 2's time lies
        // between about 55 and 65 seconds.
        Assert.False(Fight(() => Battle.quest.isFinished, 55));
        Assert.True(Fight(() => Battle.quest.isFinished, 10));
        Assert.False(Battle.hero.Dying);
        NoExceptions();
    }

    [Fact]
    public void BossLevelShowsTheBossBarAndIsWonWithTheMechItsWoundsUnlock()
    {
        StartLevel(4);
        // The boss bar stays hidden until the boss is shown.
        BossBlood bar = BattleUIController.Instance._bossBlood;
        Assert.False(bar.gameObject.activeInHierarchy);
        Assert.True(Fight(() => bar.gameObject.activeInHierarchy, 120));
        // The bar's name comes from row 10 of the zombie table.
        Assert.Equal(DataManager.Zombies.GetObject(10).Name, bar.bossName.text);
        // the boss's wounds unlock the mech, which beats it
        MechControl mech = BattleUIController.Instance.mechControl;
        // Waits until the mech is unlocked and its cooldown has run out, because a click before
        // then would not call it.
        Assert.True(Fight(() => !mech.Lock.activeSelf && mech.CDMask.GetComponent<RollButton>().IsCanRoll(), 120));
        Click(mech.transform);
        Assert.True(Fight(() => Battle.quest.isFinished, 60));
        // One boss won counts once in the boss achievement.
        Assert.Equal(1, Save.AchievementBoss);
        NoExceptions();
    }

    [Fact]
    public void MechIsCalledFightsAndLeavesWhenItsTimeIsUp()
    {
        StartLevel(5);
        MechControl mech = BattleUIController.Instance.mechControl;
        // At level 5 the mech is unlocked from the start, so only its cooldown is waited for.
        Assert.True(Fight(() => mech.CDMask.GetComponent<RollButton>().IsCanRoll(), 60));
        Click(mech.transform);
        // Calling the mech replaces the hero with a Mech.
        Assert.IsType<Mech>(Battle.hero);
        int kills = Save.AchievementKill;
        // The kill count rising shows that the mech itself kills zombies.
        Assert.True(Fight(() => Save.AchievementKill > kills, 20));
        // When the mech's time is up, a Hero takes its place again, and it is still alive.
        Assert.True(Fight(() => Battle.hero is Hero, 40));
        Assert.False(Battle.hero.Dying);
        NoExceptions();
    }

    [Fact]
    public void HeroKilledByZombiesEndsTheFightUnrevivedWithNoReward()
    {
        // With no gems, the revive offered after death cannot be paid for.
        Save.GemSize = 0;
        StartLevel(2);
        int gold = Save.GoldSize;
        // Nothing is steered here, so the zombies kill the hero.
        Assert.True(WaitFor(() => Battle.hero.Dying, 120));
        Assert.True(WaitFor(() => GiftUIControl.Instance.gameObject.activeSelf, 5));
        Click(GiftUIControl.Instance.GetComponentsInChildren<Gift>().First(g => g.name == "FUHUO").transform.Find("Ok"));
        Engine.Run(1);
        // The hero is still dying after the revive was asked for without gems.
        Assert.True(Battle.hero.Dying);
        Do("click GiftUIControl OnCloseClick", "wait 1");
        // Closing the gift panel ends the fight as a loss, and the save's gold stays as it was.
        Assert.True(Battle.isComplete);
        Assert.True(BattleStatsPanelController.m_pIns.lose.activeSelf);
        Assert.False(Battle.quest.isFinished);
        Assert.Equal(gold, Save.GoldSize);
        NoExceptions();
    }

    [Fact]
    public void EscapeLevelWonWritesScoreRewardsAndTheNextLevelIntoTheSave()
    {
        StartLevel(3);
        int gold = Save.GoldSize, gems = Save.GemSize;
        Assert.True(Fight(() => Battle.quest.isFinished, 120));
        Assert.True(Battle.missionComplete.activeSelf);
        float planeY = Battle.missionComplete.transform.position.y;
        // Firing stops and the hero walks vertically towards where the plane landed.
        Do("axis Fire 0", "axis Horizontal 0", "axis Vertical " + (planeY > Battle.hero.transform.position.y ? 1 : -1));
        Assert.True(WaitFor(() => BattleStatsPanelController.m_pIns.win.gameObject.activeSelf, 10));
        // Five more seconds let the win be written into the save before it is read.
        Engine.Run(5);
        Assert.Equal(3, Save.CurrLevel);
        int score = Save.LevelScore[3];
        // The reward is the table row for level 3 and the score the save now holds.
        LevelRewardData reward = DataManager.LevelRewads.Objects.First(r => r.LevelId == 3 && r.Score == score);
        // Gold is checked with at least, because coins picked up during the fight also add gold;
        // gems are checked exactly.
        Assert.True(Save.GoldSize >= gold + reward.Gold);
        Assert.Equal(gems + reward.Gem, Save.GemSize);
        // Reloading from storage shows that the new level reached the saved file, not only the
        // object in memory.
        GameRunningData.Load();
        Assert.Equal(3, GameRunningData.Instance.CurrLevel);
        NoExceptions();
    }

    [Fact]
    public void ZombieDamageFollowsTheAttackAndDefenceFactor()
    {
        StartLevel(1);
        // A zombie is taken from the pool and given id 3. Because applyData is set, Init loads its
        // stats from that table row.
        Zombie armoured = PoolManager.Instance.BorrowResource("Prefab/Zombies/Zombie").GetComponent<Zombie>();
        armoured.id = 3;
        armoured.applyData = true;
        armoured.Init(PoolManager.Instance._resourcePool["Prefab/Zombies/Zombie"]);
        Assert.Equal(3, armoured.defenceType);
        float life = armoured.life;
        armoured.TakeDamage(100, 1);
        // Attack type 1 against defence type 3 loses 40 of 100 damage, checked to 3 decimals, so
        // the factor is 0.6.
        Assert.Equal(60, life - armoured.life, 3);
        // an attack type with no factor against this defence does its whole damage
        life = armoured.life;
        armoured.TakeDamage(100, 4);
        Assert.Equal(100, life - armoured.life, 3);
    }

    [Fact]
    public void GoldCoinPickedUpAddsItsValueToTheSave()
    {
        StartLevel(1);
        int gold = Save.GoldSize;
        // A gold coin is borrowed from the pool and placed half a unit from the hero.
        GameObject coin = PoolManager.Instance.BorrowResource(PoolManager.GoldFilePath);
        Loot loot = coin.GetComponent<Loot>();
        loot.Init(PoolManager.Instance._resourcePool[PoolManager.GoldFilePath]);
        // The value is set after Init, so the amount checked is 5.
        loot.value = 5;
        coin.transform.parent = Battle.enemiesRoot;
        coin.transform.position = Battle.hero.transform.position + new Vector3(0.5f, 0);
        Engine.Run(1);
        Assert.Equal(gold + 5, Save.GoldSize);
        // Picking the coin up deactivates it.
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void ItemGiftWithTooFewGemsGoesToPaymentWhichAnswersUnpaid()
    {
        // The lucky gift is marked bought, no medical kits are held, and there are only 5 gems.
        Save.LuckyGiftIsBuy = true;
        Save.MedicalCount = 0;
        Save.GemSize = 5;
        StartLevel(1);
        // Pressing and releasing the medical axis with no kits left opens the gift panel.
        Do("axis Medical 1", "axis Medical 0");
        Assert.True(GiftUIControl.Instance.gameObject.activeSelf);
        Click(GiftUIControl.Instance.transform.GetComponentsInChildren<Gift>().First(g => g.name == "DAOJV").transform.Find("Ok"));
        Engine.Run(1);
        // Payment answers unpaid, so neither gems nor kits change.
        Assert.Equal(5, Save.GemSize);
        Assert.Equal(0, Save.MedicalCount);
        NoExceptions();
    }

    [Fact]
    public void ReloadRefillsTheWeaponThatRanDryWhenThePlayerSwitchesAwayMeanwhile()
    {
        // Weapon 7's ammo, 1 round and 5 boxes, is also written to PlayerPrefs under "Ammo7".
        GameRunningData.SaveWeaponAmmo(Save.Weapons[0] = new BattleWeapon() { WeaponId = 7, Ammo = 1, AmmoBox = 5 });
        Save.Weapons[1] = new BattleWeapon() { WeaponId = 1 };
        StartLevel(1);
        Hero hero = Battle.GetHero();
        // A 0.3-second burst spends the only round and flags the weapon for reload.
        Do("axis Fire 1", "wait 0.3", "axis Fire 0");
        Assert.True(hero.changeWeaponAmmo);
        // Holding the change axis switches to slot 1. The 3-second wait lets weapon 7's reload
        // finish in the background.
        Do("axis Change Weapon 1.5", "wait 0.5", "axis Change Weapon 0", "wait 3");
        Assert.Equal(1, hero.weaponIndex);
        Assert.Equal(40, hero.weapons[0].Ammo);
        // The reload takes one box: 5 becomes 4, and the magazine holds 40.
        Assert.Equal(4, hero.weapons[0].AmmoBox);
        // The refill is stored as "rounds,boxes".
        Assert.Equal("40,4", PlayerPrefs.GetString("Ammo7"));
        // Weapon 1 never had ammo stored.
        Assert.False(PlayerPrefs.HasKey("Ammo1"));
        // The ammo label now shows slot 1's weapon, not weapon 7's count.
        Assert.Equal("无限  ", BattleUIController.Instance.AmmoText.text);
        NoExceptions();
    }

    [Fact]
    public void InvincibilityAndFreezingLastTheirTimeOnly()
    {
        StartLevel(1);
        // invincible again before the first has ended: damage comes back when both are over
        Character hero = Battle.hero;
        hero.Invincible(0.4f);
        Engine.Run(0.2f);
        // A damageScale of 0 means the hero takes no damage while invincible.
        Assert.Equal(0, hero.damageScale);
        hero.Invincible(0.4f);
        Engine.Run(1);
        // One second after the second call, both spans have ended and damage is back to full.
        Assert.Equal(1, hero.damageScale);
        // a zombie frozen when it died comes back from the pool free to move
        Zombie zombie = PoolManager.Instance.BorrowResource("Prefab/Zombies/Zombie").GetComponent<Zombie>();
        zombie.Init(PoolManager.Instance._resourcePool["Prefab/Zombies/Zombie"]);
        // Freezing for 10 seconds, then dying at once, leaves the zombie frozen when it returns to
        // the pool.
        zombie.Freeze(10);
        zombie.Die();
        zombie.Init(PoolManager.Instance._resourcePool["Prefab/Zombies/Zombie"]);
        Assert.False(zombie.Freezed);
    }

    [Fact]
    public void SaberLungesEveryThirdStrikeWithItsExtraDamage()
    {
        // Weapon 2 in slot 0 makes the hero's only active Weapon_Hero the one measured.
        Save.Weapons[0] = new BattleWeapon() { WeaponId = 2 };
        StartLevel(1);
        Hero hero = Battle.GetHero();
        Weapon saber = hero.GetComponentsInChildren<Weapon_Hero>().Single(w => w.gameObject.activeInHierarchy);
        float plain = saber.DamageCorrection();
        hero.OnFire();
        hero.OnFire();
        Assert.Equal(plain, saber.DamageCorrection());
        hero.OnFire();
        // The third strike multiplies the correction by 2.5; for example, 1 becomes 2.5.
        Assert.Equal(plain * 2.5f, saber.DamageCorrection(), 3);
        hero.OnFire();
        // The fourth strike starts the count again.
        Assert.Equal(plain, saber.DamageCorrection());
    }

    [Fact]
    public void PauseStopsTheGameAndResumeRestoresItsSpeed()
    {
        StartLevel(1);
        Do("click BattleScene TogglePause");
        // Pausing sets timeScale to 0 and shows the pause panel.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Battle.pausePanel.gameObject.activeSelf);
        float t = Time.time;
        Engine.Run(1);
        // A second of frames leaves Time.time where it was.
        Assert.Equal(t, Time.time);
        Do("click BattlePausePanelController OnResumeClick");
        // Resuming restores a timeScale of 1 and hides the panel.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Battle.pausePanel.gameObject.activeSelf);
    }
}
