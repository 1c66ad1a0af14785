/// <summary>
/// 新手引导的一步（GuideDatas 表），同一 ZoneId 的各步 Id 连续
/// </summary>
public class GuideData
{
    public int Id;
    /// <summary>
    /// Matches GuideSpot values, for example 3 for the attack-button steps.
    /// </summary>
    public int ZoneId;
    public string Text;
    public string NPCName;
    public string NPCGameObject;
    public float NPCPositionX;
    public float NPCPositionY;
    public string SoundPath;
    public string CopyButton;       // 要高亮的按钮路径，逗号分隔
    public string SimInput;         // 等待的输入轴，逗号分隔
    public bool TouchScreen;
    public float TouchScreenDelayTime;
    public float TimeScale;
    public float LocalScale;
    public bool UseButtonPos;
    public float ShowArrowOffsetX;
    public float ShowArrowOffsetY;
    public float ArrowEulerAngles;
    public bool ShowFinger;
    public bool ShowArrow;
}
