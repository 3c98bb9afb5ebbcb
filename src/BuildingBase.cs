using UnityEngine;

/// <summary>
/// 建筑物基类: 占用网格, 受到伤害, 被摧毁后可维修
/// </summary>
public class BuildingBase : UnitBase
{
    public int RequrieGrids = 1;    //占用网格数
    protected MapUnitData mData;

    public MapUnitData GetMapData()
    {
        return mData;
    }

    /// <summary>
    /// 从存档记录读取: 占用网格, 登记到战斗系统
    /// </summary>
    public virtual void OnLoadUnit(MapUnitData data)
    {
        mData = data;
        InstanceID = data.InstanceID;
        HP = data.HP;
        uStatus = HP > 0 ? UnitStatus.Idle : UnitStatus.Death;
        foreach (var index in data.GridIDs)
        {
            UIManager.Instance.GetGridByIndex(index).SetUnitObj(gameObject);
        }
        BattleSystem.Instance.AddBuilding(this);
    }

    public virtual void OnTakeDamage(GameObject source, int damage)
    {
        if (uStatus == UnitStatus.Death)
            return;
        HP -= damage;
        if (HP <= 0)
        {
            HP = 0;
            OnDeath();
        }
        mData.HP = HP;
    }

    /// <summary>
    /// 被摧毁: 不再参与战斗与统计
    /// </summary>
    public virtual void OnDeath()
    {
        uStatus = UnitStatus.Death;
        mData.HP = HP;
        BattleSystem.Instance.AddDeathUnit(this);
    }

    /// <summary>
    /// 维修后更新: 重新参与战斗
    /// </summary>
    public virtual void UpgradeInfo()
    {
        uStatus = HP > 0 ? UnitStatus.Idle : UnitStatus.Death;
        mData.HP = HP;
    }
}
