using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 扩展按钮
/// </summary>
public class EButton : Button
{
    /// <summary>
    /// 设置点击事件, 替换之前的事件
    /// </summary>
    public void SetClickEvent(UnityAction action)
    {
        onClick.RemoveAllListeners();
        onClick.AddListener(action);
    }
}
