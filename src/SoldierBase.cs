/*
 * Holds the shared state of soldier units, such as grid, attack timing, range, speed, sell price,
 * animator, nav agent, current target, collider and saved map data. Every lifecycle and combat
 * hook is an empty virtual method, so a subclass overrides only the ones it needs. Only
 * GetSellPrice and GetMapData return stored values.
 */
using System.Collections.Generic;

using UnityEngine;

public class SoldierBase : UnitBase
{
    public FieldGrid CurrentGrid;
    [SerializeField] protected float AttackInterval;
    [SerializeField] protected float AttackDistance;
    /// <summary>
    /// Not serialized. Subclasses add frame time to it and compare it with AttackInterval.
    /// </summary>
    protected float AttackTimer;
    [SerializeField] protected float MoveSpeed;
    /// <summary>
    /// Set by subclasses from their price table and returned by GetSellPrice.
    /// </summary>
    protected int SellPrice;
    public int Reward;
    [SerializeField] protected Animator mAnim;
    [SerializeField] protected UnityEngine.AI.NavMeshAgent mNavAgent;
    [SerializeField] protected Transform mTarget;
    [SerializeField] protected SphereCollider mCollider;
    /// <summary>
    /// The saved record of a map-placed unit. It stays null until a subclass deploys or loads one.
    /// </summary>
    protected MapUnitData mData;

    public virtual void OnTakeDamage(GameObject source, int damage) { }
    public virtual void OnTakeTarget(GameObject source) { }
    public virtual void OnDeath() { }
    public virtual void OnSoliderUpgrade() { }
    public virtual void SetGrid(FieldGrid g) { }
    public virtual void UpgradePosInfo() { }
    public virtual void UpgradeInfo() { }
    public virtual void OnLoadUnit(MapUnitData data) { }
    public virtual void SetNavAgentStatus(bool status) { }
    public virtual void OnDeploy() { }
    public virtual void OnRefreshUnitAttrs() { }
    public virtual void OnBattleBegin() { }
    public virtual void OnBattleEnd() { }
    public virtual void OnBattleTurnEnd() { }

    public virtual int GetSellPrice()
    {
        return SellPrice;
    }

    public virtual void OnAttack() { }

    public virtual void OnAddTarget(List<UnitBase> units) { }
    public virtual MapUnitData GetMapData()
    {
        return mData;
    }
}
