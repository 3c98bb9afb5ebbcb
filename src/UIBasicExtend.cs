using UnityEngine;

/// <summary>
/// UI组件的显示与隐藏
/// </summary>
public static class UIBasicExtend
{
    public static void Show(this Component ui)
    {
        ui.gameObject.SetActive(true);
    }

    public static void Hide(this Component ui)
    {
        ui.gameObject.SetActive(false);
    }
}
