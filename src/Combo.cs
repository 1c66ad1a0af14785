///连击显示
using UnityEngine;

public class Combo : MonoBehaviour
{

    ///连击背景
    public GameObject Bg;
    ///连击数
    public UILabel Number;

    /// <summary>
    /// 连击获得金币显示
    /// </summary>
    public UILabel AddGold;

    ///<summary>
    /// 连击计数
    /// </summary>
    public int _comboCounter;
    
    // Use this for initialization
    void Start()
    {
        // The combo display starts hidden with a count of zero.
        gameObject.SetActive(false);
        _comboCounter = 0;
    }

    /// <summary>
    /// 连击动画结束后隐藏并重置计数
    /// </summary>
    public void OnComboTweenFinish()
    {
        // When the tween ends the streak ends too, so the next hit counts from 1.
        Bg.SetActive(false);
        _comboCounter = 0;
    }

    public void AddCombo()
    {
        _comboCounter++;
        // The display starts at 3 hits. Sounds play at 10, 20, 30, 40 and 50 with clip index
        // count/10 (1 to 5), and after that at each multiple of 50 with clip 5.
        if (_comboCounter >= 3)
        {
            ShowCombo();
            ///连击数不少于10时才播放音效
            if (_comboCounter >= 10)
            {
                //每10连击播放一次对应音效
                if (_comboCounter <= 50)
                {
                    
                    if (_comboCounter % 10 == 0)
                    {
                        int index = Mathf.Clamp(_comboCounter / 10, 0, 5);
                        AudioManager.PlaySound(AudioManager.ComboFilePath[index]);
                    }
                }
                else
                {
                    if (_comboCounter % 50 == 0)
                    {
                        AudioManager.PlaySound(AudioManager.ComboFilePath[5]);
                    }
                }
            }
        }

    }

    private void ShowCombo()
    {
        Bg.SetActive(true);
        Number.text = _comboCounter.ToString();
        // value is count × 0.05 clamped to 0–1: 10 hits gives 0.5 and the colour (1, 0.5, 0.5),
        // and from 20 hits it is pure red. The scale target is value + 0.5, so at most 1.5.
        float value = Mathf.Lerp(0.0f, 1.0f, _comboCounter * 0.05f);
        Number.color = new Color(1, 1 - value, 1 - value);
        gameObject.SetActive(true);

        ///根据连击数放大数字
        TweenScale t_scale = Number.GetComponent<TweenScale>();
        t_scale.to = Vector3.one * (value + 0.5f);
        t_scale.ResetToBeginning();
        t_scale.PlayForward();
    }
}
