/// <summary>
/// 携带的武器及其弹药
/// </summary>
public class BattleWeapon
{
    public int WeaponId;
    public int Ammo;        // 当前弹匣中的子弹
    public int AmmoBox;     // 弹匣数（含当前弹匣）
}
