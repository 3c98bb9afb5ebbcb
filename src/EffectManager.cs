using UnityEngine;

/// <summary>
/// 特效
/// </summary>
public class EffectManager : SingletonMono<EffectManager>
{
    [SerializeField] GameObject[] Effects;      //按 EffectType 排列
    [SerializeField] GameObject[] Particles;    //按 sParticleType 排列

    /// <summary>
    /// 创建特效, 由调用者移除
    /// </summary>
    public GameObject CreateEffectAtPoint(int index, Vector3 pos)
    {
        return Utils.CreateGameObject(Effects[index], pos);
    }

    /// <summary>
    /// 创建粒子特效, 片刻后自动移除
    /// </summary>
    public void CreateEffectAtPoint(sParticleType type, Vector3 pos)
    {
        Destroy(Utils.CreateGameObject(Particles[(int)type], pos), 1f);
    }
}
