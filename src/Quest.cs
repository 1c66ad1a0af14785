/*
 * Finishes once every objective reports finished, then runs the onFinish delegates a single time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest : MonoBehaviour
{
    public QuestObjective[] objectives;
    public bool isFinished = false;

    public List<EventDelegate> onFinish = new List<EventDelegate>();

    // Use this for initialization
    void Start()
    {
        // With no assigned objectives it gathers the QuestObjective components on its own
        // GameObject. If none exist, the quest finishes on its first Update.
        if (objectives == null || objectives.Length == 0)
        {
            objectives = GetComponents<QuestObjective>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isFinished)
            return;
        foreach (var obj in objectives)
        {
            if (!obj.isFinished)
                return;
        }
        isFinished = true;

        EventDelegate.Execute(onFinish);
    }
}
