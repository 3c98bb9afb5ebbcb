using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 城墙: 可在墙上部署单位
/// </summary>
public class Fortress : BuildingBase
{
    public bool IsDeployUnit;                                   //是否可以部署单位
    public Transform[] WallPos;                                 //墙上的部署位置
    public List<GameObject> TopUnits = new List<GameObject>();  //墙上的单位

    /// <summary>
    /// 是否还有空的部署位置
    /// </summary>
    public bool HasFreePlace
    {
        get { return IsDeployUnit && TopUnits.Count < WallPos.Length; }
    }

    /// <summary>
    /// 把单位放到下一个空位上
    /// </summary>
    public void SetDeployUnit(GameObject unit)
    {
        unit.transform.position = WallPos[TopUnits.Count].position;
        TopUnits.Add(unit);
    }

    /// <summary>
    /// 移除墙上的单位, 其余单位依次靠拢
    /// </summary>
    public void RemoveWallUnit(GameObject unit)
    {
        TopUnits.Remove(unit);
        for (int i = 0; i < TopUnits.Count; i++)
        {
            TopUnits[i].GetComponent<MeleeSoldier>().OnUpgradeWallPos(WallPos[i].position);
        }
    }

    /// <summary>
    /// 随城墙一起回收墙上的单位
    /// </summary>
    public void OnSellUnit()
    {
        foreach (var item in TopUnits)
        {
            item.GetComponent<MeleeSoldier>().OnSellUnit(true);
        }
    }

    public override void OnDeath()
    {
        foreach (var item in TopUnits.ToArray())
        {
            item.GetComponent<MeleeSoldier>().OnDeathOnWall();
        }
        TopUnits.Clear();
        base.OnDeath();
    }
}
