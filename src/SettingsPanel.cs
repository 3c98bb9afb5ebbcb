using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面: 刘海屏矫正值
/// </summary>
public class SettingsPanel : MonoEnhanced
{
    [SerializeField] Slider NotchSlider;
    [SerializeField] EButton CloseButton;

    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(Disable);
        NotchSlider.value = PlayerPrefs.GetFloat("NOTCH_VALUE", 0);
        NotchSlider.onValueChanged.AddListener(OnNotchChanged);
        Disable();
    }

    void OnNotchChanged(float value)
    {
        PlayerPrefs.SetFloat("NOTCH_VALUE", value);
        UIManager.Instance.MainPanel.OnFixNotch();
        UIManager.Instance.GamingPanel.OnFixNotch();
    }
}
