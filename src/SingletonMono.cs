using UnityEngine;

/// <summary>
/// 单例基类: Init 时登记实例; 若尚无实例, 新建一个带有该脚本的物体并初始化
/// </summary>
public class SingletonMono<T> : MonoEnhanced where T : SingletonMono<T>
{
    static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>().Init();
            }
            return mInstance;
        }
    }

    public override void Init()
    {
        base.Init();
        mInstance = (T)this;
    }

    public virtual void RemoveIntance()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }
}
