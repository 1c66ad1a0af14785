/// <summary>
/// 碎片类型
/// </summary>
public enum Fragment_Type
{
    Hero = 0,
    Weapon = 1,
    Mech = 2,
}
