/// <summary>
/// 角色状态
/// </summary>
public enum HeroState
{
    Other,
    Rolling,
}
