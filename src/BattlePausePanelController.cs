/*
 * Both handlers forward to BattleScene.Instance, resume through TogglePause and back through Back.
 */
using UnityEngine;

/// <summary>
/// 暂停界面：继续战斗，或返回
/// </summary>
public class BattlePausePanelController : MonoBehaviour
{
    public void OnResumeClick()
    {
        BattleScene.Instance.TogglePause();
    }

    public void OnBackClick()
    {
        BattleScene.Instance.Back();
    }
}
