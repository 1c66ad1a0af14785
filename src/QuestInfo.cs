/*
 * Shows the battle quest's progress in one label and one slider. Start picks a text format by each
 * objective's concrete type and fills the label. Update then, roughly every 0.7 seconds, refreshes
 * the text and animates the slider toward counter divided by target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestInfo : MonoBehaviour
{
    private Quest _quest;
    public UILabel _labels;
    public UISlider _uislider;
    private string StatusText;

    private float TempTime = 0;
    private float DelayTime = 0.7f;



    void Start()
    {
        _quest = BattleScene.Instance.quest;
        int count = _quest.objectives.Length;


        // With several objectives each pass overwrites StatusText and the label, so the last
        // objective's format and text are what remain.
        for (int i = 0; i < count; i++)
        {
            StatusText = "{0}";
            if ( i < _quest.objectives.Length)
            {
                QuestObjective questObj = _quest.objectives[i];

                // Order matters: QuestObjective_Boss derives from QuestObjective_Kill, so it must
                // be tested before Kill to get its own text.
                if (questObj is QuestObjective_Escape)
                {
                    StatusText = GlobalText.TargetEscape;
                }
                else if (questObj is QuestObjective_Survive)
                {
                    StatusText = GlobalText.TargetSurvive;
                }
                else if (questObj is QuestObjective_Boss)
                {
                    if (((QuestObjective_Boss)questObj).target == 1 && ((QuestObjective_Boss)questObj).zombieId > 0)
                    {
                        StatusText = GlobalText.TargetTJL;
                    }
                    else
                    {
                        StatusText = GlobalText.TargetBoss;
                    }
                }
                else if (questObj is QuestObjective_Kill)
                {
                    StatusText = GlobalText.TargetKill;
                }

            }


           

            _labels.text = string.Format(StatusText, _quest.objectives[i].GetStatusText());
        }
        _uislider.value = 0;
    }

    void Update()
    {


        if (TempTime > DelayTime)
        {
            for (int i = 0; i < _quest.objectives.Length; i++)
            {

                _labels.text = string.Format(StatusText, _quest.objectives[i].GetStatusText());
                // Progress is clamped to 0–1; for example, counter 3 of target 10 gives 0.3. A 0.6
                // s animation started every 0.7 s finishes before the next one begins.
                StartCoroutine(AddTextNum(_uislider, Mathf.Clamp((_quest.objectives[i].counter / _quest.objectives[i].target), 0, 1), 0.6f));
            }
            TempTime = 0;
        }
        else
        {
            TempTime += Time.deltaTime;
        }

        
    }

    /// <summary>
    /// Moves the slider linearly from its current value. From 0.2 to 0.5 over 0.6 s it reads 0.35
    /// at 0.3 s, and the final assignment lands exactly on the target.
    /// </summary>
    IEnumerator AddTextNum(UISlider label, float value, float duration = 0.2f)
    {
        float from = label.value;
        float t = 0f;
        while (t < duration)
        {
            label.value = from + (value - from) * t / duration;
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        label.value = value;
    }
}
