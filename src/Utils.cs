using UnityEngine;

public static class Utils
{
    /// <summary>
    /// 在指定位置创建预制体的实例
    /// </summary>
    public static GameObject CreateGameObject(GameObject prefab, Vector3 pos)
    {
        return Object.Instantiate(prefab, pos, Quaternion.identity);
    }
}
