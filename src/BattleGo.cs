/*
 * Each ShowGo call resets a countdown, and Update hides the prompt once the countdown reaches
 * zero. The sound plays only on the call that makes the prompt appear.
 */
using UnityEngine;

/// <summary>
/// “GO→”提示：提示英雄继续前进，最后一次 ShowGo 之后显示 showTime 秒
/// </summary>
public class BattleGo : MonoBehaviour
{
    public float showTime = 2;

    private float _time;

    public void ShowGo()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            AudioManager.PlaySound(AudioManager.GoFilePath);
        }
        _time = showTime;
    }

    void Update()
    {
        _time -= Time.deltaTime;
        if (_time <= 0)
            gameObject.SetActive(false);
    }
}
