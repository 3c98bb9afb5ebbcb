/*
 * The state every unit shares: status, instance and type IDs, health and attack.
 */
using UnityEngine;

public class UnitBase : MonoEnhanced
{
    public UnitStatus uStatus;
    public int InstanceID;
    public int UnitID;
    public int MaxHP;
    public int HP;
    public int Attack;
}
