/*
 * Counts zombie deaths toward target: all zombies when zombieId is 0, otherwise only that id. It
 * also tracks stage thresholds through StageCount.
 */
using UnityEngine;

public class QuestObjective_Kill : QuestObjective
{
	public int zombieId;
    public bool isStageFinished = false;
    public int curStageIndex = 0;
    public int[] questStageTargets;  //一次击杀的数量关卡
    protected int stageCounter = 0;  //分段数
	public override void OnEvent(EventBus.EventType type, object param)
	{
        if (isFinished)
            return;

        if (type == EventBus.EventType.UnitDead && param is Zombie)
		{
			Zombie zombieParam = param as Zombie;
            // Deaths whose original id is 41 are ignored entirely and count toward neither the
            // stages nor the target.
            if (Util.GetOriginalID(zombieParam.id) == 41) {
                return;
            }
            StageCount();           


			if (zombieId == 0 || zombieParam.id == zombieId)
			{
				counter++;
				if (counter >= target)
				{
					BattleScene.Instance.SlowAndZoomIn(0.2f, zombieParam.transform.position,1.5f, 2);
					isFinished = true;
					return;
				}
			}
		}
	}
    /// <summary>
    /// 关卡内分段统计
    /// </summary>
    protected virtual void StageCount() {
        // With stage targets {5, 10, 20}, the fifth death moves to stage 1 and the tenth to stage
        // 2, the last stage, after which counting stops; stageCounter is never reset. An empty
        // array returns at once.
        bool isHighestStage = curStageIndex >= questStageTargets.Length - 1;
        if (isHighestStage) {
            return;
        }
        stageCounter++;                
        if (stageCounter >= questStageTargets[curStageIndex] && curStageIndex < questStageTargets.Length-1) {
            curStageIndex++;
            isStageFinished = true;
        }
    }
}
