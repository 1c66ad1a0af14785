/*
 * Finishes once counter, accumulated from frame time, reaches target seconds.
 */
using UnityEngine;

public class QuestObjective_Survive : QuestObjective
{
    void Update()
    {
        if (isFinished)
            return;
        counter += Time.deltaTime;
        if (counter >= target)
        {
            isFinished = true;
        }
    }
}
