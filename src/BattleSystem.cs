using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 战斗系统: 登记双方单位, 开始与结束战斗, 统计与结算
/// </summary>
public class BattleSystem : SingletonMono<BattleSystem>
{
    public const int BattlePP = 10;        //每场战斗消耗的体力

    [SerializeField] Transform[] SpawnPoints;       //敌人出生点
    [SerializeField] GameObject[] EnemyPrefabs;     //敌人预制体

    public bool IsBattling;
    public List<SoldierBase> Soldiers = new List<SoldierBase>();       //我方士兵
    public List<BuildingBase> Buildings = new List<BuildingBase>();    //我方建筑与城墙
    public List<EnemySoldier> Enemies = new List<EnemySoldier>();      //本场的敌人
    List<UnitBase> DeathUnits = new List<UnitBase>();                  //本场阵亡的单位

    public void AddSoldier(SoldierBase soldier)
    {
        if (!Soldiers.Contains(soldier))
            Soldiers.Add(soldier);
    }

    public void RemoveSoldier(SoldierBase soldier)
    {
        Soldiers.Remove(soldier);
    }

    public void AddBuilding(BuildingBase building)
    {
        Buildings.Add(building);
    }

    public BuildingBase GetBuildingByID(int unitId, int instanceId)
    {
        return Buildings.Find(b => b != null && b.UnitID == unitId && b.InstanceID == instanceId);
    }

    public static bool IsAlive(UnitBase unit)
    {
        return unit != null && unit.uStatus != UnitStatus.Death;
    }

    /// <summary>
    /// 战斗中阵亡的单位, 更新战斗界面的统计
    /// </summary>
    public void AddDeathUnit(UnitBase unit)
    {
        if (!IsBattling)
            return;
        DeathUnits.Add(unit);
        UpgradeInfo();
    }

    void UpgradeInfo()
    {
        var panel = UIManager.Instance.GamingPanel;
        panel.UpgradeSelfInfo(Soldiers.Count(IsAlive));
        panel.UpgradeEnemyInfo(Enemies.Count(IsAlive), Enemies.Count);
        panel.UpgradeBuildingInfo(Buildings.Count(IsAlive));
    }

    /// <summary>
    /// 开始战斗: 消耗体力, 敌人出场 (关卡越高越多), 士兵进入战斗
    /// </summary>
    public void OnBattleBegin()
    {
        GamingManager.Instance.AddPP(-BattlePP);
        DeathUnits.Clear();
        Enemies.Clear();
        int count = 2 + GamingManager.Instance.GameLevel;
        for (int i = 0; i < count; i++)
        {
            var obj = Utils.CreateGameObject(EnemyPrefabs[i % EnemyPrefabs.Length], SpawnPoints[i % SpawnPoints.Length].position);
            Enemies.Add(obj.GetComponent<EnemySoldier>());
        }
        var targets = new List<UnitBase>(Enemies);
        foreach (var soldier in Soldiers.ToList())
        {
            soldier.OnBattleBegin();
            soldier.OnAddTarget(targets);
        }
        IsBattling = true;
        UpgradeInfo();
        GamingManager.Instance.SaveGame();
    }

    void Update()
    {
        if (!IsBattling)
            return;
        if (!Enemies.Any(IsAlive))
            OnBattleEnd(true);
        else if (!Soldiers.Any(IsAlive) && !Buildings.Any(IsAlive))
            OnBattleEnd(false);
    }

    /// <summary>
    /// 战斗结束: 胜利进入下一关, 奖励为击杀敌人的赏金
    /// </summary>
    void OnBattleEnd(bool isVictory)
    {
        StopBattle();
        if (isVictory)
            GamingManager.Instance.GameLevel++;
        int reward = DeathUnits.OfType<EnemySoldier>().Sum(e => e.Reward);
        UIManager.Instance.GamingPanel.ShowResult(isVictory, reward);
    }

    void StopBattle()
    {
        IsBattling = false;
        foreach (var soldier in Soldiers.ToList())
            soldier.OnBattleEnd();
    }

    /// <summary>
    /// 领取奖励后: 士兵恢复, 删除阵亡士兵的存档, 移除剩余敌人并存档
    /// </summary>
    public void OnConfirmResult()
    {
        foreach (var soldier in Soldiers.ToList())
            soldier.OnBattleTurnEnd();
        foreach (var soldier in DeathUnits.OfType<MeleeSoldier>())
        {
            if (soldier.IsOnWall)
                GamingManager.Instance.RemoveWallUnit(soldier.InstanceID, soldier.UnitID);
            else
                GamingManager.Instance.RemoveUnit(soldier.GetMapData());
        }
        DeathUnits.Clear();
        foreach (var enemy in Enemies.Where(e => e != null))
            Destroy(enemy.gameObject);
        Enemies.Clear();
        GamingManager.Instance.SaveGame();
    }

    /// <summary>
    /// 中途退出战斗: 没有奖励
    /// </summary>
    public void OnBattleForceEnd()
    {
        StopBattle();
        OnConfirmResult();
    }
}
