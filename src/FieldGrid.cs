using UnityEngine;

/// <summary>
/// 地图网格, 记录站在其上的单位
/// </summary>
public class FieldGrid : MonoBehaviour
{
    public int GridIndex;
    GameObject UnitObj;

    /// <summary>
    /// 单位被销毁后网格自动空出
    /// </summary>
    public bool HasUnit
    {
        get { return UnitObj != null; }
    }

    public void SetUnitObj(GameObject obj)
    {
        UnitObj = obj;
    }

    public void CleanUnit()
    {
        UnitObj = null;
    }
}
