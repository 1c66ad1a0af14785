/// <summary>
/// 机甲武器（MechWeapons 表）：机枪与主炮
/// </summary>
public class MechWeaponData : WeaponSimpleData
{
    public int AmmoCapacity;
    public string OutOfAmmoSoundPath;
}
