/// <summary>
/// 界面上的大血条（如 BOSS 血条）：由子类自己画出血量
/// </summary>
public abstract class AbstractBlood : LifeBar
{
    public abstract override void UpdateLifeBar(float lifeScale);
}
