/// <summary>
/// 建筑物 (金矿等)
/// </summary>
public class Building : BuildingBase
{
}
