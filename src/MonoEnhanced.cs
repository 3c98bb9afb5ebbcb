using UnityEngine;

/// <summary>
/// 脚本基类: 初始化, 显示与隐藏, 延时执行
/// </summary>
public class MonoEnhanced : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 延时执行, 交给协程助手
    /// </summary>
    public void StartCoroutineDelay(float delay, System.Action callback)
    {
        CoroutineAssisant.Instance.StartCoroutineDelay(delay, callback);
    }
}
