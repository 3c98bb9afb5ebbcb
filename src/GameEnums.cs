/// <summary>单位状态</summary>
public enum UnitStatus { Idle, FollowTarget, Attacking, AttackToPoint, Death }

/// <summary>单位类型</summary>
public enum UnitType { Soldier, Building, Fortress }

/// <summary>攻击方式: 近战, 远程</summary>
public enum AttackType { Recent, Remote }

/// <summary>背景音乐</summary>
public enum MusicType { MAIN, FIGHTING }

/// <summary>界面音效</summary>
public enum SoundType { DIALOG_UI, BUILDING_LVUP, CATCH_DOWN }

/// <summary>特效</summary>
public enum EffectType { WEAPON_SELECT }

/// <summary>粒子特效</summary>
public enum sParticleType { Particle_HitEffect }

/// <summary>战斗音效</summary>
public enum sAudioType { Sound_MeleeAttack, Sound_Shot, Sound_Explose, Sound_SoldierDead }
