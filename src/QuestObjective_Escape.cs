/*
 * Completes when the hero's x position reaches target. That position, floored at 0, serves as
 * counter, and the player is prompted to move forward.
 */
using UnityEngine;

public class QuestObjective_Escape : QuestObjective
{
    private float lastCounter;

    private float coolDown;
    private float coolDownTemp;

    void Start()
    {
        coolDown = 10f;
        coolDownTemp = 0;
    }
    void Update()
    {


        if (isFinished)
            return;
        // The Go prompt shows every 10 seconds. Moving backward resets the cooldown, so the prompt
        // shows on the next frame.
        if (coolDownTemp > 0)
        {
            coolDownTemp -= Time.deltaTime;
        }
        else
        {
            BattleUIController.Instance.battleGo.ShowGo();
            coolDownTemp = coolDown;
        }


        counter = BattleScene.Instance.hero.transform.position.x;
        if (counter < 0)
        {
            counter = 0;
        }
        if (counter < lastCounter)
        {
            coolDownTemp = 0;
        }


        // Within 10 units of the goal the plane is shown; with target 100, that starts at x 90.
        if (counter >= target - 10)
        {
            BattleScene.Instance.ShowPlane(target, false);
        }
        isFinished = (counter >= target);

        lastCounter = counter;
    }
}
