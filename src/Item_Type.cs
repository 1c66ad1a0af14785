/// <summary>
/// 物品类型（数据表中的 Type / Gift1Type 等列存的就是这些数值）
/// </summary>
public enum Item_Type
{
    Gold = 0,
    Gem = 1,
    CharacterFragment = 2,
    WeaponFragment = 3,
    Medical = 4,
    Grenade = 5,
    Character = 6,
    Weapon = 7,
    TJL = 8,
    MechFragment = 9,
    Mech = 10,
}
