using System.Linq;
using UnityEngine;

/// <summary>
/// 敌方士兵: 走向最近的我方地面单位或建筑并攻击; 投石兵向目标位置投出石块
/// </summary>
public class EnemySoldier : SoldierBase
{
    public AttackType AttackType;
    public GameObject ThrowObject;      //投掷物 (ThrowStone)

    private void Awake()
    {
        uStatus = UnitStatus.Idle;
        mNavAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        mNavAgent.speed = MoveSpeed;
    }

    private void Update()
    {
        if (!BattleSystem.Instance.IsBattling || uStatus == UnitStatus.Death)
            return;
        if (mTarget == null || mTarget.GetComponent<UnitBase>().uStatus == UnitStatus.Death)
        {
            mTarget = FindNearestTarget();
            if (mTarget == null)
            {
                uStatus = UnitStatus.Idle;
                mNavAgent.isStopped = true;
                return;
            }
        }
        if (Vector3.Distance(mTarget.position, transform.position) > AttackDistance)
        {
            uStatus = UnitStatus.FollowTarget;
            mNavAgent.isStopped = false;
            mNavAgent.SetDestination(mTarget.position);
            return;
        }
        if (uStatus != UnitStatus.Attacking)
        {
            uStatus = UnitStatus.Attacking;
            mNavAgent.isStopped = true;
            AttackTimer = 0;
        }
        AttackTimer += Time.deltaTime;
        if (AttackTimer >= AttackInterval)
        {
            AttackTimer = 0;
            transform.LookAt(mTarget);
            OnAttack();
        }
    }

    /// <summary>
    /// 最近的存活地面士兵或建筑; 城墙上的士兵随城墙倒下, 不单独作为目标
    /// </summary>
    Transform FindNearestTarget()
    {
        var battle = BattleSystem.Instance;
        var units = battle.Soldiers.Where(s => !(s is MeleeSoldier m && m.IsOnWall)).Cast<UnitBase>().Concat(battle.Buildings);
        return units.Where(BattleSystem.IsAlive)
            .OrderBy(u => Vector3.Distance(u.transform.position, transform.position))
            .Select(u => u.transform).FirstOrDefault();
    }

    public override void OnAttack()
    {
        base.OnAttack();
        if (AttackType == AttackType.Remote)
        {
            var stone = Utils.CreateGameObject(ThrowObject, transform.position + Vector3.up);
            stone.GetComponent<ThrowStone>().SetTarget(gameObject, Attack, mTarget.position);
        }
        else
        {
            AudioManager.Instance.PlaySoundAtPoint(sAudioType.Sound_MeleeAttack, mTarget.position);
            if (mTarget.CompareTag("Soldier"))
                mTarget.GetComponent<SoldierBase>().OnTakeDamage(gameObject, Attack);
            else
                mTarget.GetComponent<BuildingBase>().OnTakeDamage(gameObject, Attack);
        }
    }

    public override void OnTakeDamage(GameObject source, int damage)
    {
        base.OnTakeDamage(source, damage);
        if (uStatus == UnitStatus.Death)
            return;
        EffectManager.Instance.CreateEffectAtPoint(sParticleType.Particle_HitEffect, transform.position);
        HP -= damage;
        if (HP <= 0)
        {
            HP = 0;
            OnDeath();
        }
    }

    public override void OnDeath()
    {
        base.OnDeath();
        uStatus = UnitStatus.Death;
        mNavAgent.isStopped = true;
        BattleSystem.Instance.AddDeathUnit(this);
        Destroy(gameObject, 1f);
    }
}
