using System.Collections.Generic;
using UnityEngine;
public static class BasicExtend
{
    #region 物体运用相关
    /// <summary>
    /// 获取当前物体的激活状态。
    /// </summary>
    public static bool ActiveState(this GameObject mObject)
    {
        return mObject.activeInHierarchy;
    }

    /// <summary>
    /// 设置当前物体的位置。
    /// </summary>
    public static void SetPosition(this GameObject mObject, Vector3 pos, bool isLocal = false)
    {
        if (isLocal)
        {
            mObject.transform.localPosition = pos;
        }
        else
        {
            mObject.transform.position = pos;
        }
    }

    /// <summary>
    /// 设置缩放
    /// </summary>
    public static void SetScale(this GameObject obj, Vector3 scale)
    {
        obj.transform.localScale = scale;
    }

    /// <summary>
    /// 欧拉角
    /// </summary>
    public static void SetEulerAngle(this GameObject obj, Vector3 angle)
    {
        obj.transform.localEulerAngles = angle;
    }

    /// <summary>
    /// 获取组件，若未找到则新建并返回
    /// </summary>
    public static T GetComponentSafe<T>(this GameObject obj) where T : MonoBehaviour
    {
        // Looks up the component, and adds one only if none is found, so calling this twice does
        // not add duplicates.
        if (obj.GetComponent<T>() != null)
        {
            return obj.GetComponent<T>();
        }
        else
        {
            return obj.AddComponent<T>();
        }
    }

    /// <summary>
    /// 设置当前节点的父节点
    /// </summary>
    /// <param name="obj">注入对象</param>
    /// <param name="parent">父节点</param>
    public static void SetParent(this GameObject obj, Transform parent)
    {
        obj.transform.parent = parent;
    }

    /// <summary>
    /// 保持当前节点不被销毁
    /// </summary>
    public static void SetDontDestroyOnLoad(this GameObject obj)
    {
        Object.DontDestroyOnLoad(obj);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public static void Show(this GameObject obj)
    {
        obj.SetActive(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide(this GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// 获取世界坐标
    /// </summary>
    public static Vector3 GetPosition(this GameObject obj)
    {
        return obj.transform.position;
    }

    /// <summary>
    /// 获取当前节点的本地坐标
    /// </summary>
    public static Vector3 GetLocalPosition(this GameObject obj)
    {
        return obj.transform.localPosition;
    }

    /// <summary>
    /// 获取当前组件节点位置
    /// </summary>
    public static Vector3 GetPostion(this MonoBehaviour mono)
    {
        // A destroyed component compares equal to null in Unity, and its gameObject would throw,
        // so the component itself is checked.
        if (mono != null)
        {
            return mono.transform.position;
        }
        else
        {
            return Vector3.zero;
        }
    }


    /// <summary>
    /// 设置当前节点的旋转值
    /// </summary>
    public static void SetRotation(this GameObject mObject, Quaternion rota)
    {
        mObject.transform.localRotation = rota;
    }
    /// <summary>
    /// 在一个三维位置播放一个AudioClip.
    /// </summary>
    /// <param name="source">被播放的 AudioClip 对象.</param>
    /// <param name="pos">播放的位置.</param>
    public static void PlayAtPoint(this AudioClip source, Vector3 pos)
    {
        AudioSource.PlayClipAtPoint(source, pos);
    }
    #endregion


    /// <summary>
    /// Removes each item before destroying it, so the list is empty afterwards even if an entry was
    /// already destroyed.
    /// </summary>
    public static void DeleteAll(this List<GameObject> list)
    {
        while (list.Count > 0)
        {
            var item = list[0];
            list.RemoveAt(0);
            Object.Destroy(item);
        }
    }
}
