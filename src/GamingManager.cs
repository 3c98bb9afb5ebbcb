using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// 游戏数据: 金钱, 体力, 人口, 关卡, 存档, 地图与城墙上的单位
/// </summary>
public class GamingManager : SingletonMono<GamingManager>
{
    const string SaveKey = "GAME_SAVE";
    public const int MaxPP = 30;        //体力上限
    const int PPInterval = 60;          //恢复一点体力的秒数
    const int PPTimerIndex = 1;         //体力恢复的协程序列
    static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

    [SerializeField] GameObject[] UnitPrefabs;      //建筑, 城墙与士兵的预制体

    public int PlayerGold;
    public int PlayerPP;
    public int GameLevel = 1;
    public int Population;

    //全局加成
    public int AdditionAttack;
    public int AdditionRemoteAttack;
    public float AdditionSpeed;
    public int AdditionDamageMinus;

    public List<GameObject> MapUnits = new List<GameObject>();     //地图上的单位
    public List<GameObject> WallObjs = new List<GameObject>();     //城墙上的单位

    SaveData mSave;
    int PPCountdown = PPInterval;

    public override void Init()
    {
        base.Init();
        mSave = PlayerPrefs.HasKey(SaveKey) ? JsonSerializer.Deserialize<SaveData>(PlayerPrefs.GetString(SaveKey), JsonOptions) : NewGame();
        PlayerGold = mSave.Gold;
        PlayerPP = mSave.PP;
        GameLevel = mSave.Level;

        //先读取建筑与城墙, 再读取地面士兵, 最后读取城墙上的士兵
        foreach (var data in mSave.MapUnits.OrderBy(d => d.UnitID > 3000).ToList())
        {
            var obj = CreateUnit(data.UnitID, new Vector3(data.PosX, 0, data.PosZ));
            if (data.UnitID > 3000)
                obj.GetComponent<MeleeSoldier>().OnLoadUnit(data);
            else
                obj.GetComponent<BuildingBase>().OnLoadUnit(data);
            MapUnits.Add(obj);
        }
        foreach (var data in mSave.WallUnits.ToList())
        {
            var obj = CreateUnit(data.UnitID, new Vector3(data.PosX, data.PosY, data.PosZ));
            obj.GetComponent<MeleeSoldier>().OnLoadUnit(data);
            WallObjs.Add(obj);
        }
        Population = mSave.MapUnits.Count(d => d.UnitID > 3000) + mSave.WallUnits.Count;
        RefreshContent();
    }

    /// <summary>
    /// 新游戏: 金矿, 一座建筑与一段城墙
    /// </summary>
    SaveData NewGame()
    {
        var save = new SaveData { Gold = 1000, PP = MaxPP, Level = 1 };
        save.MapUnits.Add(NewRecord(2000, 1, 12));
        save.MapUnits.Add(NewRecord(2001, 2, 35));
        save.MapUnits.Add(NewRecord(1001, 3, 29, 39));
        return save;
    }

    MapUnitData NewRecord(int unitId, int instanceId, params int[] grids)
    {
        var pos = Vector3.zero;
        foreach (var index in grids)
        {
            pos += UIManager.Instance.GetGridByIndex(index).transform.position;
        }
        pos /= grids.Length;
        return new MapUnitData
        {
            UnitID = unitId, InstanceID = instanceId, PosX = pos.x, PosZ = pos.z, GridIDs = grids,
            HP = GetUnitPrefab(unitId).GetComponent<UnitBase>().MaxHP
        };
    }

    GameObject GetUnitPrefab(int unitId)
    {
        return UnitPrefabs.First(p => p.GetComponent<UnitBase>().UnitID == unitId);
    }

    GameObject CreateUnit(int unitId, Vector3 pos)
    {
        return Utils.CreateGameObject(GetUnitPrefab(unitId), pos);
    }

    /// <summary>
    /// 新单位的实例编号, 与存档中的记录都不相同
    /// </summary>
    public int NewInstanceID()
    {
        return mSave.MapUnits.Select(d => d.InstanceID).Concat(mSave.WallUnits.Select(d => d.InstanceID)).DefaultIfEmpty(0).Max() + 1;
    }

    public void SaveGame()
    {
        mSave.Gold = PlayerGold;
        mSave.PP = PlayerPP;
        mSave.Level = GameLevel;
        PlayerPrefs.SetString(SaveKey, JsonSerializer.Serialize(mSave, JsonOptions));
        PlayerPrefs.Save();
    }

    public void AddGold(int gold)
    {
        PlayerGold += gold;
        RefreshContent();
    }

    public void AddPP(int pp)
    {
        //从满体力开始消耗时重新计时
        if (PlayerPP >= MaxPP)
            PPCountdown = PPInterval;
        PlayerPP += pp;
        RefreshContent();
    }

    public void OnAddPopulation(int count)
    {
        Population += count;
        RefreshContent();
    }

    /// <summary>
    /// 刷新主界面的金钱, 体力, 人口与体力恢复计时器
    /// </summary>
    void RefreshContent()
    {
        var panel = UIManager.Instance.MainPanel;
        panel.SetMonenyContent(PlayerGold.ToString());
        panel.SetPPContent(PlayerPP + "/" + MaxPP);
        panel.SetPopulationContent(Population.ToString());
        if (PlayerPP < MaxPP)
        {
            CoroutineAssisant.Instance.StartCoroutineRepeat(1f, OnPPTimer, PPTimerIndex);
            panel.SetPPTimer(true);
            panel.SetPPTimerText(string.Format("{0:00}:{1:00}", PPCountdown / 60, PPCountdown % 60));
        }
        else
        {
            CoroutineAssisant.Instance.StopRepeatCoroutine(PPTimerIndex);
            panel.SetPPTimer(false);
        }
    }

    void OnPPTimer()
    {
        if (--PPCountdown <= 0)
        {
            PPCountdown = PPInterval;
            PlayerPP++;
        }
        RefreshContent();
    }

    #region 存档记录
    public void AddMapUnit(MapUnitData data)
    {
        mSave.MapUnits.Add(data);
    }

    public void UpdateMapUnitInfo(MapUnitData data)
    {
        mSave.MapUnits[mSave.MapUnits.FindIndex(d => d.InstanceID == data.InstanceID)] = data;
    }

    public void RemoveUnit(MapUnitData data)
    {
        mSave.MapUnits.RemoveAll(d => d.InstanceID == data.InstanceID);
    }

    public void AddWallUnit(WallUnitData data)
    {
        mSave.WallUnits.Add(data);
    }

    public void UpdateWallUnitInfo(WallUnitData data)
    {
        mSave.WallUnits[mSave.WallUnits.FindIndex(d => d.InstanceID == data.InstanceID)] = data;
    }

    public void RemoveWallUnit(int instanceId, int unitId)
    {
        mSave.WallUnits.RemoveAll(d => d.InstanceID == instanceId && d.UnitID == unitId);
    }

    /// <summary>
    /// 单位的升级信息, 未升级时为1级
    /// </summary>
    public UnitUpdateInfo GetUpateInfo(int unitId)
    {
        var info = mSave.UpdateInfos.Find(i => i.UnitID == unitId);
        if (info == null)
        {
            info = new UnitUpdateInfo { UnitID = unitId };
            mSave.UpdateInfos.Add(info);
        }
        return info;
    }
    #endregion
}
