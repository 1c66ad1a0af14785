/*
 * Counts kills of shield-type zombies, either any id or one given id. When one kill remains, it
 * moves that zombie's life bar onto the shared boss bar.
 */
using UnityEngine;

public class QuestObjective_Boss : QuestObjective_Kill
{
    public override string GetStatusText()
    {
        // A single named target shows the zombie's name instead of a remaining count.
        if (target == 1 && zombieId > 0)
        {
            return DataManager.Zombies.GetObject(zombieId).Name;
        }
        return base.GetStatusText();
    }

    public override void OnEvent(EventBus.EventType type, object param)
    {
        if (isFinished)
            return;

        if (type == EventBus.EventType.UnitDead && param is Zombie)
        {
            // Stage progress counts every zombie death. It is counted before the id and shield
            // filters, and without the id-41 exclusion used in the Kill base.
            StageCount();
            Zombie zombieParam = param as Zombie;

            if (zombieId == 0 || zombieParam.id == zombieId)
            {
                if (zombieParam.defenceType == (int)ZombieState.Shield)
                {
                    counter++;
                    if (counter >= target)
                    {
                        BattleScene.Instance.SlowAndZoomIn(0.2f, zombieParam.transform.position, 1.5f, 2);
                        isFinished = true;
                    }
                    // For whole-number counts this holds only when exactly one kill remains, for
                    // example target 3 after the second kill. The first living matching zombie
                    // gets the boss bar, and the loop stops.
                    if(target - counter < 1.5f && target -counter > 0.5f)
                    {
                        Character[] enemys = BattleScene.Instance.GetEnemies();
                        foreach (var c in enemys)
                        {
                            if (c.Dying) continue;
                            if (!(c is Zombie))
                                continue;
                            if (zombieId != 0 && ((Zombie)c).id != zombieId)
                                continue;
							c.lifeBar.HideBlood();
							c.lifeBar = BattleUIController.Instance._bossBlood as AbstractBlood;
							((BossBlood)c.lifeBar).ShowBossBlood(((Zombie)c).lifeSplit,((Zombie)c).zombieName,((Zombie)c).zombieLevel);
							c.UpdateLifeBar();
							break;
						}
                    }
                }

            }
        }
    }
}
