/*
 * Drives a soldier through a state machine in Update while a battle runs. Idle picks the nearest
 * live enemy from Targets, which the trigger collider fills. FollowTarget walks there with the
 * NavMeshAgent. Attacking fires the "Attack" trigger once per AttackInterval, and OnAttack then
 * deals melee damage or launches a NormalArrow. A unit is placed either on a map grid, saved as
 * MapUnitData, or on a wall, saved as WallUnitData. A wall unit never walks, detects with a
 * collider of radius 16 and attacks at 1.6 times its AttackDistance. Deploy and load register the
 * unit with BattleSystem and GamingManager. Death removes it again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class MeleeSoldier : SoldierBase
{
    /// <summary>
    /// Recent deals damage straight to the target in OnAttack. Any other value launches ThrowObject
    /// from ThrowPos instead.
    /// </summary>
    public AttackType AttackType;
    public GameObject ThrowObject;
    public Transform ThrowPos;
    /// <summary>
    /// Hidden on deploy and load only for AttackType.Remote.
    /// </summary>
    [SerializeField] GameObject AttackRangeObj;
    Vector3 OrigionPos;
    /// <summary>
    /// Enemies gathered by the trigger and by OnAddTarget. Dead or destroyed entries are only
    /// cleared by RemoveInvaildTarget before a target is chosen.
    /// </summary>
    [SerializeField] List<UnitBase> Targets;
    public bool IsOnWall;
    WallUnitData wData;
    /// <summary>
    /// Set by OnAddTarget and cleared at battle start. While it is true, OnTriggerExit keeps
    /// enemies that leave the trigger, so targets handed in stay candidates at any distance.
    /// </summary>
    bool AttackAll;

    /// <summary>
    /// Components are cached here. Both OnLoadUnit overloads fetch the agent and collider again.
    /// </summary>
    private void Awake()
    {
        uStatus = UnitStatus.Idle;
        mAnim = GetComponent<Animator>();
        mNavAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        mCollider = GetComponent<SphereCollider>();
        Targets = new List<UnitBase>();
    }

    private void Update()
    {
        if (!BattleSystem.Instance.IsBattling)
        {
            return;
        }
        if (uStatus == UnitStatus.Death)
        {
            return;
        }
        // Each frame runs only the handler for the current state. The handlers change uStatus to
        // hand control on to the next state.
        switch (uStatus)
        {
            case UnitStatus.Idle:
                OnIdle();
                break;
            case UnitStatus.FollowTarget:
                OnFollowTarget();
                break;
            case UnitStatus.Attacking:
                OnAttacking();
                break;
            case UnitStatus.AttackToPoint:
                OnAttackToPoint();
                break;
            case UnitStatus.Death:

                break;
        }
    }

    private void OnIdle()
    {
        // Nearest-target pick. With distances 5, 3 and 4 the second unit wins. The comparison is
        // strict, so on a tie the earlier entry is kept.
        RemoveInvaildTarget();
        if (Targets.Count > 0)
        {
            if (Targets.Count == 1)
            {
                OnTakeTarget(Targets[0].gameObject);
            }
            else
            {
                float dis = Vector3.Distance(transform.position, Targets[0].transform.position);
                UnitBase minU = Targets[0];
                for (int i = 1; i < Targets.Count; i++)
                {
                    
                    float temp = Vector3.Distance(transform.position, Targets[i].transform.position);
                    if (dis > temp)
                    {
                        dis = temp;
                        minU = Targets[i];
                    }
                }
                OnTakeTarget(minU.gameObject);
            }
        }
        else
        {
            // With no candidates, only a wall unit that still holds a target goes back to
            // Attacking. A ground unit stays Idle.
            if (mTarget != null)
            {
                if (IsOnWall)
                {
                    uStatus = UnitStatus.Attacking;
                }
            }
        }
    }

    private void OnFollowTarget()
    {
        // A destroyed target compares equal to null, which also ends the chase.
        if (mTarget == null)
        {
            uStatus = UnitStatus.Idle;
            mAnim.SetBool("Run", false);
            return;
        }
        mNavAgent.isStopped = false;
        mNavAgent.SetDestination(mTarget.position);
        transform.LookAt(mTarget);
        // Once within AttackDistance the agent is stopped and its path cleared, so it does not
        // push into the target while attacking. Following again starts it above.
        if (Vector3.Distance(mTarget.position, transform.position) <= AttackDistance)//到达目标范围内
        {
            uStatus = UnitStatus.Attacking;
            mNavAgent.isStopped = true;
            mNavAgent.ResetPath();
            mAnim.SetBool("Run", false);
        }
    }

    private void OnAttacking()
    {
        // The timer grows every frame, and the checks below run only once it reaches
        // AttackInterval. It resets only on a swing or when the target is dropped. So a unit sent
        // to FollowTarget comes back with a full timer and swings on its first Attacking frame.
        AttackTimer += Time.deltaTime;
        if (AttackTimer >= AttackInterval)
        {
            if (mTarget == null)
            {
                uStatus = UnitStatus.Idle;
                AttackTimer = 0;
            }
            else
            {
                if (Vector3.Distance(mTarget.position, transform.position) <= AttackDistance)
                {
                    AttackTimer = 0;
                    // The dead target is dropped here. OnIdle then looks for a new one among
                    // Targets.
                    if (mTarget.GetComponent<UnitBase>().uStatus == UnitStatus.Death)
                    {
                        mTarget = null;
                        uStatus = UnitStatus.Idle;
                        mAnim.ResetTrigger("Attack");
                    }
                    else
                    {
                        // Only starts the animation. Damage is dealt later in OnAttack.
                        mAnim.SetTrigger("Attack");
                        transform.LookAt(mTarget);
                        if (IsOnWall)
                        {
                            // Wall units face the target again on the horizontal plane, so they
                            // don't pitch down from wall height.
                            transform.LookAt(new Vector3(mTarget.position.x, transform.position.y, mTarget.position.z));
                        }
                    }
                }
                else//到达攻击距离外
                {
                    if (IsOnWall)// 在墙上
                    {
                        // A wall unit cannot chase, so a target out of range is dropped and the
                        // unit goes back to Idle to look for a closer one.
                        mTarget = null;
                        uStatus = UnitStatus.Idle;
                        AttackTimer = 0;
                        mAnim.ResetTrigger("Attack");
                    }
                    else
                    {//走过去攻击
                        // The timer is not reset here, which lets the unit swing as soon as it is
                        // back in range.
                        uStatus = UnitStatus.FollowTarget;
                        mNavAgent.SetDestination(mTarget.position);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wall units just fall back to Idle. A ground unit only picks the nearest target while it has
    /// none. OnTakeTarget then moves it into FollowTarget. The choice repeats OnIdle's and must be
    /// kept in step with it.
    /// </summary>
    private void OnAttackToPoint()
    {
        if (IsOnWall)
        {
            uStatus = UnitStatus.Idle;
        }
        else
        {
            if (mTarget == null)
            {
                RemoveInvaildTarget();
                if (Targets.Count > 0)
                {
                    if (Targets.Count == 1)
                    {
                        OnTakeTarget(Targets[0].gameObject);
                    }
                    else
                    {
                        float dis = Vector3.Distance(transform.position, Targets[0].transform.position);
                        UnitBase minU = Targets[0];
                        for (int i = 1; i < Targets.Count; i++)
                        {

                            float temp = Vector3.Distance(transform.position, Targets[i].transform.position);
                            if (dis > temp)
                            {
                                dis = temp;
                                minU = Targets[i];
                            }
                        }
                        OnTakeTarget(minU.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The target must carry a SoldierBase, or GetComponent yields null and the status check
    /// throws. A dead target takes no hit.
    /// </summary>
    public override void OnAttack()
    {
        base.OnAttack();
        if (mTarget != null)
        {
            SoldierBase mBase = mTarget.GetComponent<SoldierBase>();
            if (mBase.uStatus == UnitStatus.Death)
            {
                return;
            }
            if (AttackType == AttackType.Recent)
            {
                AudioManager.Instance.PlaySoundAtPoint(sAudioType.Sound_MeleeAttack, mTarget.position);
                mBase.OnTakeDamage(gameObject, Attack);
            }
            else
            {
                AudioManager.Instance.PlaySoundAtPoint(sAudioType.Sound_Shot, ThrowPos.position);
                GameObject obj = Utils.CreateGameObject(ThrowObject, ThrowPos.position);
                // The projectile first takes the soldier's rotation. LookAt below then aims it at
                // the target after NormalArrow has set its launch pitch.
                obj.SetEulerAngle(transform.localEulerAngles);
                // The thrown object must carry a NormalArrow. That component deals the damage
                // when it arrives.
                obj.GetComponent<NormalArrow>().SetTarget(gameObject, mTarget, Attack);
                obj.transform.LookAt(mTarget);
            }
        }
    }

    /// <summary>
    /// Wall units and unit IDs 3016 and 3017 ignore handed-in targets. All others add them and turn
    /// on AttackAll.
    /// </summary>
    public override void OnAddTarget(List<UnitBase> units)
    {
        base.OnAddTarget(units);
        if (IsOnWall)
        {
            return;
        }
        if (UnitID == 3016 || UnitID == 3017)
        {
            return;
        }
        Targets.AddRange(units);
        AttackAll = true;
    }

    /// <summary>
    /// Saves a map record for a single grid. The sell price is read from row UnitID - 3001, column
    /// 1, so UnitID 3005 uses row 4. This lookup in every setup path needs UnitID of at least 3001.
    /// </summary>
    public override void OnDeploy()
    {
        base.OnDeploy();
        mData = new MapUnitData();
        mData.UnitID = UnitID;
        mData.InstanceID = InstanceID;
        mData.PosX = transform.position.x;
        mData.PosZ = transform.position.z;
        mData.GridIDs = new int[1];
        mData.GridIDs[0] = CurrentGrid.GridIndex;
        GamingManager.Instance.AddMapUnit(mData);
        OrigionPos = transform.position;
        BattleSystem.Instance.AddSoldier(this);
        SellPrice = ConstData.SoldierPrice[UnitID - 3001, 1];
        if (AttackType == AttackType.Remote)
        {
            AttackRangeObj?.Hide();
        }
    }

    /// <summary>
    /// The larger collider radius widens detection from the wall. AttackDistance is multiplied, not
    /// set, so each call compounds it: 2 becomes 3.2 after one call.
    /// </summary>
    public void OnDeployWall(int id, int instanceId)
    {
        IsOnWall = true;
        wData = new WallUnitData();
        wData.UnitID = UnitID;
        wData.WallID = id;
        wData.WallInstanceID = instanceId;
        wData.InstanceID = InstanceID;
        wData.PosX = transform.position.x;
        wData.PosZ = transform.position.z;
        wData.PosY = transform.position.y;
        GamingManager.Instance.AddWallUnit(wData);
        mCollider.radius = 16;
        BattleSystem.Instance.AddSoldier(this);
        AttackDistance *= 1.6f;
        SellPrice = ConstData.SoldierPrice[UnitID - 3001, 1];
        if (AttackType == AttackType.Remote)
        {
            AttackRangeObj?.Hide();
        }
    }


    /// <summary>
    /// 从存档中读取的角色的初始化
    /// </summary>
    public override void OnLoadUnit(MapUnitData data)
    {
        base.OnLoadUnit(data);
        mData = data;
        InstanceID = mData.InstanceID;
        // Rebinds the saved grid and marks it as occupied by this object.
        CurrentGrid = UIManager.Instance.GetGridByIndex(mData.GridIDs[0]);
        CurrentGrid.SetUnitObj(gameObject);
        SellPrice = ConstData.SoldierPrice[UnitID - 3001, 1];
        OrigionPos = transform.position;
        BattleSystem.Instance.AddSoldier(this);
        mNavAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        mCollider = GetComponent<SphereCollider>();
        if (AttackType == AttackType.Remote)
        {
            AttackRangeObj?.Hide();
        }
    }

    /// <summary>
    /// Restores a wall unit and registers it with the Fortress found by the saved wall ID and
    /// instance ID. As in OnDeployWall, AttackDistance is multiplied by 1.6.
    /// </summary>
    public void OnLoadUnit(WallUnitData data)
    {
        IsOnWall = true;
        wData = data;
        InstanceID = wData.InstanceID;
        SellPrice = ConstData.SoldierPrice[UnitID - 3001, 1];
        OrigionPos = transform.position;
        BattleSystem.Instance.AddSoldier(this);
        mNavAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        mCollider = GetComponent<SphereCollider>();
        mCollider.radius = 16;
        AttackDistance *= 1.6f;
        BattleSystem.Instance.GetBuildingByID(wData.WallID, wData.WallInstanceID).transform.GetComponent<Fortress>().SetDeployUnit(gameObject);
        if (AttackType == AttackType.Remote)
        {
            AttackRangeObj?.Hide();
        }
    }

    /// <summary>
    /// Moves the unit and writes the new position to its saved wall record.
    /// </summary>
    public void OnUpgradeWallPos(Vector3 pos)
    {
        wData.PosX = pos.x;
        wData.PosY = pos.y;
        wData.PosZ = pos.z;
        transform.position = pos;
        GamingManager.Instance.UpdateWallUnitInfo(wData);
    }

    /// <summary>
    /// Uses wData, so it only works for wall units. When sellByFortress is true, the fortress's
    /// list is left untouched.
    /// </summary>
    public void OnSellUnit(bool sellByFortress = false)
    {
        GamingManager.Instance.RemoveWallUnit(InstanceID, UnitID);
        if (!sellByFortress)
        {
            BattleSystem.Instance.GetBuildingByID(wData.WallID, wData.WallInstanceID).transform.GetComponent<Fortress>().RemoveWallUnit(gameObject);
        }
    }
    /// <summary>
    /// Map units only: mData and its single grid slot must already exist from OnDeploy or
    /// OnLoadUnit. It also resets OrigionPos.
    /// </summary>
    public override void UpgradePosInfo()
    {
        base.UpgradePosInfo();
        mData.PosX = transform.position.x;
        mData.PosZ = transform.position.z;
        mData.GridIDs[0] = CurrentGrid.GridIndex;
        GamingManager.Instance.UpdateMapUnitInfo(mData);
        OrigionPos = transform.position;
    }

    public override void SetGrid(FieldGrid g)
    {
        base.SetGrid(g);
        CurrentGrid = g;
        SellPrice = ConstData.SoldierPrice[UnitID - 3001, 1];
    }

    /// <summary>
    /// 刷新当前战斗属性
    /// </summary>
    public override void OnRefreshUnitAttrs()
    {
        base.OnRefreshUnitAttrs();
        if (UnitID > 3000)
        {
            UnitUpdateInfo mUpdateInfo = null;
            SoldierData mData = null;
            if (UnitID == 3017)
            {
                mData = ConstData.GetNewSoldier(UnitID - 1);
                mUpdateInfo = GamingManager.Instance.GetUpateInfo(UnitID - 1);
            }
            else
            {
                mData = ConstData.GetNewSoldier(UnitID);
                mUpdateInfo = GamingManager.Instance.GetUpateInfo(UnitID);
            }
            HP = mData.LevelDatas[mUpdateInfo.Level - 1].HP + (UnitID == 3017 ? 300 + 25 * mUpdateInfo.Level : 0);
            MaxHP = mData.LevelDatas[mUpdateInfo.Level - 1].HP + (UnitID == 3017 ? 300 + 25 * mUpdateInfo.Level : 0);
            Attack = mData.LevelDatas[mUpdateInfo.Level - 1].Attack + (UnitID == 3017 ? (20 + 4 * mUpdateInfo.Level) : 0);
            if (AttackType == AttackType.Remote)
            {
                Attack += GamingManager.Instance.AdditionRemoteAttack;
            }
            else
            {
                Attack += GamingManager.Instance.AdditionAttack;
            }
        }
        mNavAgent.speed = (MoveSpeed + GamingManager.Instance.AdditionSpeed);
    }

    /// <summary>
    /// A unit keeps its current target. The new source must carry a SoldierBase, and a dead source
    /// sends the unit to Idle.
    /// </summary>
    public override void OnTakeTarget(GameObject source)
    {
        base.OnTakeTarget(source);
        if (mTarget != null)
        {
            return;
        }
        if (source.GetComponent<SoldierBase>().uStatus == UnitStatus.Death)
        {
            mTarget = null;
            uStatus = UnitStatus.Idle;
            return;
        }
        mTarget = source.transform;
        transform.LookAt(mTarget);
        if (IsOnWall)
        {
            uStatus = UnitStatus.Attacking;
            transform.LookAt(new Vector3(mTarget.position.x, transform.position.y, mTarget.position.z));
        }
        else
        {
            uStatus = UnitStatus.FollowTarget;
            mNavAgent.SetDestination(mTarget.position);
            mAnim.SetBool("Run", true);
        }
    }

    public override void OnTakeDamage(GameObject source, int damage)
    {
        base.OnTakeDamage(source, damage);
        // A wall unit's HP is never reduced by this method.
        if (IsOnWall)
        {
            return;
        }
        if (uStatus == UnitStatus.Death)
        {
            return;
        }
        // A ground unit with no target and no candidates turns to chase whatever hit it.
        if (mTarget == null && Targets.Count == 0)
        {
            mTarget = source.transform;
            if (!IsOnWall)
            {
                uStatus = UnitStatus.FollowTarget;
                mAnim.SetBool("Run", true);
            }
        }

        // The global reduction is subtracted from each hit. A reduction larger than the hit leaves
        // HP as it is.
        HP -= Mathf.Max(0, damage - GamingManager.Instance.AdditionDamageMinus);
        // With a reduction of 3, a hit of 10 removes 7 HP and a hit of 2 removes none. HP is
        // clamped at 0 before OnDeath.
        if (HP <= 0)
        {
            HP = 0;
            OnDeath();
        }
    }

    /// <summary>
    /// Frees the grid, stops the agent, and removes the unit from the battle lists, the population
    /// and MapUnits. Destroying it after 2.5 seconds leaves time for the death animation.
    /// </summary>
    public override void OnDeath()
    {
        base.OnDeath();
        uStatus = UnitStatus.Death;
        mAnim.ResetTrigger("Attack");
        mAnim.SetBool("Run", false);
        mAnim.SetBool("Death", true);
        CurrentGrid?.CleanUnit();
        mNavAgent.isStopped = true;
        mNavAgent.ResetPath();
        BattleSystem.Instance.AddDeathUnit(this);
        BattleSystem.Instance.RemoveSoldier(this);
        GamingManager.Instance.OnAddPopulation(-1);
        GamingManager.Instance.MapUnits.Remove(gameObject);
        AudioManager.Instance.PlaySoundAtPoint(sAudioType.Sound_SoldierDead, transform.position);
        Destroy(gameObject, 2.5f);
    }

    /// <summary>
    /// The wall version of death. It removes the unit from WallObjs instead of MapUnits, touches no
    /// grid or agent, and destroys it at once.
    /// </summary>
    public void OnDeathOnWall()
    {
        uStatus = UnitStatus.Death;
        mAnim.ResetTrigger("Attack");
        mAnim.SetBool("Run", false);
        mAnim.SetBool("Death", true);
        GamingManager.Instance.OnAddPopulation(-1);
        AudioManager.Instance.PlaySoundAtPoint(sAudioType.Sound_SoldierDead, transform.position);
        BattleSystem.Instance.AddDeathUnit(this);
        BattleSystem.Instance.RemoveSoldier(this);
        GamingManager.Instance.WallObjs.Remove(gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Turning the collider on lets the triggers fill Targets. Stats are refreshed before the
    /// fight, and AttackAll is cleared from the previous battle.
    /// </summary>
    public override void OnBattleBegin()
    {
        base.OnBattleBegin();
        mCollider.enabled = true;
        if (!IsOnWall)
        {
            mNavAgent.enabled = true;
        }
        OnRefreshUnitAttrs();
        AttackAll = false;
    }

    /// <summary>
    /// Ground units snap back to their grid's position. Every unit faces 225 degrees of yaw and
    /// plays the victory pose.
    /// </summary>
    public override void OnBattleEnd()
    {
        base.OnBattleEnd();
        mCollider.enabled = false;

        if (!IsOnWall)
        {
            mNavAgent.enabled = false;
            transform.position = CurrentGrid.transform.position;
        }

        transform.localEulerAngles = new Vector3(0, 225, 0);
        mAnim.ResetTrigger("Attack");
        mAnim.SetBool("Run", false);
        mAnim.SetBool("Victory", true);
    }

    /// <summary>
    /// Clears the victory pose and restores full health for the next turn.
    /// </summary>
    public override void OnBattleTurnEnd()
    {
        base.OnBattleTurnEnd();
        mAnim.SetBool("Victory", false);
        HP = MaxHP;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Other trigger volumes, such as detection ranges, are ignored. Only the solid colliders
        // of living enemies tagged "Enemy" are added, each once.
        if (other.isTrigger)
        {
            return;
        }
        if (other.CompareTag("Enemy"))
        {
            UnitBase unit = other.GetComponent<UnitBase>();
            if (unit.uStatus == UnitStatus.Death)
            {
                return;
            }
            if (!Targets.Contains(unit))
            {
                Targets.Add(unit);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.isTrigger)
        {
            return;
        }
        if (other.CompareTag("Enemy"))
        {
            // While AttackAll is set, enemies that leave the trigger stay in Targets.
            if (AttackAll)
            {
                return;
            }
            UnitBase unit = other.GetComponent<UnitBase>();
            if (Targets.Contains(unit))
            {
                Targets.Remove(unit);
            }
        }
    }

    void RemoveInvaildTarget()
    {
        if (Targets.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift unchecked entries. Destroyed units
            // compare equal to null and are removed.
            for (int i = Targets.Count - 1; i >= 0; i--)
            {
                if (Targets[i] == null || Targets[i].uStatus == UnitStatus.Death)
                {
                    Targets.RemoveAt(i);
                }
            }
        }
    }
}
