using System.Collections.Generic;

/// <summary>地图上单位的存档记录</summary>
public class MapUnitData
{
    public int UnitID;
    public int InstanceID;
    public float PosX;
    public float PosZ;
    public int[] GridIDs;
    public int HP;          //建筑物的生命值
}

/// <summary>城墙上单位的存档记录</summary>
public class WallUnitData
{
    public int UnitID;
    public int InstanceID;
    public int WallID;
    public int WallInstanceID;
    public float PosX;
    public float PosY;
    public float PosZ;
}

/// <summary>单位的升级信息</summary>
public class UnitUpdateInfo
{
    public int UnitID;
    public int Level = 1;
}

/// <summary>士兵每一级的属性</summary>
public class SoldierLevelData
{
    public int HP;
    public int Attack;
}

public class SoldierData
{
    public int UnitID;
    public SoldierLevelData[] LevelDatas;
}

/// <summary>结算数据</summary>
public class ResultData
{
    public int Reward;
    public bool IsVictory;
}

/// <summary>存档</summary>
public class SaveData
{
    public int Gold;
    public int PP;
    public int Level;
    public List<MapUnitData> MapUnits = new List<MapUnitData>();
    public List<WallUnitData> WallUnits = new List<WallUnitData>();
    public List<UnitUpdateInfo> UpdateInfos = new List<UnitUpdateInfo>();
}
