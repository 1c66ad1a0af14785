/*
 * Runs the post-battle card flip: Show picks the finished level's reward row and resets the panel,
 * OnCardClick rolls the prize once and reveals the continue button, and OnContinueClick leaves the
 * battle scene.
 */
using UnityEngine;

/// <summary>
/// 战后翻牌：翻开牌按本关 EndSlotDatas 的概率得到奖品，然后点继续返回
/// </summary>
public class BattleStatsPanelEndSlot : MonoBehaviour
{
    public UILabel prize;
    public GameObject continueButton;

    private EndSlotData _data;
    private bool _opened;

    public void Show(LevelData levelData)
    {
        gameObject.SetActive(true);
        _data = null;
        foreach (EndSlotData d in DataManager.EndSlotDatas.Objects)
        {
            if (d.Id == levelData.Id)
            {
                _data = d;
                break;
            }
        }
        _opened = false;
        prize.text = string.Empty;
        continueButton.SetActive(false);
    }

    public void OnCardClick()
    {
        if (_opened)
            return;
        _opened = true;
        AudioManager.PlaySound(AudioManager.EndSlotFilePath);
        // The roll wins when Random.value is below Probability, so 0.3 wins about 30% of flips and
        // 0 never wins.
        if (_data != null && Random.value < _data.Probability)
        {
            Util.GetItem((Item_Type)_data.Type, _data.ExtraData, _data.Amount);
            prize.text = _data.Text;
        }
        else
        {
            prize.text = GlobalText.FragmentGET2;
        }
        continueButton.SetActive(true);
    }

    public void OnContinueClick()
    {
        BattleScene.Instance.Back();
    }
}
